// The host's part: starts the program at the Common scene, runs its frames and carries out a
// player's commands, printing what each one changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using halloween;

/// <summary>
/// All members are static; the only state kept between calls is sLastToast, which Boot clears, so a
/// fresh start prints its first toast again.
/// </summary>
public static class Host
{
    /// <summary>
    /// Text of the toast seen on the previous frame, or null when none was showing; a toast is
    /// printed only when this differs from what is shown now.
    /// </summary>
    static string sLastToast;

    /// <summary>A fresh start: the engine is emptied and the Common scene loads, as at launch.</summary>
    public static void Boot(string dataDir, int seed)
    {
        // The engine is emptied first so nothing from an earlier run survives; the data path and
        // random seed are then set before the scene loads, so its scripts see them from their
        // first frame.
        Engine.Reset();
        Application.persistentDataPath = dataDir;
        UnityEngine.Random.InitState(seed);
        Scenes.Register();
        sLastToast = null;
        SceneManager.LoadScene("Common");
        // One frame is run so Boot returns with the Common scene already past its first frame.
        Step(1);
    }

    public static void Step(int frames)
    {
        // Stops early once the program has quit, so a quit during a wait or a shot ends the loop.
        for (int i = 0; i < frames && !Engine.quit; i++)
        {
            Engine.Step();
            ToastManager toast = ToastManager.instance;
            // The toast counts as shown only while its own object is active; a hidden toast gives
            // null.
            string shown = toast != null && toast.objToast.activeSelf ? toast.txtToast.text : null;
            if (shown != null && shown != sLastToast) Console.WriteLine("toast: " + shown);
            // Storing null while no toast shows means the same message appearing again later is
            // printed again, while a toast that stays up for many frames is printed once.
            sLastToast = shown;
        }
    }

    /// <summary>
    /// Seconds become whole frames of Engine.STEP, rounded to nearest: with Shoot's 250 frames
    /// making 5 s, 0.3 s is 15 frames, and a wait of half a step or less runs no frame.
    /// </summary>
    public static void Wait(float seconds) => Step((int)Math.Round(seconds / Engine.STEP));

    /// <summary>Carries out one command line; false once the program has quit.</summary>
    public static bool Execute(string line)
    {
        // Splits on spaces only and drops empty words; a blank line or one starting with # changes
        // nothing and prints nothing.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return !Engine.quit;
        // The view is taken before the command and again after it, even if it threw; only keys
        // that are new or whose value changed are printed, and keys that vanished are not
        // reported.
        Dictionary<string, string> before = Snapshot();
        try
        {
            Run(words);
        }
        catch (Exception e)
        {
            // A failure such as a missing word, a bad number or an unknown enum name prints one
            // line and the program goes on.
            Console.WriteLine("! " + e.Message);
        }
        foreach (KeyValuePair<string, string> pair in Snapshot())
            if (!before.TryGetValue(pair.Key, out string old) || old != pair.Value) Console.WriteLine("  " + pair.Key + ": " + pair.Value);
        return !Engine.quit;
    }

    /// <summary>
    /// Invariant culture, so the decimal point is always '.' whatever the machine's locale.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Run(string[] w)
    {
        // A missing argument throws when w[1] or w[2] is read; Execute catches and prints it.
        switch (w[0])
        {
            case "scene":
                SceneManager.LoadScene(w[1]);
                Step(2);
                break;
            case "wait":
                Wait(Num(w[1]));
                break;
            case "aim":
                // The button is held but not released, so aim only moves the guide; Shoot does the
                // release.
                Input.SetMouse(new Vector3(Num(w[1]), Num(w[2]), 0f), true);
                Step(1);
                PrintAim();
                break;
            case "shoot":
                Shoot(Num(w[1]), Num(w[2]));
                break;
            case "click":
                // Words after the method name become the call's arguments, e.g. "click X M 3"
                // passes "3"; with none, an empty array.
                Click(w[1], w[2], w.Length > 3 ? w[3..] : new string[0]);
                break;
            case "set":
                Set(w[1], w[2]);
                break;
            case "open":
                Open(w[1]);
                break;
            case "key":
                // The key name is matched ignoring case; the key is down for one frame and up for
                // the next, so scripts see both a press and a release.
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
                Input.SetKey(key, true);
                Step(1);
                Input.SetKey(key, false);
                Step(1);
                break;
            case "mode":
                // Unlike key, the mode name must match the enum's case exactly.
                DataManager.gameMode = (enumGameMode)Enum.Parse(typeof(enumGameMode), w[1]);
                Console.WriteLine("mode: " + DataManager.gameMode);
                break;
            case "level":
                DataManager.miCurrentLevel = int.Parse(w[1]);
                // The stored level is zero-based: "level 4" prints "level: 4 (Level 5)".
                Console.WriteLine(string.Format("level: {0} (Level {1})", DataManager.miCurrentLevel, DataManager.miCurrentLevel + 1));
                break;
            case "select":
                DataManager.Instance.AddSelectedItem((enumBubbleKind)Enum.Parse(typeof(enumBubbleKind), w[1]));
                Console.WriteLine("selected: " + string.Join(", ", DataManager.listItemSelected.ToArray()));
                break;
            case "show":
                Show();
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("! unknown command: " + w[0]);
                break;
        }
    }

