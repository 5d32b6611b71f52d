/*
 * Runs the in-race flow. Awake loads saved data and keeps the first GameManager as the static
 * Instance. Start restores audio and normal time, and may pause the game to open a like-us prompt
 * or a notification typed out letter by letter. Button handlers pause, restart, go home, advance a
 * level or send the player to the store. GameOver reports a failure, suggests a better bike for
 * the level range and counts toward an upgrade popup. LevelCompleted pays a cash bonus from the
 * level number and RaceManager.instance.pos, then marks an entry of DataCentre.UnlockLevels. Saved
 * values go through DataCentre and PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameAnalyticsSDK;
using RGSK;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Only the first GameManager to wake is stored here. After a scene reload, Unity's null check
    /// treats the destroyed old object as null, so the new scene's manager takes over.
    /// </summary>
    public static GameManager Instance;

    public float[] LevelTime;
    public GameObject Bike1;
    public GameObject Bike2;
    public GameObject Bike3;
    public Text text;
    public Text change;
    public GameObject Bike4;
    public GameObject NextLevel;
    public GameObject Restart;
    public GameObject Restart1;
    public GameObject BikeCamera;
    public Material MySkybox;
    AudioSource aud;
    public Text LevelNoText;
    public Text TimerText;
    public float Timer;
    public GameObject PausePanel;
    public GameObject LevelCompletePanel;
    public Text LevelBonusText;
    public Text TimeBonusText;
    public Text TotalBonusText;
    public GameObject GoToStore;

    public GameObject GameOverPanel;
    public GameObject GameoverText;

    public GameObject LoadingPanel;

    public GameObject NotificationPanel;

    public GameObject LikeUsPanel;

    public Text NotificationText;
    string Instruction;
    /// <summary>
    /// True while ShowText is typing. btnContinue reads it to choose between completing the text
    /// and closing the panel.
    /// </summary>
    bool FinishText = false;
    public bool _ShowNotificationOnStart;
    string DisplayText;
    int LevelCompleteCash;
    int controlMode = 0;

    bool flagUpdateCar = false;
    public GameObject UpdateCarPopUp;

    void vehicle(int id)
    {
    }

    private void Awake()
    {
        DataCentre.Load();

        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void OnEnable()
    {
        print(Timer);
    }

    // Use this for initialization
    void Start()
    {
        aud = GetComponent<AudioSource>();
        AudioListener.volume = 1;
        Time.timeScale = 1;

        // The like-us panel opens, with the game paused, unless ShowAgain is "No", and only while
        // RestartCounter is 0 or less. A missing key reads as 0, so a first run shows it.
        if (PlayerPrefs.GetString("ShowAgain") != "No")
        {
            if (PlayerPrefs.GetInt("RestartCounter") <= 0)
            {
                LikeUsPanel.SetActive(true);
                Time.timeScale = 0;
            }
        }

        if (_ShowNotificationOnStart == true)
        {
            Instruction = "My name is barry allen and I am the fastest man alive. For the world I am an ordinary scientist but with the help of my friends at Star Labs, I fight crime and find other meta humans like me. I am The Flash.";
            DisplayText = Instruction;

            Time.timeScale = 0;
            NotificationPanel.SetActive(true);

            // Must be true before the coroutine starts; otherwise ShowText loops through the
            // letters without adding any.
            FinishText = true;

            NotificationText = NotificationText.GetComponent<Text>();
            Instruction = string.Empty;
            Instruction = DisplayText;
            NotificationText.text = string.Empty;
            StartCoroutine(ShowText());
        }
    }

    public void controls()
    {
        // controlMode cycles 0, 1, 2 and then back to 0.
        if (controlMode == 0)
        {
            controlMode = controlMode + 1;
        }
        else if (controlMode == 1)
        {
            controlMode = controlMode + 1;
        }
        else if (controlMode == 2)
        {
            controlMode = 0;
        }
    }

    /// <summary>
    /// Types Instruction one letter per 0.05 s of real time, so it keeps running while timeScale is
    /// 0. If btnContinue clears FinishText partway, the remaining letters pass without waiting, and
    /// the full text set there stays.
    /// </summary>
    IEnumerator ShowText()
    {
        foreach (char letter in Instruction)
        {
            if (FinishText)
            {
                NotificationText.text += letter;
                yield return new WaitForSecondsRealtime(0.05f);
            }
        }

        FinishText = false;
    }

    /// <summary>
    /// A press during typing shows the whole text and stops typing. A press after typing has ended
    /// unpauses the game and closes the panel.
    /// </summary>
    public void btnContinue()
    {
        if (FinishText == false)
        {
            Time.timeScale = 1;
            NotificationPanel.SetActive(false);
        }
        else
        {
            NotificationText.text = Instruction;
            FinishText = false;
        }

        aud.Play();
    }

    /// <summary>
    /// Toggles pause only when timeScale is exactly 1 or 0; any other scale changes nothing but the
    /// click sound. Before that, an interstitial ad is requested if one is available, and its
    /// outcome goes to the empty Result.
    /// </summary>
    public void btnPause_Resume()
    {
        if (Singleton<AdsManager>.Instance.IsAdAvailable(AdsManager.AdType.INTERSTATIAL))
        {
            Singleton<AdsManager>.Instance.ShowAd(AdsManager.AdType.INTERSTATIAL, Result);
        }

        if (Time.timeScale == 1)
        {
            aud.Play();
            // Sound is silenced through the global listener volume, which goes back to 1 on
            // resume.
            AudioListener.volume = 0;
            Time.timeScale = 0;

            PausePanel.SetActive(true);
        }
        else if (Time.timeScale == 0)
        {
            AudioListener.volume = 1;
            Time.timeScale = 1;

            PausePanel.SetActive(false);
        }

        aud.Play();
    }

    public void btnRestart()
    {
        // The counter only ever goes down here. After any restart it stays at or below 0, so
        // Start's like-us check keeps passing.
        PlayerPrefs.SetInt("RestartCounter", PlayerPrefs.GetInt("RestartCounter") - 1);
        aud.Play();
        StartCoroutine(LoadLevel("GamePlay"));
    }

    public void btnHome()
    {
        aud.Play();
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            Destroy(GameObject.FindGameObjectWithTag("Player"));
        }

        if (Singleton<AdsManager>.Instance.IsAdAvailable(AdsManager.AdType.INTERSTATIAL))
        {
            Singleton<AdsManager>.Instance.ShowAd(AdsManager.AdType.INTERSTATIAL, Result);
        }

        // Loads the menu at once, unlike restart and next level, which load through the LoadLevel
        // coroutine.
        Application.LoadLevel("MainMenu");
    }

    public void btnNext()
    {
        aud.Play();
        // Level 10 is the last: Next does nothing there. From level 4 it saves level 5 and reloads
        // GamePlay.
        if (DataCentre.CurrentLevel != 10)
        {
            DataCentre.CurrentLevel = DataCentre.CurrentLevel + 1;
            DataCentre.Save();
            StartCoroutine(LoadLevel("GamePlay"));
        }
    }

    IEnumerator LoadLevel(string levelname)
    {
        // Normal time is restored before the loading panel shows and the scene loads in the
        // background.
        Time.timeScale = 1;
        LoadingPanel.SetActive(true);

        yield return Application.LoadLevelAsync(levelname);
    }

    /// <summary>
    /// Ad completion callback that ignores its argument, so the ads shown from this class give no
    /// reward.
    /// </summary>
    void Result(bool result)
    {

    }

    /// <summary>
    /// Counts game overs in PlayerPrefs. On every second one it resets the count to 0 and may open
    /// the upgrade popup: bike 0 needs UnlockLevels[2], bike 1 needs UnlockLevels[4], bike 2 needs
    /// UnlockLevels[6], and other bikes never get it. Example: a count going from 1 to 2 with
    /// BikeID 1 and UnlockLevels[4] true opens the popup and stores 0.
    /// </summary>
    void ShowUpdateCarPanel()
    {
        flagUpdateCar = true;

        PlayerPrefs.SetInt("GameoverCounter", PlayerPrefs.GetInt("GameoverCounter") + 1);
        Debug.Log(PlayerPrefs.GetInt("GameoverCounter"));
        if (PlayerPrefs.GetInt("GameoverCounter") >= 2)
        {
            if (DataCentre.BikeID == 0)
            {
                if (DataCentre.UnlockLevels[2] == true)
                {
                    UpdateCarPopUp.SetActive(true);
                }
            }
            else if (DataCentre.BikeID == 1)
            {
                if (DataCentre.UnlockLevels[4] == true)
                {
                    UpdateCarPopUp.SetActive(true);
                }
            }
            else if (DataCentre.BikeID == 2)
            {
                if (DataCentre.UnlockLevels[6] == true)
                {
                    UpdateCarPopUp.SetActive(true);
                }
            }
            else
            {

            }

            PlayerPrefs.SetInt("GameoverCounter", 0);
        }
    }

    public void btnCloseUpdateCarPanel()
    {
        UpdateCarPopUp.SetActive(false);
    }

    public void btnGotoStore()
    {
        // Stores the current level under CL and sets ShowStore to 1, then reuses btnHome for the
        // sound, removing the player, the ad and loading the menu.
        PlayerPrefs.SetInt("CL", DataCentre.CurrentLevel);
        PlayerPrefs.SetInt("ShowStore", 1);
        btnHome();
    }

    public void GameOver()
    {
        // Reports a failed progression to the analytics manager, passing an empty string and the
        // level number as text.
        Singleton<GAManager>.Instance.ProgressionEvent(GAProgressionStatus.Fail, string.Empty, DataCentre.CurrentLevel.ToString());

        if (Singleton<AdsManager>.Instance.IsAdAvailable(AdsManager.AdType.INTERSTATIAL))
        {
            Singleton<AdsManager>.Instance.ShowAd(AdsManager.AdType.INTERSTATIAL, Result);
        }

        change.text = string.Empty;
        // Levels 4 to 6 expect at least bike 1, and levels 8 to 10 expect at least bike 2. A
        // player on a lower bike sees "Change the Cycle" if the better bike is owned, otherwise
        // "Buy new Bicycle", along with the store button. Example: level 5, BikeID 0 and Bike2Buy
        // false gives "Buy new Bicycle".
        if (DataCentre.CurrentLevel > 3 && DataCentre.CurrentLevel < 7)
        {
            change.text = string.Empty;
            if (DataCentre.Bike2Buy == true && DataCentre.BikeID < 1)
            {
                change.text = "Change the Cycle";
                GoToStore.SetActive(true);
            }
            else if (DataCentre.BikeID < 1)
            {
                change.text = "Buy new Bicycle";
                GoToStore.SetActive(true);
            }
        }
        if (DataCentre.CurrentLevel > 7 && DataCentre.CurrentLevel < 11)
        {
            change.text = string.Empty;
            if (DataCentre.Bike3Buy == true && DataCentre.BikeID < 2)
            {
                change.text = "Change the Cycle";
                GoToStore.SetActive(true);
            }
            else if (DataCentre.BikeID < 2)
            {
                change.text = "Buy new Bicycle";
                GoToStore.SetActive(true);
            }
        }

        // Runs after every game over, including those that showed the store hint.
        ShowUpdateCarPanel();
    }

    public void LevelCompleted()
    {
        if (Singleton<AdsManager>.Instance.IsAdAvailable(AdsManager.AdType.REWARDED_VIDEO))
        {
            Singleton<AdsManager>.Instance.ShowAd(AdsManager.AdType.REWARDED_VIDEO, Result);
        }

        // The bonus is the level times 500 for levels 1 to 5, or times 1000 otherwise, divided by
        // RaceManager.instance.pos with integer division. Example: level 3 with pos 2 gives 1500 /
        // 2 = 750; level 8 with pos 3 gives 8000 / 3 = 2666.
        int LevelBonus = 0;
        if (DataCentre.CurrentLevel >= 1 && DataCentre.CurrentLevel <= 5)
        {
            LevelBonus = (500 * DataCentre.CurrentLevel) /(RaceManager.instance.pos);
            text.text = LevelBonus.ToString();
            DataCentre.TotalCash = DataCentre.TotalCash + LevelBonus;
        }
        else
        {
            LevelBonus = (1000 * DataCentre.CurrentLevel) / (RaceManager.instance.pos);
            text.text = LevelBonus.ToString();
            DataCentre.TotalCash = DataCentre.TotalCash + LevelBonus;
        }
        // Marks the entry at the current level's index. BikeSelectionMenu reads indices 3 and 6 of
        // this array to gate bikes, and ShowUpdateCarPanel reads 2, 4 and 6.
        DataCentre.UnlockLevels[DataCentre.CurrentLevel] = true;

        // One Save stores both the new cash total and the unlock.
        DataCentre.Save();
    }

    // Update is called once per frame
    void Update()
    {
        if (!LevelCompletePanel.active && !GameOverPanel.active && !PausePanel.active)
        {
        }
        // Each frame while SoundMute is "Mute", every AudioSource not tagged MusicManager is
        // muted, including ones created later. Nothing here unmutes them.
        if (PlayerPrefs.GetString("SoundMute") == "Mute")
        {
            AudioSource[] sources = FindObjectsOfType<AudioSource>();
            foreach (AudioSource source in sources)
            {
                if (source.gameObject.tag != "MusicManager")
                {
                    source.mute = true;
                }
            }
        }
    }
}
