/*
 * Runs the main menu: panels for settings, level and bike selection, exit and daily rewards are
 * switched on and off by button handlers. Start reads audio and control choices from PlayerPrefs
 * and shows them on their buttons. Level choices go to DataCentre for the gameplay scene. Store
 * calls go through StoreManager only when the device reports a network connection. Update
 * refreshes the cash display and the control outlines every frame and handles the Escape and D
 * keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainMenuController : MonoBehaviour 
{
	public GameObject MainMenuPanel;
	public GameObject SettingPanel;
	public GameObject LevelSelectionPanel;
    public GameObject BikeSelectionPanel;
    public GameObject BikesCollection;
	public GameObject LoadingPanel;
	public GameObject ExitPanel;
    public GameObject DailyRewards;
	public GameObject MusicButton;
	public GameObject SoundButton;
    public GameObject DailyRewardButton;
    public GameObject DailyRewardText;
    public GameObject ButtonsControlbtn;
    public GameObject TiltControlbtn;
    public GameObject MusicManagerPrefab;
    public GameObject InternetErrorText;
    public GameObject TotalCashText;
    public int StartCash;
    AudioSource aud;

    public string Rate_URL_Anrdoid;
    public string Rate_URL_IOS;
    public string More_URL_Anrdoid;
    public string More_URL_IOS;
    public static bool state = false;

    void OnEnable()
    {
    }


    void Awake()
    {
        // Awake loads DataCentre before this object's Start, which can write
        // DataCentre.CurrentLevel and save it.
        DataCentre.Load();
    }
	// Use this for initialization
	void Start () 
	{
        aud = GetComponent<AudioSource>();

        if (PlayerPrefs.GetInt("FT") == 0)
        {
            PlayerPrefs.SetInt("FT", 1);
        }
        AudioListener.volume = 1f;
        Time.timeScale = 1f;
        // An object tagged MusicManager is reused if one is found; the prefab is instantiated only
        // when none is found.
        GameObject _MusicManagerObj = GameObject.FindGameObjectWithTag("MusicManager");
        if (!_MusicManagerObj)
        {
            _MusicManagerObj = Instantiate(MusicManagerPrefab);
        }
        // The MusicMute key drives the music: "Mute" silences the music manager's AudioSource and
        // greys the button.
        if (PlayerPrefs.GetString("MusicMute") == null)
        {
            _MusicManagerObj.GetComponent<AudioSource>().mute = false;
            MusicButton.GetComponent<Image>().color = Color.white;
        }
        else if (PlayerPrefs.GetString("MusicMute") == "Mute")
        {
            _MusicManagerObj.GetComponent<AudioSource>().mute = true;
            MusicButton.GetComponent<Image>().color = Color.grey;
        }

        // An empty SoundMute means sound is on; "Mute" disables this object's AudioSource, so
        // later aud.Play() clicks make no sound.
        if (PlayerPrefs.GetString("SoundMute") == string.Empty)
        {
            SoundButton.GetComponent<Image>().color = Color.white;
        }
        else if (PlayerPrefs.GetString("SoundMute") == "Mute")
        {
            SoundButton.GetComponent<Image>().color = Color.grey;
            aud.enabled = false;
        }

        // Control 0 means on-screen buttons and 1 means tilt; the outline marks the saved choice.
        if (PlayerPrefs.GetInt("Control") == 0)
        {
            ButtonsControlbtn.GetComponent<Outline>().enabled = true;
        }
        else if (PlayerPrefs.GetInt("Control") == 1)
        {
            TiltControlbtn.GetComponent<Outline>().enabled = true;
        }

        // These keys are reset each time the menu starts. RateUsPanelController also puts
        // RestartCounter back to 3.
        PlayerPrefs.SetInt("CurrentLevel", 1);	
        PlayerPrefs.SetInt("RestartCounter", 3);
        PlayerPrefs.SetString("RateUs", Rate_URL_Anrdoid);
        // ShowStore set to 1 skips the main menu: the flag is cleared, the level saved under CL is
        // restored into DataCentre, and the bike selection opens directly.
        if (PlayerPrefs.GetInt("ShowStore") == 1)
        {
            PlayerPrefs.SetInt("ShowStore", 0);
            int lvl = PlayerPrefs.GetInt("CL");
            DataCentre.CurrentLevel = lvl;
            DataCentre.Save();
            MainMenuPanel.SetActive(false);
            LevelSelectionPanel.SetActive(false);
            BikeSelectionPanel.SetActive(true);
            BikesCollection.SetActive(true);
        }
	}

    public void btnPlay()
    {
        aud.Play();
        MainMenuPanel.SetActive(false);
        LevelSelectionPanel.SetActive(true);
    }

    public void btnSetting()
    {
        aud.Play();
        MainMenuPanel.SetActive(false);
        SettingPanel.SetActive(true);
    }

	public void btnRate()
	{
        aud.Play();
          Application.OpenURL("market://details?id=" + Application.identifier);
		
	}
	
	public void btnMore()
	{
        aud.Play();
        Application.OpenURL(More_URL_Anrdoid);
    }
    /// <summary>
    /// Offline, a two-second error text is shown instead; the coroutine starts only when the text
    /// is hidden, so repeated taps don't stack timers.
    /// </summary>
    public void NoAds()
    {
        aud.Play();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (!InternetErrorText.active)
            {
                StartCoroutine(ShowInternetError());
            }
        }
        else
        {

            Singleton<StoreManager>.Instance.BuyConsumable("com.mirino.extreme.bmx.uphill.racing.downhill.bicycle.vertigo.noads", result =>
            {
                                
            });


        }
 
    }
    IEnumerator ShowInternetError()
    {
        InternetErrorText.SetActive(true);
        yield return new WaitForSeconds(2f);
        InternetErrorText.SetActive(false);
    }

    public void RestoreAll()
    {
        aud.Play();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (!InternetErrorText.active)
            {
                StartCoroutine(ShowInternetError());
            }
        }
        else
        {
            Singleton<StoreManager>.Instance.RestorePurchases();
        }
    }

    /// <summary>
    /// Toggles the daily rewards panel between shown and hidden.
    /// </summary>
    public void btnDailyRewards()
    {
        if (DailyRewards.active)
        {
            DailyRewards.SetActive(false);
        }
        else if (!DailyRewards.active)
        {
            DailyRewards.SetActive(true);
        }
    }

    public void close()
    {
        ExitPanel.SetActive(false);
    }

	/// <summary>
	/// Each branch matches one exact set of active panels and steps back once: main to exit, exit
	/// or settings or level select to main, bike selection to level select. Any other combination,
	/// such as daily rewards open, does nothing.
	/// </summary>
	public void btnBack()
	{
        aud.Play();
        if (MainMenuPanel.active == true && SettingPanel.active == false && LevelSelectionPanel.active == false && ExitPanel.active == false && DailyRewards.active == false && BikeSelectionPanel.active == false && BikesCollection.active == false)
        {
            MainMenuPanel.SetActive(false);
            ExitPanel.SetActive(true);
        }
        else if (MainMenuPanel.active == false && SettingPanel.active == false && LevelSelectionPanel.active == false && ExitPanel.active == true && DailyRewards.active == false && BikeSelectionPanel.active == false && BikesCollection.active == false)
        {
            MainMenuPanel.SetActive(true);
            ExitPanel.SetActive(false);
        }
		else if(MainMenuPanel.active == false && SettingPanel.active == true && LevelSelectionPanel.active == false && ExitPanel.active == false && DailyRewards.active == false && BikeSelectionPanel.active == false && BikesCollection.active == false)
		{
			MainMenuPanel.SetActive(true);
			SettingPanel.SetActive(false);
		}
        else if (MainMenuPanel.active == false && SettingPanel.active == false && LevelSelectionPanel.active == true && ExitPanel.active == false && DailyRewards.active == false && BikeSelectionPanel.active == false && BikesCollection.active == false)
        {
            MainMenuPanel.SetActive(true);
            LevelSelectionPanel.SetActive(false);
        }
        else if (MainMenuPanel.active == false && SettingPanel.active == false && LevelSelectionPanel.active == false && ExitPanel.active == false && DailyRewards.active == false && BikeSelectionPanel.active == true && BikesCollection.active == true)
        {
            BikeSelectionPanel.SetActive(false);
            BikesCollection.SetActive(false);
            LevelSelectionPanel.SetActive(true);
        }
	}

	public void btnExit()
	{
		Application.Quit();
	}

	/// <summary>
	/// The click plays before the toggle, so the tap that mutes sound is still heard. Muting
	/// disables aud until the next toggle.
	/// </summary>
	public void btnSound()
	{
        aud.Play();
        if (PlayerPrefs.GetString("SoundMute")==string.Empty)
		{
			PlayerPrefs.SetString("SoundMute", "Mute");
			SoundButton.GetComponent<Image>().color = Color.grey;	
            aud.enabled = false;
		}
		else if (PlayerPrefs.GetString("SoundMute")=="Mute")
		{
			PlayerPrefs.SetString("SoundMute", string.Empty);
			SoundButton.GetComponent<Image>().color = Color.white;
            aud.enabled = true;
		}
    }

	/// <summary>
	/// The music manager is found by tag each time. Its AudioSource mute flag, not PlayerPrefs,
	/// decides which way the toggle goes.
	/// </summary>
	public void btnMusic()
	{
        aud.Play();
        GameObject _MusicManagerObj=GameObject.FindGameObjectWithTag("MusicManager");
		if (!_MusicManagerObj.GetComponent<AudioSource>().mute)
		{
			_MusicManagerObj.GetComponent<AudioSource>().mute=true;
			MusicButton.GetComponent<Image>().color = Color.grey;
			PlayerPrefs.SetString("MusicMute", "Mute");
		}
		else if (_MusicManagerObj.GetComponent<AudioSource>().mute)
		{
			_MusicManagerObj.GetComponent<AudioSource>().mute=false;
			MusicButton.GetComponent<Image>().color = Color.white;
			PlayerPrefs.SetString("MusicMute", null);
		}
	}

	/// <summary>
	/// The level number is the clicked button's GameObject name, so buttons must be named "1", "2"
	/// and so on; a non-numeric name makes int.Parse throw.
	/// </summary>
	public void btnSelectLevel()
	{
        aud.Play();
        int lvl = int.Parse(EventSystem.current.currentSelectedGameObject.name);
        
        DataCentre.CurrentLevel = lvl;
        DataCentre.Save();
        LevelSelectionPanel.SetActive(false);
        BikeSelectionPanel.SetActive(true);
        BikesCollection.SetActive(true);


        // An interstitial is shown only when AdsManager reports one available; the panel switch
        // above does not wait for it.
        if (Singleton<AdsManager>.Instance.IsAdAvailable(AdsManager.AdType.INTERSTATIAL))
        {
            Singleton<AdsManager>.Instance.ShowAd(AdsManager.AdType.INTERSTATIAL, result =>
            {
            });
        }

        // Sends a GameAnalytics progression start event with the chosen level number as text.
        Singleton<GAManager>.Instance.ProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, string.Empty, DataCentre.CurrentLevel.ToString());
    }

	/// <summary>
	/// Shows the loading panel, then waits while the GamePlay scene loads asynchronously.
	/// </summary>
	IEnumerator StartLevel()
	{
		LoadingPanel.SetActive(true);
		yield return Application.LoadLevelAsync("GamePlay");
	}

    public void btnButtons()
    {
        aud.Play();
        // Only the saved value changes here; Update moves the outline to the matching button on
        // the next frame.
        PlayerPrefs.SetInt("Control", 0);
    }
    public void btnTilt()
    {
        aud.Play();
        PlayerPrefs.SetInt("Control", 1);
    }

    // Update is called once per frame
    void Update()
    {
        // Cash is read from the TotalCash key every frame, so changes made elsewhere show up
        // without a callback.
        TotalCashText.GetComponent<Text>().text = PlayerPrefs.GetInt("TotalCash").ToString();
        // Escape opens the exit panel unless the bike selection is showing.
        if (Input.GetKeyDown(KeyCode.Escape) && !BikeSelectionPanel.activeSelf)
        {
            ExitPanel.SetActive(true);
        }

        // D deletes every PlayerPrefs key and reloads the current scene, so Start runs again with
        // default values.
        if (Input.GetKeyDown(KeyCode.D))
        {
            PlayerPrefs.DeleteAll();
            Application.LoadLevel(Application.loadedLevel);
        }

        // Keeps exactly one control button outlined. A Control value other than 0 or 1 leaves the
        // outlines unchanged.
        if (PlayerPrefs.GetInt("Control") == 0)
        {
            ButtonsControlbtn.GetComponent<Outline>().enabled = true;
           TiltControlbtn.GetComponent<Outline>().enabled = false;
        }
        else if (PlayerPrefs.GetInt("Control") == 1)
        {
            TiltControlbtn.GetComponent<Outline>().enabled = true;
            ButtonsControlbtn.GetComponent<Outline>().enabled = false;
        }
    }
}