    static void PrintAim()
    {
        Game game = Game.instance;
        // No Game instance, or a guide object that is itself inactive, both print "no guide".
        if (game == null || !game.scriptLiner.objGhost.activeSelf)
        {
            Console.WriteLine("aim: no guide");
            return;
        }
        Console.WriteLine("aim: guide to " + game.scriptLiner.objGhost.transform.position);
    }

    /// <summary>Aims, releases, then plays on until the shooter is ready again (5 s at most).</summary>
    static void Shoot(float x, float y)
    {
        Vector3 at = new Vector3(x, y, 0f);
        Input.SetMouse(at, true);
        Step(1);
        PrintAim();
        Input.SetMouse(at, false);
        Step(1);
        Game game = Game.instance;
        // Game is read once after the release; the loop ends on game over, when no Game exists, or
        // after 250 frames.
        for (int i = 0; i < 250 && game != null && !game.mbGameOver && game.State != enumState.TARGETING; i++) Step(1);
    }

    /// <summary>The active object of that name, or of its copy from a prefab.</summary>
    public static GameObject FindActive(string name) => GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");

    /// <summary>
    /// A button: the first script on the active object of that name with that method, or, for a
    /// manager without an object, its Instance. Words after the method are its arguments.
    /// </summary>
    static void Click(string target, string method, string[] args)
    {
        // An object found by name is used before any type of that name; its scripts are tried in
        // order and the first whose type has a matching method is the receiver.
        GameObject go = FindActive(target);
        object receiver = null;
        MethodInfo m = null;
        if (go != null)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                if ((m = Method(mb.GetType(), method, args.Length)) != null)
                {
                    receiver = mb;
                    break;
                }
        }
        else
        {
            // With no such object, the name is looked up as a type in the game's assembly, first
            // as given and then in the halloween namespace; its public static Instance property is
            // the receiver, and a type without one gives the "no ... here" message.
            Type type = typeof(DataManager).Assembly.GetType(target) ?? typeof(DataManager).Assembly.GetType("halloween." + target);
            receiver = type?.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public)?.GetValue(null);
            if (receiver != null) m = Method(type, method, args.Length);
        }
        if (m == null)
        {
            Console.WriteLine("! no " + target + " with " + method + " here");
            return;
        }
        ParameterInfo[] ps = m.GetParameters();
        object[] values = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            Type t = ps[i].ParameterType;
            // Enum arguments are parsed by exact name, others converted with invariant culture, so
            // an int parameter given "3" gets 3; a word that does not convert throws out to
            // Execute.
            values[i] = t.IsEnum ? Enum.Parse(t, args[i]) : Convert.ChangeType(args[i], t, CultureInfo.InvariantCulture);
        }
        object result;
        try
        {
            result = m.Invoke(receiver, values);
        }
        catch (TargetInvocationException e)
        {
            // An exception from the called method is logged unwrapped and no frame runs; Execute
            // still prints the diff.
            Debug.LogException(e.InnerException);
            return;
        }
        if (m.ReturnType != typeof(void)) Console.WriteLine(method + ": " + result);
        Step(1);
    }

    static MethodInfo Method(Type type, string name, int count)
    {
        // Walks from the type up its base types with DeclaredOnly, so a method declared on the
        // derived type is found before a same-named one on a base, and private methods count too;
        // only name and parameter count are compared, so among same-count overloads the first in
        // reflection order wins.
        for (Type t = type; t != null; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == name && m.GetParameters().Length == count) return m;
        return null;
    }

    static void Set(string target, string value)
    {
        GameObject go = FindActive(target);
        Slider slider = go?.GetComponent<Slider>();
        Toggle toggle = go?.GetComponent<Toggle>();
        // A slider is chosen over a toggle on the same object; a toggle is on only for "1" or,
        // ignoring case, "true" or "on", and any other word turns it off.
        if (slider != null) slider.value = Num(value);
        else if (toggle != null) toggle.isOn = value == "1" || value.ToLowerInvariant() == "true" || value.ToLowerInvariant() == "on";
        else Console.WriteLine("! no slider or toggle " + target + " here");
        // A frame runs even when nothing was set.
        Step(1);
    }

    /// <summary>As the scene's button would: the popup prefab, copied onto the Canvas and opened.</summary>
    static void Open(string name)
    {
        // Only popups registered in Scenes.popups can be opened.
        if (!Scenes.popups.TryGetValue(name, out GameObject prefab))
        {
            Console.WriteLine("! no popup " + name + " in this scene");
            return;
        }
        GameObject popup = UnityEngine.Object.Instantiate(prefab);
        popup.SetActive(true);
        // Scale starts at zero and parenting keeps local values, so the copy sits under Canvas at
        // zero scale when Popup.Open runs; a missing Canvas throws, which Execute prints.
        popup.transform.localScale = Vector3.zero;
        popup.transform.SetParent(GameObject.Find("Canvas").transform, false);
        popup.GetComponent<Popup>().Open();
        Wait(0.3f);
    }

    // ------------------------------------------------------------ what a player sees

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    /// <summary>Every active text, and the saved data as the show command prints it.</summary>
    static Dictionary<string, string> Snapshot()
    {
        Dictionary<string, string> view = new Dictionary<string, string>();
        foreach (GameObject go in Engine.Objects())
        {
            Text text = go.GetComponent<Text>();
            // Keys are slash paths from the root such as Canvas/Panel/Title, so two texts on the
            // same path keep only the later one; line breaks become spaces so each entry prints on
            // one line, and only non-empty texts active in the hierarchy count.
            if (text != null && go.activeInHierarchy && !string.IsNullOrEmpty(text.text)) view[Path(go.transform)] = text.text.Replace("\n", " ");
        }
        // Saved data enters only once DataManager reports it loaded, and overwrites any text key
        // of the same name.
        if (DataManager.mbLoaded) foreach (KeyValuePair<string, string> pair in Data()) view[pair.Key] = pair.Value;
        return view;
    }

    static IEnumerable<KeyValuePair<string, string>> Data()
    {
        yield return new KeyValuePair<string, string>("hearts", DataManager.miHeart.ToString());
        yield return new KeyValuePair<string, string>("coins", DataManager.miCoin.ToString());
        // The spin count is the amount of the item_wheel item.
        yield return new KeyValuePair<string, string>("spins", DataManager.Instance.GetItemByKind(enumBubbleKind.item_wheel).amount.ToString());
        StringBuilder items = new StringBuilder();
        foreach (ST_ITEM item in DataManager.items) items.Append(item.kind).Append('=').Append(item.amount).Append(' ');
        yield return new KeyValuePair<string, string>("items", items.ToString().Trim());
        StringBuilder levels = new StringBuilder();
        for (int i = 0; i < D.MAX_LEVEL; i++)
        {
            // Only opened levels are listed, numbered from 1: index 0 opened with best 1200 gives
            // "1:1200".
            if (DataManager.LevelStates[i] != enumLevelState.opened) continue;
            levels.Append(i + 1).Append(':').Append(DataManager.LevelScores[i]).Append(' ');
        }
        yield return new KeyValuePair<string, string>("opened levels (best)", levels.ToString().Trim());
        yield return new KeyValuePair<string, string>("unlock", DataManager.miTooltipCurrentCount + " / " + DataManager.miTooltipTargetCount);
        // Always exactly three quests, indexes 0 to 2, each with its type and goal looked up in D
        // by the quest's own index.
        for (int i = 0; i < 3; i++)
        {
            ST_QUEST q = DataManager.quests[i];
            yield return new KeyValuePair<string, string>("quest" + i, string.Format("#{0} {1} {2}/{3} {4}", q.miIndex, D.QUEST_TYPE[q.miIndex],
                q.miCurrent, D.QUEST_GOAL_COUNT[q.miIndex], q.state));
        }
    }

    static void Show()
    {
        // Prints every entry, unlike Execute, which prints only changes; show runs no frame, so
        // the diff that follows it is empty.
        foreach (KeyValuePair<string, string> pair in Snapshot()) Console.WriteLine(pair.Key + ": " + pair.Value);
    }
}
