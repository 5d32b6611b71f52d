/*
 * Runs a two-step rating prompt: a "do you like it" panel, then a "rate us" panel. Each closing
 * choice sets Time.timeScale back to 1 and hides the main panel. Both answers that end the prompt
 * for good set ShowAgain to "No".
 */
using UnityEngine;

public class RateUsPanelController : MonoBehaviour
{
    public GameObject RateUsPanelMain;
    public GameObject LikeUSPanel;
    public GameObject RateUsPanelChild;

    public void btnYesLike()
    {
        LikeUSPanel.SetActive(false);
        RateUsPanelChild.SetActive(true);
    }
    /// <summary>
    /// Answering no to liking it resets RestartCounter to 3 and stores ShowAgain as "No".
    /// </summary>
    public void btnNoLike()
    {
        Time.timeScale = 1f;
        RateUsPanelMain.SetActive(false);
        PlayerPrefs.SetInt("RestartCounter", 3);
        PlayerPrefs.SetString("ShowAgain", "No");
    }
    public void btnYesRate()
    {
        Time.timeScale = 1f;
        Application.OpenURL("market://details?id=" + Application.identifier);
        LikeUSPanel.SetActive(true);
        RateUsPanelChild.SetActive(false);
        RateUsPanelMain.SetActive(false);
        PlayerPrefs.SetString("ShowAgain", "No");
    }
    /// <summary>
    /// Declining to rate resets RestartCounter to 3 but leaves ShowAgain unchanged, and puts the
    /// panels back for the next prompt.
    /// </summary>
    public void btnNoRate()
    {
        Time.timeScale = 1f;
        LikeUSPanel.SetActive(true);
        RateUsPanelChild.SetActive(false);
        RateUsPanelMain.SetActive(false);
        PlayerPrefs.SetInt("RestartCounter", 3);
    }
}
