// The host's part, as Unity's player would do it: registers the two scenes, loads "MainMenu", runs
// frames and turns typed lines into taps, keys and race events, printing what changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RGSK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Game
{
    public const float FrameLength = 0.02f;

    public static void Main()
    {
        Start();
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null) Do(line);
    }

    public static void Start()
    {
        Engine.Reset();
        Engine.RegisterScene("MainMenu", 0, Scenes.MainMenu);
        Engine.RegisterScene("GamePlay", 1, Scenes.GamePlay);
        Application.LoadLevel("MainMenu");
        Frames(1, Snapshot());
    }

    /// <summary>The object of that name in the loaded scene, hidden or not.</summary>
    public static GameObject Find(string name) => Engine.Loaded.FirstOrDefault(g => g.name == name);

    public static T Find<T>(string name) => Find(name).GetComponent<T>();

    /// <summary>Carries out one typed line, runs its frames and prints what changed.</summary>
    public static void Do(string line)
    {
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string arg = words.Length > 1 ? words[1] : "";
        int frames = 1;
        var before = Snapshot();
        if (new[] { "event", "finish", "speed" }.Contains(words[0]) && RaceManager.instance == null)
        {
            Console.WriteLine("no race is running");
            return;
        }
        switch (words[0])
        {
            case "tap":
                var target = Engine.Loaded.FirstOrDefault(g => g.name == arg && g.activeInHierarchy && g.GetComponent<Button>() != null);
                if (target == null) { Console.WriteLine(arg + " is not on screen"); return; }
                EventSystem.current.SetSelectedGameObject(target);
                target.GetComponent<Button>().onClick.Invoke();
                break;
            case "event":
                Effect.instance.gameObject.SendMessage(arg);
                break;
            case "key":
                Engine.PressKey(Enum.Parse<KeyCode>(arg));
                break;
            case "wait":
                frames = Math.Max(1, (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / FrameLength));
                break;
            case "finish":
                Finish(int.Parse(arg));
                break;
            case "speed":
                RaceManager.instance.playerCar.GetComponent<Motorbike_Controller>().currentSpeed = float.Parse(arg, CultureInfo.InvariantCulture);
                break;
            case "offline":
            case "online":
                Application.internetReachability = words[0] == "offline" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            default:
                Console.WriteLine("commands: tap NAME, event NAME, key NAME, wait SECONDS, finish PLACE, speed VALUE, offline, online");
                return;
        }
        Frames(frames, before);
    }

    /// <summary>
    /// The racing kit's end of the race: the bike crosses the finish line, and the kit shows the
    /// complete panel for places 1 to 3 and the game over panel otherwise.
    /// </summary>
    static void Finish(int place)
    {
        RaceManager.instance.pos = place;
        var bike = RaceManager.instance.playerCar;
        var line = GameObject.FindGameObjectWithTag("Finish");
        var collider = Engine.Loaded.First(g => g.tag == "Player1" && g.transform.parent == bike.transform);
        line.SendMessage("OnTriggerEnter", collider.GetComponent<Collider>());
        bike.SendMessage("OnTriggerEnter", line.GetComponent<Collider>());
        (place <= 3 ? GameManager.Instance.LevelCompletePanel : GameManager.Instance.GameOverPanel).SetActive(true);
    }

    static void Frames(int count, Dictionary<(object, string), string> before)
    {
        int loads = Engine.Loads;
        bool loaded = false;
        // A frame that loads a scene is followed by one more, so that the new scene starts.
        for (int i = 0; (i < count || loaded) && !Application.quitting; i++)
        {
            Engine.Frame(FrameLength);
            loaded = Engine.Loads != loads;
            if (!loaded) continue;
            loads = Engine.Loads;
            Console.WriteLine("scene " + Engine.LoadedScene);
            before = Snapshot();
        }
        var after = Snapshot();
        foreach (var (key, value) in after)
            if (before.TryGetValue(key, out var old) ? old != value : key.Item1 is GameObject) Console.WriteLine("  " + key.Item2 + value);
        foreach (var key in before.Keys)
            if (key.Item1 is GameObject && !after.ContainsKey(key)) Console.WriteLine("  " + key.Item2 + " removed");
    }

    /// <summary>What the screen shows: each object's visibility, texts, images and switches.</summary>
    static Dictionary<(object, string), string> Snapshot()
    {
        var state = new Dictionary<(object, string), string>();
        foreach (var g in Engine.Loaded)
        {
            state[(g, g.name)] = g.activeSelf ? " shown" : " hidden";
            foreach (var b in g.GetComponents<Behaviour>())
            {
                if (b is Text t) state[(t, g.name)] = ": \"" + t.text + "\"";
                if (b is Image i) {
                    state[(i, g.name + " colour")] = " " + i.color;
                    state[(i, g.name + " fill")] = " " + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
                }
                state[(b, g.name + "." + b.GetType().Name)] = b.enabled ? " on" : " off";
            }
        }
        return state;
    }
}
