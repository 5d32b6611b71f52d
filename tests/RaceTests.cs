/*
 * Drives the racing game through the Play helpers and checks its race flow: level and bike choice,
 * the opening notice, restart prompts for a like or a rating, pause and navigation, win payouts
 * and the finish sequence, loss hints and the upgrade popup, controls and sound, level nine's
 * mission, and event-driven effects and pedals. Each test begins with Menu or Race, which clear
 * PlayerPrefs and seed them from a "key=value" string. Later steps go through Type with a null
 * first action, so they continue in the running scene. Waits advance game time, so timed UI can be
 * checked in stages.
 */
using RGSK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class RaceTests
{
    /// <summary>
    /// Reads the label of the named object's Text component, which the hint, bonus and mission
    /// asserts compare as strings.
    /// </summary>
    static string Text(string name) => Game.Find<Text>(name).text;
    static Vector3 Scale(string name) => Game.Find<RectTransform>(name).localScale;
    /// <summary>
    /// Two continue taps close the opening notice, then pause and restart; the slice from index 2
    /// skips the notice when a race has just been entered through Race, which already closes it.
    /// </summary>
    static readonly string[] Restart = { "tap btnContinue", "tap btnContinue", "tap btnPause_Resume", "tap btnRestart" };

    [Fact]
    public void R1_TheChosenLevelAndBikeStartOrTheInspectorsOverride()
    {
        // BikeID=1 with Bike2Buy=1 is expected to give Bike2, so saved bike IDs sit one below the
        // object number.
        Race(3, "BikeID=1 Bike2Buy=1");
        // Only Level3 of Level1 to Level10 may be active.
        for (int n = 1; n <= 10; n++) Assert.Equal(n == 3, On("Level" + n));
        Assert.Same(Game.Find("CameraPositions3").transform, Object.FindObjectOfType<CinematicCamera>().CameraPositionsParent);
        Assert.Same(Game.Find("Bike2"), RaceManager.instance.playerCar);
        Assert.True(On("Bike2"));
        Application.LoadLevel("GamePlay");
        // The override fields are written only after the reloaded scene has run one frame, and the
        // asserts follow a second frame.
        Engine.Frame(Game.FrameLength);
        var manager = Object.FindObjectOfType<LevelManager>();
        (manager.check, manager.level, manager.bikeno) = (true, 5, 3);
        Engine.Frame(Game.FrameLength);
        Assert.True(On("Level5") && !On("Level3"));
        Assert.Equal(5, DataCentre.CurrentLevel);
        Assert.Same(Game.Find("Bike4"), RaceManager.instance.playerCar);
    }

    [Fact]
    public void R2_TheNoticeTypesWhileTimeIsFrozen()
    {
        // Race is not used because it would close the notice; one second into the frozen notice,
        // 15 to 25 characters have appeared.
        Menu("", "tap btnPlay", "tap 1", "tap PlayButton", "wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.InRange(Text("NotificationText").Length, 15, 25);
        // The first continue completes the text but leaves the panel open; only a second continue
        // closes it and restores time.
        Type(null, "tap btnContinue");
        Assert.EndsWith("I am The Flash.", Text("NotificationText"));
        Assert.True(On("NotificationPanel"));
        Type(null, "wait 1", "tap btnContinue");
        Assert.EndsWith("I am The Flash.", Text("NotificationText"));
        Assert.False(On("NotificationPanel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void R3_TheThirdRestartAsksForALike()
    {
        Race(1, "", Restart[2..]);
        Type(null, Restart);
        Assert.False(On("LikeUsPanel"));
        Type(null, Restart);
        Assert.True(On("LikeUsPanel") && On("LikeUSPanel"));
        Assert.Equal(0, Time.timeScale);
        Type(null, "tap btnNoLike");
        Assert.False(On("LikeUsPanel"));
        Assert.Equal((3, "No", 1f), (PlayerPrefs.GetInt("RestartCounter"), PlayerPrefs.GetString("ShowAgain"), Time.timeScale));
        // With ShowAgain saved as "No", a reset counter reaching three again is expected to show
        // no panel.
        PlayerPrefs.SetInt("RestartCounter", 0);
        Type(null, Restart);
        Assert.False(On("LikeUsPanel"));
    }

    [Fact]
    public void R3_RateStepsLeaveThePanelsAsTheScriptSays()
    {
        Race(1, "", "tap btnPause_Resume");
        PlayerPrefs.SetInt("RestartCounter", 0);
        // After btnYesLike, the rate child is shown while the like panel hides, and time stays
        // frozen.
        Type(null, "tap btnRestart", "tap btnYesLike");
        Assert.True(On("RateUsPanelChild") && !On("LikeUSPanel"));
        Assert.Equal(0, Time.timeScale);
        Type(null, "tap btnNoRate");
        Assert.Equal((3, "", 1f), (PlayerPrefs.GetInt("RestartCounter"), PlayerPrefs.GetString("ShowAgain"), Time.timeScale));
        Assert.False(On("LikeUsPanel"));
        Type(null, "tap btnPause_Resume");
        PlayerPrefs.SetInt("RestartCounter", 0);
        var log = Type(null, "tap btnRestart", "tap btnYesLike", "tap btnYesRate");
        // Rating is checked through the logged OpenURL line, which Type captures from console
        // output.
        Assert.Contains("OpenURL market://details?id=" + Application.identifier, log);
        Assert.Equal(("No", 1f), (PlayerPrefs.GetString("ShowAgain"), Time.timeScale));
        Assert.False(On("LikeUsPanel"));
        Assert.True(Game.Find("LikeUSPanel").activeSelf && !Game.Find("RateUsPanelChild").activeSelf);
    }

    [Fact]
    public void R4_R5_PauseRestartHomeAndNext()
    {
        Race(3, "", "tap btnPause_Resume");
        Assert.Equal((0f, 0f), (Time.timeScale, AudioListener.volume));
        Assert.True(On("PausePanel"));
        Type(null, "tap btnPause_Resume");
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
        Assert.False(On("PausePanel"));
        var log = Type(null, "tap btnPause_Resume", "tap btnRestart");
        Assert.Contains("scene GamePlay", log);
        // One restart tapped here is expected to leave the counter at 2.
        Assert.Equal(2, PlayerPrefs.GetInt("RestartCounter"));
        // After the restart, the notice is closed again before finishing first and tapping
        // NextLevel, which moves level 3 to 4.
        Type(null, "tap btnContinue", "tap btnContinue", "finish 1", "tap NextLevel");
        Assert.Equal((4, 4), (DataCentre.CurrentLevel, PlayerPrefs.GetInt("CurrentLevel")));
        Assert.True(On("Level4"));
        Type(null, "tap btnContinue", "tap btnContinue", "tap btnPause_Resume", "tap btnHome");
        Assert.Equal("MainMenu", Engine.LoadedScene);
    }

    [Theory]
    [InlineData(3, 2, "750")]
    [InlineData(8, 3, "2666")]
    public void R6_AWinPaysByLevelAndPlaceAndUnlocksTheLevel(int level, int place, string bonus)
    {
        // Cash is seeded at 100, so for level 3 in second place the total must be 100 + 750 = 850.
        Race(level, "TotalCash=100", "finish " + place);
        Assert.Equal(bonus, Text("BonusText"));
        Assert.Equal(100 + int.Parse(bonus), PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockLevel" + level));
        // A non-final level shows home1 and NextLevel, while level 10 shows home and restart1
        // instead.
        Assert.True(On("home1") && On("NextLevel") && !On("home"));
    }

    [Fact]
    public void R6_AtTheLineTheBikeIsHandedOverAndThePanelAnimates()
    {
        Race(10, "", "finish 1");
        Assert.True(On("home") && On("restart1") && !On("NextLevel") && !On("home1") && !On("restart"));
        var bike = RaceManager.instance.playerCar;
        // At the line, neither player nor opponent control drives the bike.
        Assert.False(bike.GetComponent<PlayerControl>().enabled || bike.GetComponent<OpponentControl>().enabled);
        Assert.True(Game.Find<Camera>("ActionCamera").enabled && On("WinningModel") && !On("RiderModel"));
        // At 0.4 s Complete is at full scale while TBonus is still zero.
        Type(null, "wait 0.4");
        Assert.Equal(new Vector3(1, 1, 1), Scale("Complete"));
        Assert.Equal(new Vector3(), Scale("TBonus"));
        // By 0.6 s in total, the AI takes over the bike.
        Type(null, "wait 0.2");
        Assert.True(bike.GetComponent<OpponentControl>().enabled);
        // By 2.6 s in total, Total is at full scale and the restart button has moved to y = -200.
        Type(null, "wait 2");
        Assert.Equal(new Vector3(1, 1, 1), Scale("Total"));
        Assert.Equal(-200, Game.Find<RectTransform>("restart").anchoredPosition.y);
        // NextLevel is hidden on level 10, so btnNext is called directly; the level stays 10 and
        // the complete panel stays up.
        GameManager.Instance.btnNext();
        Type(null, "wait 0.1");
        Assert.Equal(10, DataCentre.CurrentLevel);
        Assert.True(On("LevelCompletePanel"));
    }

    [Theory]
    [InlineData(5, "", "Buy new Bicycle")]
    [InlineData(4, "Bike2Buy=1", "Change the Cycle")]
    [InlineData(9, "BikeID=1 Bike2Buy=1", "Buy new Bicycle")]
    [InlineData(10, "BikeID=1 Bike2Buy=1 Bike3Buy=1", "Change the Cycle")]
    [InlineData(9, "BikeID=2 Bike3Buy=1", "")]
    [InlineData(7, "", "")]
    public void R7_ALostRaceHintsAtABetterBike(int level, string prefs, string hint)
    {
        Race(level, prefs, "finish 4");
        Assert.True(On("GameOverPanel") && !On("LevelCompletePanel"));
        Assert.Equal(hint, Text("HintText"));
        // GoToStore is expected to show exactly when a hint is shown, including none for level 7
        // with no bikes bought.
        Assert.Equal(hint != "", On("GoToStore"));
    }

    [Fact]
    public void R7_EverySecondGameOverOffersTheUpgradeAndGoToStoreLeadsToTheShop()
    {
        Race(5, "UnlockLevel2=1", "finish 4");
        Assert.False(On("UpdateCarPopUp"));
        // The second loss, here in fifth place, shows the upgrade popup and resets the counter to
        // 0.
        Type(null, "tap Restart", "tap btnContinue", "tap btnContinue", "finish 5");
        Assert.True(On("UpdateCarPopUp"));
        Assert.Equal(0, PlayerPrefs.GetInt("GameoverCounter"));
        Type(null, "tap btnCloseUpdateCarPanel", "tap GoToStore");
        // Leaving for the store is expected to open bike selection with the main menu panel
        // hidden, while keeping level 5.
        Assert.False(Game.Find("MainMenuPanel").activeSelf);
        Assert.True(On("BikeSelectionPanel"));
        Assert.Equal(5, DataCentre.CurrentLevel);
        // The same loss with only GameoverCounter=1 seeded, and without UnlockLevel2, must show no
        // popup.
        Race(5, "GameoverCounter=1", "finish 4");
        Assert.False(On("UpdateCarPopUp"));
    }

    [Fact]
    public void R8_R9_SteeringSwitchesAndSoundOffMutesAllButMusic()
    {
        Race(1, "SoundMute=Mute", "tap switchCon");
        var control = RaceManager.instance.playerCar.GetComponent<PlayerControl>();
        Assert.Equal(PlayerControl.MobileSteerType.TiltToSteer, control.mobileSteerType);
        Assert.True(Game.Find<Image>("SteerImage").enabled && !Game.Find<Image>("TiltImage").enabled && !On("TouchButtons"));
        // Tilt steering is expected to move the brake button to x = 300, and touch steering to
        // move it back to x = 100.
        Assert.Equal(new Vector3(300, 0, 0), Game.Find("BrakeButton").transform.position);
        Type(null, "tap switchCon");
        Assert.Equal(PlayerControl.MobileSteerType.TouchSteer, control.mobileSteerType);
        Assert.True(!Game.Find<Image>("SteerImage").enabled && Game.Find<Image>("TiltImage").enabled && On("TouchButtons"));
        Assert.Equal(new Vector3(100, 0, 0), Game.Find("BrakeButton").transform.position);
        // With SoundMute set to Mute, every audio source except those tagged MusicManager must be
        // muted.
        foreach (var source in Object.FindObjectsOfType<AudioSource>())
            Assert.Equal(source.gameObject.tag != "MusicManager", source.mute);
    }

    [Fact]
    public void R10_LevelNinesMissionAndItsPoints()
    {
        // The mission panel is expected between 0.9 and 1.1 s, its controls by 1.6 s, and the
        // mission text by 3.8 s with time frozen.
        Race(9, "", "wait 0.9");
        Assert.False(On("MissionPanel"));
        Type(null, "wait 0.2");
        Assert.True(On("MissionPanel") && !On("Level9Controls"));
        Type(null, "wait 0.5");
        Assert.True(On("Level9Controls"));
        Type(null, "wait 2.2");
        Assert.Equal("Knock down ten zombies before the finish line.", Text("Mission"));
        Assert.True(On("MissionGame"));
        Assert.Equal(0, Time.timeScale);
        // The static counter is set directly, and one short wait lets the display pick it up:
        // target "10", achieved "7".
        Points.counter = 7;
        Type(null, "wait 0.1");
        Assert.Equal(("10", "7"), (Text("Point"), Text("Achieved")));
        Type(null, "tap btnPause_Resume", "tap btnPause_Resume", "tap btnHome");
        // Going home is expected to clear the static counter.
        Assert.Equal(0, Points.counter);
    }

    [Fact]
    public void R11_R12_EffectsSpawnAndGoAndPedalsTurn()
    {
        Race(1, "", "event effectStart", "event ThroweffectStart", "event callPanther", "event BlackPanther");
        // Each start event spawns its effect at a fixed position, and the matching end events
        // remove all three.
        Assert.Equal(new Vector3(0, 2, 0), Game.Find("EffectPrefab(Clone)").transform.position);
        Assert.Equal(new Vector3(1, 1, 0), Game.Find("ThrowEffectPrefab(Clone)").transform.position);
        Assert.Equal(new Vector3(5, 1, 0), Game.Find("PantherEffectPrefab(Clone)").transform.position);
        Type(null, "event parOff", "event ThroweffectEnd", "event OffPanther", "event imageReset", "event PantherImage");
        Assert.Null(Game.Find("EffectPrefab(Clone)") ?? Game.Find("ThrowEffectPrefab(Clone)") ?? Game.Find("PantherEffectPrefab(Clone)"));
        Assert.Equal(new Vector3(5, 0, 0), Game.Find("PantherPrefab(Clone)").transform.position);
        Assert.Equal((0f, 0f), (Game.Find<Image>("BigImage").fillAmount, Game.Find<Image>("PantherImage").fillAmount));
        Game.Find("PedalArm").transform.eulerAngles = new Vector3(10, 20, 30);
        Type(null, "speed 100");
        // At speed 100 the pedals are expected at -7 degrees on z, within three decimals.
        Assert.Equal(-7, Game.Find("Pedals").transform.eulerAngles.z, 3);
        // The arm's z angle is zeroed while x and y are kept, and the foot is set to (-180, -90,
        // 0).
        Assert.Equal(new Vector3(10, 20, 0), Game.Find("PedalArm").transform.eulerAngles);
        Assert.Equal(new Vector3(-180, -90, 0), Game.Find("PedalFoot").transform.eulerAngles);
    }
}
