/*
 * Switches mobile steering between touch and tilt each time switchCon is called, for example from
 * a UI button. The state flag records the current mode. Each call flips the flag, swaps which
 * indicator image is shown, and sets the steer type on the Player-tagged object's PlayerControl.
 * It also shows or hides the touch object and moves the brake button to that mode's anchor.
 */
using UnityEngine;
using UnityEngine.UI;

public class switchControls : MonoBehaviour
{
    /// <summary>
    /// While false, the next call selects tilt steering.
    /// </summary>
    bool state = false;
    public GameObject buttonBreak;
    public GameObject ButtonPos;
    public GameObject buttonPos1;
    public GameObject touch;
    public GameObject steer;
    public Image tilted;
    public Image steered;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void switchCon()
    {
        if (state == true)
        {
            steered.enabled = false;
            tilted.enabled = true;
            state = false;
            // The Player-tagged object is looked up again on every call and must carry a
            // PlayerControl.
            GameObject.FindGameObjectWithTag("Player").GetComponent<RGSK.PlayerControl>().mobileSteerType = RGSK.PlayerControl.MobileSteerType.TouchSteer;
            touch.SetActive(true);
            steer.SetActive(true);
            buttonBreak.transform.position = ButtonPos.transform.position;
            state = false;
            
        }
        else if (state == false)
        {
            tilted.enabled = false;
            steered.enabled = true;
            GameObject.FindGameObjectWithTag("Player").GetComponent<RGSK.PlayerControl>().mobileSteerType = RGSK.PlayerControl.MobileSteerType.TiltToSteer;

            steer.SetActive(true);
            touch.SetActive(false);
            state = true;
            buttonBreak.transform.position = buttonPos1.transform.position;
        }
    }
}
