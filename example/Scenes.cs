// The host's part: the objects of the scenes "MainMenu" and "GamePlay", built in code as Unity
// would build them from its scene files, with the scripts' inspector fields set.
using System;
using System.Linq;
using RGSK;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The music manager prefab's own script: the music plays on across scenes.</summary>
public class KeepOnLoad : MonoBehaviour
{
    /// <summary>
    /// DontDestroyOnLoad sets the object's keep flag, so LoadNow leaves the object in place when
    /// the next scene is built. Engine calls Awake only once an object is active in the hierarchy,
    /// and MusicManagerPrefab is built inactive, so the flag is set only after something activates
    /// that object.
    /// </summary>
    void Awake() => DontDestroyOnLoad(gameObject);
}

/// <summary>
/// Each builder runs inside Engine.LoadNow while its loading flag is set, so Refresh does nothing
/// as objects are made. No Awake or OnEnable runs until the whole scene exists and LoadNow
/// refreshes every root object. Objects enter Engine's list in the order they are made, and
/// Game.Find and FindObjectOfType return the first match in that order.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Given to StoreManager in MainMenu as its only consumable product.
    /// </summary>
    public const string NoAdsProduct = "com.mirino.extreme.bmx.uphill.racing.downhill.bicycle.vertigo.noads";

    /// <summary>
    /// Adding a RectTransform replaces the Transform that every GameObject starts with and keeps
    /// its parent, so Rect can cast any object made here. SetActive comes last. While a scene is
    /// being built its Refresh returns at once, so an object made inactive gets no Awake until it
    /// is activated later.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.AddComponent<RectTransform>();
        go.transform.parent = parent?.transform;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
        Obj(name, parent, active).AddComponent<T>();

    /// <summary>
    /// Sets the position relative to the anchors. Callers that pass no coordinates use it to reset
    /// an object to (0, 0).
    /// </summary>
    static RectTransform Rect(GameObject go, float x = 0, float y = 0)
    {
        var rect = (RectTransform)go.transform;
        rect.anchoredPosition = new Vector2(x, y);
        return rect;
    }

    /// <summary>
    /// Returns the object rather than the Button, because the controllers' fields that take it hold
    /// GameObjects.
    /// </summary>
    static GameObject Btn(string name, GameObject parent, UnityAction onClick, bool active = true)
    {
        var button = Add<Button>(name, parent, active);
        button.onClick.AddListener(onClick);
        return button.gameObject;
    }

    static Text Txt(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Add<Text>(name, parent, active);
        t.text = text;
        return t;
    }

    /// <summary>
    /// Fill defaults to 1, a full image; SpeedBar passes 0.
    /// </summary>
    static Image Img(string name, GameObject parent, float fill = 1)
    {
        var image = Add<Image>(name, parent);
        image.fillAmount = fill;
        return image;
    }

    public static void MainMenu()
    {
        var canvas = Obj("Canvas");
        Add<EventSystem>("EventSystem");
        // Built inactive and tagged MusicManager, so KeepOnLoad's Awake, and with it the keep
        // flag, waits until the object is activated.
        var music = Obj("MusicManagerPrefab", null, false, "MusicManager");
        music.AddComponent<AudioSource>();
        music.AddComponent<KeepOnLoad>();
        var store = Add<StoreManager>("StoreManager");
        store.ConsumableProductID = new[] { NoAdsProduct };
        // An empty array, not null, for the non-consumable list.
        store.NonConsumableProductID = new string[0];

        var menu = Obj("MainMenu");
        menu.AddComponent<AudioSource>();
        var mm = menu.AddComponent<MainMenuController>();
        mm.Rate_URL_Anrdoid = "market://details?id=" + Application.identifier;
        mm.More_URL_Anrdoid = "market://search?q=pub:DefaultCompany";
        mm.MusicManagerPrefab = music;

        var main = mm.MainMenuPanel = Obj("MainMenuPanel", canvas);
        // These three buttons, in this order, become PlayButton.arr below; the other buttons stay
        // where Obj put them.
        var slide = new[] { Btn("btnPlay", main, mm.btnPlay), Btn("btnSetting", main, mm.btnSetting), Btn("btnRate", main, mm.btnRate) };
        Btn("btnMore", main, mm.btnMore);
        Btn("NoAds", main, mm.NoAds);
        Btn("RestoreAll", main, mm.RestoreAll);
        mm.DailyRewardButton = Btn("DailyRewardButton", main, mm.btnDailyRewards);
        mm.TotalCashText = Txt("TotalCashText", main).gameObject;
        mm.InternetErrorText = Txt("InternetErrorText", main, "No internet connection", false).gameObject;
        mm.SoundButton = Add<Image>("SoundButton", main).gameObject;
        mm.MusicButton = Add<Image>("MusicButton", main).gameObject;
        mm.SoundButton.AddComponent<Button>().onClick.AddListener(mm.btnSound);
        mm.MusicButton.AddComponent<Button>().onClick.AddListener(mm.btnMusic);
        Add<Rotater>("Wheel", main).speed = 90;

        var playButton = main.AddComponent<PlayButton>();
        // Each of the three slide buttons is moved to (-600, 0).
        playButton.arr = slide.Select(b => Rect(b, -600)).ToArray();
        // Six slots are made on the canvas. For i below 3 a slot sits at x 0 with y 100, 0 and
        // -100; for i of 3 or more the y of 600 goes unused and the slot sits at (-600, 0), where
        // the buttons start.
        playButton.Pos = new[] { 100f, 0, -100, 600, 600, 600 }.Select((y, i) => Rect(Obj("Slot" + i, canvas), i < 3 ? 0 : -600, i < 3 ? y : 0)).ToArray();
        var logo = main.AddComponent<logoanimation>();
        // The logo starts at x -800, the same value as OUT, with IN at 0 and time 1 set alongside.
        logo.rect = Rect(Obj("Logo", main), -800);
        (logo.IN, logo.OUT, logo.time) = (0, -800, 1);
        var settings = main.AddComponent<Setting_Animation>();
        settings.aud = menu.GetComponent<AudioSource>();
        // A lambda is needed because Rect's optional coordinates rule out a method group; each of
        // the three objects is reset to (0, 0). ShareButton is a plain object with no Button.
        settings.arr = new[] { mm.SoundButton, mm.MusicButton, Obj("ShareButton", main) }.Select(b => Rect(b)).ToArray();
        settings.values = new float[] { 100, 200, 300, 0 };
        settings.SettingButton = Btn("SettingButton", main, settings.Rotate);

        mm.SettingPanel = Obj("SettingPanel", canvas, false);
        mm.ButtonsControlbtn = Btn("ButtonsControlbtn", mm.SettingPanel, mm.btnButtons);
        mm.TiltControlbtn = Btn("TiltControlbtn", mm.SettingPanel, mm.btnTilt);
        mm.ButtonsControlbtn.AddComponent<Outline>().enabled = false;
        mm.TiltControlbtn.AddComponent<Outline>().enabled = false;

        mm.LevelSelectionPanel = Obj("LevelSelectionPanel", canvas, false);
        // The ten level buttons, named 1 to 10, share one listener and differ only by name.
        // Game.Do makes the tapped button the EventSystem's selected object before invoking its
        // onClick.
        for (int i = 1; i <= 10; i++) Btn(i.ToString(), mm.LevelSelectionPanel, mm.btnSelectLevel);

        mm.ExitPanel = Obj("ExitPanel", canvas, false);
        Btn("btnExit", mm.ExitPanel, mm.btnExit);
        Btn("close", mm.ExitPanel, mm.close);
        mm.DailyRewards = Obj("DailyRewards", canvas, false);
        mm.LoadingPanel = Obj("LoadingPanel", canvas, false);
        // btnBack hangs directly off the canvas, so it stays active whichever panel is shown or
        // hidden.
        Btn("btnBack", canvas, mm.btnBack);

        var bikes = mm.BikeSelectionPanel = Obj("BikeSelectionPanel", canvas, false);
        // BikesCollection is an inactive root, so AllBikes, though built active, and the bikes
        // below it are inactive in the hierarchy until the collection is shown.
        mm.BikesCollection = Obj("BikesCollection", null, false);
        var bs = bikes.AddComponent<BikeSelectionMenu>();
        bs.AllBikes = Obj("AllBikes", mm.BikesCollection);
        // Four bike models, Bike0 to Bike3, each built hidden; only the last three get a price, a
        // price text and a lock.
        bs.Bike = Enumerable.Range(0, 4).Select(i => Obj("Bike" + i, bs.AllBikes, false)).ToArray();
        (bs.Bike2Price, bs.Bike3Price, bs.Bike4Price) = (300, 600, 900);
        // Index i gives Price1 to Price3 with the texts 300, 600 and 900, matching the prices
        // above. These texts and the locks start hidden.
        bs.prices = new[] { 300, 600, 900 }.Select((p, i) => Txt("Price" + (i + 1), bikes, p.ToString(), false).gameObject).ToArray();
        bs.unlock = Enumerable.Range(1, 3).Select(i => Obj("Lock" + i, bikes, false)).ToArray();
        bs.TotalCashText = Txt("BikeCashText", bikes).gameObject;
        bs.PlayButton = Btn("PlayButton", bikes, bs.btnPlay);
        // BuyButton starts hidden while PlayButton shows.
        bs.BuyButton = Btn("BuyButton", bikes, bs.btnConfirmBuy, false);
        bs.next = Btn("next", bikes, bs.btnNext);
        bs.prev = Btn("prev", bikes, bs.btnPre);
        Btn("btnMoreCashPanelShow", bikes, bs.btnMoreCashPanelShow);
        bs.ConfirmationBuyPanel = Obj("ConfirmationBuyPanel", bikes, false);
        Btn("btnBuyYes", bs.ConfirmationBuyPanel, bs.btnBuyYes);
        Btn("btnBuyNo", bs.ConfirmationBuyPanel, bs.btnBuyNo);
        bs.NoCashPanel = Obj("NoCashPanel", bikes, false);
        Btn("btnNoCashPanelHide", bs.NoCashPanel, bs.btnNoCashPanelHide);
        bs.MoreCashPanel = Obj("MoreCashPanel", bikes, false);
        Btn("btnWatchVideoAd", bs.MoreCashPanel, bs.btnWatchVideoAd);
        Btn("btnMoreCashPanelHide", bs.MoreCashPanel, bs.btnMoreCashPanelHide);
        bs.NoAdsPanel = Obj("NoAdsPanel", bikes, false);
        Btn("btnNoAdsPanelHide", bs.NoAdsPanel, bs.btnNoAdsPanelHide);
        // The bike panel shares the main menu's LoadingPanel object rather than having its own.
        bs.LoadingPanel = mm.LoadingPanel;
        // The bar starts empty, at fill 0, and StatBar is added to the same object. Snapshot
        // prints the fill to two decimals, so its changes show in the host's output.
        var bar = Img("SpeedBar", bikes, 0);
        bar.gameObject.AddComponent<StatBar>().value = 0.7f;
        bar.GetComponent<StatBar>().speed = 0.5f;
    }

    /// <summary>
    /// btnHome is made twice, under GameOverPanel and under PausePanel. Game.Find returns the
    /// GameOverPanel one because it is made first, while a tap takes the first one that is active
    /// and has a Button.
    /// </summary>
    public static void GamePlay()
    {
        var canvas = Obj("Canvas");
        Add<EventSystem>("EventSystem");
        Add<RaceManager>("RaceManager");
        var cinematic = Add<CinematicCamera>("CinematicCamera");

        var gm = Add<GameManager>("GameManager");
        gm.gameObject.AddComponent<AudioSource>();
        gm._ShowNotificationOnStart = true;
        Btn("btnPause_Resume", canvas, gm.btnPause_Resume);
        Btn("controls", canvas, gm.controls);

        var complete = gm.LevelCompletePanel = Obj("LevelCompletePanel", canvas, false);
        gm.text = Txt("BonusText", complete);
        var rc = complete.AddComponent<RaceComplete>();
        rc.game = gm.NextLevel = Btn("NextLevel", complete, gm.btnNext);
        // NextLevel is both RaceComplete.game and GameManager.NextLevel. Of the paired buttons,
        // home1 and restart start shown, and home and restart1 start hidden.
        rc.home = Btn("home", complete, gm.btnHome, false);
        rc.home1 = Btn("home1", complete, gm.btnHome);
        rc.restart = Btn("restart", complete, gm.btnRestart);
        rc.restart1 = Btn("restart1", complete, gm.btnRestart, false);
        var lc = complete.AddComponent<Level_Complete>();
        // Each piece starts at scale (0, 0, 0) and position (0, 0). The local function also makes
        // the four Level_Complete pieces that follow: Complete, LBonus, TBonus and Total. Home is
        // home1 at (0, 0), and restart is moved to (0, -600).
        RectTransform Piece(string name) { var r = Rect(Obj(name, complete)); r.localScale = new Vector3(); return r; }
        (lc.Complete, lc.LBonus, lc.TBonus, lc.total) = (Piece("Complete"), Piece("LBonus"), Piece("TBonus"), Piece("Total"));
        (lc.Home, lc.restart) = (Rect(rc.home1), Rect(rc.restart, 0, -600));
        // One target scale of (1, 1, 1). Y2 of -600 equals the y at which the restart button
        // starts.
        lc.vector = new[] { new Vector3(1, 1, 1) };
        (lc.Speed, lc.YHome, lc.Y2) = (0.3f, -200, -600);

        gm.GameOverPanel = Obj("GameOverPanel", canvas, false);
        // HintText is shared: GameManager holds it as change, and RaceFail holds it as its text.
        gm.change = Txt("HintText", gm.GameOverPanel);
        gm.GameOverPanel.AddComponent<RaceFail>().text = gm.change;
        gm.GoToStore = Btn("GoToStore", gm.GameOverPanel, gm.btnGotoStore, false);
        gm.Restart = Btn("Restart", gm.GameOverPanel, gm.btnRestart);
        Btn("btnHome", gm.GameOverPanel, gm.btnHome);

        gm.LikeUsPanel = Obj("LikeUsPanel", canvas, false);
        var rate = gm.LikeUsPanel.AddComponent<RateUsPanelController>();
        // RateUsPanelMain is the LikeUsPanel object itself. Inside that hidden panel, the child
        // LikeUSPanel, spelled with a capital S, starts active and RateUsPanelChild starts hidden.
        rate.RateUsPanelMain = gm.LikeUsPanel;
        rate.LikeUSPanel = Obj("LikeUSPanel", gm.LikeUsPanel);
        Btn("btnYesLike", rate.LikeUSPanel, rate.btnYesLike);
        Btn("btnNoLike", rate.LikeUSPanel, rate.btnNoLike);
        rate.RateUsPanelChild = Obj("RateUsPanelChild", gm.LikeUsPanel, false);
        Btn("btnYesRate", rate.RateUsPanelChild, rate.btnYesRate);
        Btn("btnNoRate", rate.RateUsPanelChild, rate.btnNoRate);

        gm.UpdateCarPopUp = Obj("UpdateCarPopUp", canvas, false);
        Btn("btnCloseUpdateCarPanel", gm.UpdateCarPopUp, gm.btnCloseUpdateCarPanel);
        gm.NotificationPanel = Obj("NotificationPanel", canvas, false);
        gm.NotificationText = Txt("NotificationText", gm.NotificationPanel);
        Btn("btnContinue", gm.NotificationPanel, gm.btnContinue);
        gm.PausePanel = Obj("PausePanel", canvas, false);
        Btn("btnRestart", gm.PausePanel, gm.btnRestart);
        Btn("btnHome", gm.PausePanel, gm.btnHome);
        gm.LoadingPanel = Obj("LoadingPanel", canvas, false);

        var lm = Add<LevelManager>("LevelManager");
        // Ten inactive root objects. Levels[0] is Level1, so level n sits at index n - 1.
        lm.Levels = Enumerable.Range(1, 10).Select(n => Obj("Level" + n, null, false)).ToArray();
        foreach (var (level, n) in lm.Levels.Select((l, i) => (l, i + 1)).Where(l => l.Item2 != 9))
        {
            // Type.GetType looks up LevelN in the assembly named Game; a name it cannot find gives
            // null, and AddComponent then throws. GetField without binding flags finds only public
            // fields, so each of these scripts needs public ins and cam fields, or SetValue is
            // called on null.
            var script = level.AddComponent(Type.GetType("Level" + n + ", Game"));
            script.GetType().GetField("ins").SetValue(script, cinematic);
            script.GetType().GetField("cam").SetValue(script, Obj("CameraPositions" + n, level).transform);
        }
        // Level 9, skipped above, is built by hand. It gets no ins or cam; instead it gets a
        // hidden controls object, a hidden mission panel with Point and Achieved texts, a total of
        // 10 and the mission statement.
        var l9 = lm.Levels[8].AddComponent<Level9>();
        l9.controls = Obj("Level9Controls", lm.Levels[8], false);
        l9.panel = Obj("MissionPanel", lm.Levels[8], false);
        (l9.Point, l9.Achieved, l9.total) = (Txt("Point", l9.panel), Txt("Achieved", l9.panel), 10);
        l9.statement = "Knock down ten zombies before the finish line.";
        // Mission sits on the Mission text's own object, and its game is another hidden child of
        // Level9.
        var mission = Txt("Mission", l9.panel).gameObject.AddComponent<Mission>();
        mission.game = Obj("MissionGame", lm.Levels[8], false);

        lm.bikes = Enumerable.Range(1, 4).Select(n => Bike("Bike" + n)).ToArray();

        // The rider's marker objects come from Place, which sets world positions: EffectPos at (0,
        // 2), PantherPosition at (5, 0) and PantherEffectPos at (5, 1). The four prefab objects
        // are hidden roots.
        var rider = Add<Effect>("Rider");
        (rider.hand, rider.head) = (Obj("Hand", rider.gameObject), Obj("Head", rider.gameObject));
        (rider.effectPos, rider.pantherPosition, rider.pantherEffectpos) = (Place("EffectPos", 0, 2), Place("PantherPosition", 5, 0), Place("PantherEffectPos", 5, 1));
        rider.hand.transform.position = new Vector3(1, 1, 0);
        (rider.effect, rider.throweffect) = (Obj("EffectPrefab", null, false), Obj("ThrowEffectPrefab", null, false));
        (rider.pantherEffect, rider.panther) = (Obj("PantherEffectPrefab", null, false), Obj("PantherPrefab", null, false));
        // These fields are static, so they outlive the scene. Each GamePlay build points them at
        // new images, and once the scene is unloaded the old images compare equal to null.
        Effect.BigImg = Img("BigImage", canvas);
        Effect.pantherImg = Img("PantherImage", canvas);

        // Active and tagged Finish so that Game.Finish can find it with FindGameObjectWithTag,
        // which skips inactive objects. Game.Finish also passes this Collider to the bike.
        var finish = Obj("FinishLine", null, true, "Finish");
        finish.AddComponent<Collider>();
        // MainCamera and ActionCamera are plain root objects; only ActionCamera gets a Camera, and
        // that Camera starts switched off.
        var line = finish.AddComponent<check>();
        (line.cam, line.actionCam, line.finish) = (Obj("MainCamera"), Obj("ActionCamera"), Obj("FinishBanner", finish));
        line.actionCam.AddComponent<Camera>().enabled = false;

        var sc = Add<switchControls>("SwitchControls", canvas);
        // The brake button's two places are world positions from Place: x 100 for touch and x 300
        // for tilt.
        Btn("switchCon", canvas, sc.switchCon);
        (sc.buttonBreak, sc.ButtonPos, sc.buttonPos1) = (Obj("BrakeButton", canvas), Place("BrakePosTouch", 100, 0), Place("BrakePosTilt", 300, 0));
        (sc.touch, sc.steer) = (Obj("TouchButtons", canvas), Obj("SteerButtons", canvas));
        (sc.tilted, sc.steered) = (Img("TiltImage", canvas), Img("SteerImage", canvas));
        // TiltImage stays enabled and SteerImage starts disabled, which Snapshot shows as on and
        // off.
        sc.steered.enabled = false;
    }

    /// <summary>
    /// An active root object, placed by world position rather than by anchored position.
    /// </summary>
    static GameObject Place(string name, float x, float y)
    {
        var go = Obj(name);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Each bike is an inactive root tagged Player; OpponentControl is added but switched off.
    /// </summary>
    static GameObject Bike(string name)
    {
        var bike = Obj(name, null, false, "Player");
        bike.AddComponent<PlayerControl>();
        bike.AddComponent<OpponentControl>().enabled = false;
        var motor = bike.AddComponent<Motorbike_Controller>();
        var win = bike.AddComponent<WinningAnimation>();
        (win.Current, win.winning) = (Obj("RiderModel", bike), Obj("WinningModel", bike, false));
        // Pedals gets the same bike's Motorbike_Controller, the component whose currentSpeed the
        // host's speed command writes.
        Add<Pedal>("Pedals", bike).motor = motor;
        Add<pedalcheck>("PedalArm", bike);
        Add<pedalRotatation>("PedalFoot", bike);
        // Game.Finish finds this collider as the object tagged Player1 whose parent is the
        // player's bike, so each bike carries its own.
        Obj("BikeCollider", bike, true, "Player1").AddComponent<Collider>();
        return bike;
    }
}
