/*
 * Drives the main menu, bike selection and a short ride by scripted steps, then checks panels,
 * saved preferences and log text. Menu opens the menu from space-separated key=value saved
 * settings plus steps. Type sends more steps such as "tap name", "key D", "wait 1.5", "offline"
 * and "online". Both return the log that asserts search, and On tells whether a named object is
 * active. DataCentre, PlayerPrefs, UnityPurchasing.payNext and MainMenuController.state are
 * static, so one test's values outlast it unless reset.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    /// <summary>
    /// Readers for a named object's tint, outline and anchored x; grey marks a muted button and an
    /// enabled Outline the chosen control.
    /// </summary>
    static Color Colour(string name) => Game.Find<Image>(name).color;
    static bool Outlined(string name) => Game.Find<Outline>(name).enabled;
    static float X(string name) => Game.Find<RectTransform>(name).anchoredPosition.x;

    [Fact]
    public void M1_OpeningTheMenuReadsTheSavedSettings()
    {
        Menu("SoundMute=Mute MusicMute=Mute Control=1 TotalCash=250 CurrentLevel=5 RestartCounter=-2");
        Assert.Equal((Color.grey, Color.grey), (Colour("SoundButton"), Colour("MusicButton")));
        Assert.False(Game.Find<AudioSource>("MainMenu").enabled);
        Assert.True(Outlined("TiltControlbtn"));
        Assert.Equal("250", Game.Find<Text>("TotalCashText").text);
        Assert.True(GameObject.FindGameObjectWithTag("MusicManager").GetComponent<AudioSource>().mute);
        // Opening the menu rewrites the saved level from 5 to 1 and the restart count from -2 to
        // 3.
        Assert.Equal((1, 3), (PlayerPrefs.GetInt("CurrentLevel"), PlayerPrefs.GetInt("RestartCounter")));
        // Key D loads MainMenu again, and that reload must not add a second music manager.
        Type(null, "key D");
        Assert.Single(Object.FindObjectsOfType<AudioSource>(), a => a.gameObject.tag == "MusicManager");
    }

    [Fact]
    public void M2_BackFollowsThePanelsAndExitQuits()
    {
        Menu("", "tap btnBack");
        Assert.True(On("ExitPanel") && !On("MainMenuPanel"));
        Type(null, "tap btnBack", "tap btnSetting", "tap btnBack");
        Assert.True(On("MainMenuPanel") && !On("ExitPanel") && !On("SettingPanel"));
        // Level 2 leads to bike selection, where Escape must not open the exit panel; Back then
        // steps up to level selection.
        Type(null, "tap btnPlay", "tap 2", "key Escape");
        Assert.False(On("ExitPanel"));
        Type(null, "tap btnBack");
        Assert.True(On("LevelSelectionPanel") && !On("BikeSelectionPanel") && !On("BikesCollection"));
        Type(null, "tap btnBack", "tap DailyRewardButton", "tap btnBack");
        Assert.True(On("MainMenuPanel") && On("DailyRewards") && !On("ExitPanel"));
        Type(null, "key Escape", "tap close", "key Escape", "tap btnExit");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void M3_M4_TogglesAreSavedAndSurviveAReturnToTheMenu()
    {
        // Mutes both, picks tilt, plays level 1 past the continue screens and pause, then goes
        // home, so the asserts read the menu after a scene round-trip.
        Menu("", "tap MusicButton", "tap SoundButton", "tap btnSetting", "tap TiltControlbtn",
            "tap btnBack", "tap btnPlay", "tap 1", "tap PlayButton", "tap btnContinue", "tap btnContinue",
            "tap btnPause_Resume", "tap btnHome");
        // The mutes are kept as the string "Mute" and the control as int 1; toggling again below
        // gives "" and 0.
        Assert.Equal(("Mute", "Mute", 1), (PlayerPrefs.GetString("MusicMute"), PlayerPrefs.GetString("SoundMute"), PlayerPrefs.GetInt("Control")));
        Assert.Equal((Color.grey, Color.grey), (Colour("SoundButton"), Colour("MusicButton")));
        Assert.True(Outlined("TiltControlbtn") && !Outlined("ButtonsControlbtn"));
        Type(null, "tap MusicButton", "tap SoundButton", "tap btnSetting", "tap ButtonsControlbtn");
        Assert.Equal(("", "", 0), (PlayerPrefs.GetString("MusicMute"), PlayerPrefs.GetString("SoundMute"), PlayerPrefs.GetInt("Control")));
        Assert.Equal((Color.white, Color.white), (Colour("SoundButton"), Colour("MusicButton")));
        Assert.False(GameObject.FindGameObjectWithTag("MusicManager").GetComponent<AudioSource>().mute);
        Assert.True(Outlined("ButtonsControlbtn") && !Outlined("TiltControlbtn"));
    }

    [Fact]
    public void M5_M6_ChoosingALevelAndOpeningAddresses()
    {
        // The returned logs are joined across calls so the asserts search the whole run.
        var log = Menu("", "tap btnPlay", "tap 4");
        Assert.Equal((4, 4), (DataCentre.CurrentLevel, PlayerPrefs.GetInt("CurrentLevel")));
        Assert.True(On("BikeSelectionPanel") && !On("LevelSelectionPanel"));
        // Two backs climb from bike selection through level selection to the main menu before Rate
        // and More open their addresses.
        log += Type(null, "tap btnBack", "tap btnBack", "tap btnRate", "tap btnMore");
        Assert.Contains("Ad shown: INTERSTATIAL", log);
        Assert.Contains("Analytics progression: Start  4", log);
        Assert.Contains("OpenURL market://details?id=" + Application.identifier, log);
        Assert.Contains("OpenURL market://search?q=pub:DefaultCompany", log);
    }

    [Fact]
    public void M7_M8_OfflineShowsTheErrorOnceForTwoSeconds()
    {
        // The error shows on the NoAds tap. RestoreAll at 1.5 seconds must not restart its timer,
        // so it is gone by 2.1 seconds, where a restart would keep it until 3.5.
        Menu("", "offline", "tap NoAds", "wait 1.5", "tap RestoreAll");
        Assert.True(On("InternetErrorText"));
        Type(null, "wait 0.6");
        Assert.False(On("InternetErrorText"));
        Type(null, "tap NoAds", "wait 1.5");
        Assert.True(On("InternetErrorText"));
    }

    [Fact]
    public void M7_M8_OnlineTheStoreRefusesUnpaidAndRestores()
    {
        // With payNext off the stub declines through OnPurchaseFailed, and RestoreAll logs a
        // failure naming the stub's Android platform.
        var log = Menu("", "tap NoAds", "tap RestoreAll");
        Assert.Contains("OnPurchaseFailed", log);
        Assert.False(DataCentre.NoAds);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", log);
        // Lets only the next purchase through; the stub clears the flag as it delivers it.
        UnityPurchasing.payNext = true;
        log = Type(null, "tap NoAds");
        Assert.True(DataCentre.NoAds);
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
        Assert.Contains("Analytics purchase: USD 105 NonConsumable " + Scenes.NoAdsProduct, log);
        // A race up to the pause panel with NoAds bought must log no interstitial.
        log = Type(null, "tap btnPlay", "tap 1", "tap PlayButton", "tap btnContinue", "tap btnContinue", "tap btnPause_Resume");
        Assert.True(On("PausePanel"));
        Assert.DoesNotContain("INTERSTATIAL", log);
    }

    [Fact]
    public void M9_M10_DailyRewardsToggleAndKeyDErasesProgress()
    {
        Menu("TotalCash=900 Bike2Buy=1", "tap DailyRewardButton");
        Assert.True(On("DailyRewards"));
        // A second tap hides the rewards panel, and key D then erases the 900 cash and Bike2Buy.
        var log = Type(null, "tap DailyRewardButton", "key D");
        Assert.False(On("DailyRewards"));
        Assert.Contains("scene MainMenu", log);
        Assert.Equal("0", Game.Find<Text>("TotalCashText").text);
        Assert.False(DataCentre.Bike2Buy);
    }

    [Fact]
    public void M11_SettingsOpenAndCloseOnlyOnceTheirLastTweenEnds()
    {
        // state is static and survives other tests, so it is reset before the menu opens.
        MainMenuController.state = false;
        Menu("", "tap SettingButton", "wait 1");
        Assert.False(MainMenuController.state);
        Type(null, "tap SettingButton", "wait 1");
        Assert.True(MainMenuController.state);
        Type(null, "wait 0.5");
        Assert.Equal((100f, 200f, 300f), (X("SoundButton"), X("MusicButton"), X("ShareButton")));
        Type(null, "tap SettingButton", "wait 2");
        Assert.False(MainMenuController.state);
        Assert.Equal((0f, 0f, 0f), (X("SoundButton"), X("MusicButton"), X("ShareButton")));
    }

    [Fact]
    public void M11_MenuPiecesSlideBounceSpinAndFill()
    {
        Menu("", "wait 1");
        Assert.Equal(0f, X("Logo"));
        // The stub's Rotate never wraps, so the wheel's spin shows as a growing z.
        Assert.True(Game.Find("Wheel").transform.eulerAngles.z > 80);
        Type(null, "tap btnPlay");
        Assert.Equal(-600f, X("btnPlay"));
        Type(null, "tap btnBack", "wait 1");
        Assert.Equal(new Vector2(0, -100), Game.Find<RectTransform>("btnRate").anchoredPosition);
        Type(null, "tap btnPlay", "tap 1", "wait 2");
        // Two seconds on bike selection fill the speed bar to about 0.71, and Back resets it to 0.
        Assert.InRange(Game.Find<Image>("SpeedBar").fillAmount, 0.7f, 0.72f);
        Type(null, "tap btnBack");
        Assert.Equal(0, Game.Find<Image>("SpeedBar").fillAmount);
    }

    [Fact]
    public void M12_TheStoreFlagOpensBikeSelectionOnce()
    {
        // ShowStore=1 opens bike selection straight away at level 6 and is cleared to 0, so the
        // next opening, after key D, shows the main menu.
        Menu("ShowStore=1 CL=6");
        Assert.True(On("BikeSelectionPanel") && On("BikesCollection") && !On("MainMenuPanel"));
        Assert.Equal((6, 0), (DataCentre.CurrentLevel, PlayerPrefs.GetInt("ShowStore")));
        Type(null, "key D");
        Assert.True(On("MainMenuPanel"));
    }

    [Fact]
    public void B1_BikesShowPlayPriceOrLockAndTheArrowsHideAtTheEnds()
    {
        Menu("", "tap btnPlay", "tap 1");
        Assert.True(On("PlayButton") && !On("prev"));
        Type(null, "tap next", "tap next", "tap next");
        Assert.True(On("Bike3") && On("Lock3") && !On("next") && !On("PlayButton") && !On("BuyButton"));
        // With UnlockLevel3, UnlockLevel6 and Bike3Buy, the bike one step on is for sale, the next
        // is owned and the last is for sale with next hidden.
        Menu("UnlockLevel3=1 UnlockLevel6=1 Bike3Buy=1", "tap btnPlay", "tap 1", "tap next");
        Assert.True(On("Price1") && On("BuyButton") && !On("Lock1"));
        Type(null, "tap next");
        Assert.True(On("PlayButton") && !On("Price2"));
        Type(null, "tap next");
        Assert.True(On("Price3") && !On("next"));
    }

    [Fact]
    public void B2_BuyingTakesThePriceOrOpensNoCash()
    {
        Menu("UnlockLevel3=1 UnlockLevel6=1 TotalCash=500", "tap btnPlay", "tap 1", "tap next", "tap BuyButton", "tap btnBuyNo");
        Assert.True(On("BuyButton") && !On("ConfirmationBuyPanel"));
        // Starting at 500 cash, Yes leaves 200, so this bike costs 300 and sets Bike2Buy.
        Type(null, "tap BuyButton", "tap btnBuyYes");
        Assert.Equal((200, true, 1), (DataCentre.TotalCash, DataCentre.Bike2Buy, PlayerPrefs.GetInt("Bike2Buy")));
        Assert.True(On("PlayButton") && !On("Price1"));
        // The following bike costs more than the 200 left, so Yes opens NoCashPanel and changes
        // neither cash nor Bike3Buy.
        Type(null, "tap next", "tap BuyButton", "tap btnBuyYes");
        Assert.True(On("NoCashPanel") && !On("PlayButton"));
        Assert.Equal((200, false), (DataCentre.TotalCash, DataCentre.Bike3Buy));
        Type(null, "tap btnNoCashPanelHide");
        Assert.True(On("AllBikes") && On("BuyButton") && !On("NoCashPanel"));
        Assert.True(On("Price2") && !On("Price1") && !On("Price3"));
    }

    [Fact]
    public void B3_B4_AnAdAddsCashAndPlayRidesTheChosenBike()
    {
        Menu("Bike2Buy=1", "tap btnPlay", "tap 2", "tap btnMoreCashPanelShow");
        Assert.True(On("MoreCashPanel") && !On("AllBikes"));
        Type(null, "tap btnWatchVideoAd");
        Assert.Equal("100", Game.Find<Text>("BikeCashText").text);
        Assert.True(!On("MoreCashPanel") && On("AllBikes"));
        Assert.True(!On("Price1") && !On("BuyButton"));
        Type(null, "offline", "tap btnMoreCashPanelShow", "tap btnWatchVideoAd");
        Assert.True(On("NoAdsPanel"));
        Assert.Equal("100", Game.Find<Text>("BikeCashText").text);
        Type(null, "tap btnNoAdsPanelHide", "online", "tap btnMoreCashPanelShow", "tap btnMoreCashPanelHide");
        Assert.True(!On("NoAdsPanel") && !On("MoreCashPanel") && On("AllBikes"));
        // The owned bike one step on gives BikeID 1, and in GamePlay the object named Bike2
        // becomes RaceManager's player car, with Level2 active for level 2.
        Type(null, "tap next", "tap PlayButton");
        Assert.Equal((1, "GamePlay"), (PlayerPrefs.GetInt("BikeID"), UnityEngine.Engine.LoadedScene));
        Assert.Same(Game.Find("Bike2"), RGSK.RaceManager.instance.playerCar);
        Assert.True(On("Bike2") && On("Level2"));
    }
}
