// Starts the program through the example host for each test, with its own data folder, and
// clears what a new process would not hold. The stand-in engine is static: tests run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using GooglePlayGames;
using halloween;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
    static StringWriter sOut;

    public static string DataDir { get; private set; }

    /// <summary>A first launch, or a later one on the same data when dataDir is given.</summary>
    public static void Boot(string dataDir = null, int seed = 7)
    {
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "halloween-tests", Guid.NewGuid().ToString("N"));
        foreach (Type t in new[] { typeof(DataManager), typeof(QuestManager), typeof(HeartManager), typeof(MyGoogle) })
            t.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        DataManager.mbLoaded = false;
        DataManager.listItemSelected = null;
        DataManager.gameMode = enumGameMode.basic;
        DataManager.mbRewardVideo = false;
        Advertisement.standInReady = true;
        Advertisement.standInResult = ShowResult.Finished;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        PlayGamesPlatform.ResetStandIn();
        sOut = new StringWriter();
        Console.SetOut(sOut);
        Host.Boot(DataDir, seed);
    }

    /// <summary>Boots, then plays past the loader and the intro flag so a later scene can load.</summary>
    public static void Start(int seed = 7)
    {
        Boot(null, seed);
        Host.Wait(2f);
    }

    /// <summary>A round in the Game scene, played past its countdown to the first aim.</summary>
    public static Game Round(enumGameMode mode = enumGameMode.basic, int seed = 7, params enumBubbleKind[] items)
    {
        Start(seed);
        DataManager.gameMode = mode;
        foreach (enumBubbleKind kind in items) DataManager.Instance.AddSelectedItem(kind);
        Do("scene Game");
        Host.Wait(4.2f);
        return Game.instance;
    }

    public static void Do(string command) => Host.Execute(command);
    public static void Wait(float seconds) => Host.Wait(seconds);

    /// <summary>What the program printed since the last call.</summary>
    public static string Output()
    {
        string text = sOut.ToString();
        sOut.GetStringBuilder().Clear();
        return text;
    }

    public static GameObject Find(string name) => Host.FindActive(name);
    public static T Find<T>(string name) => Find(name).GetComponent<T>();
    public static string Text(string name) => Find<UnityEngine.UI.Text>(name).text;

    public static List<Bubble> Board()
    {
        List<Bubble> list = new List<Bubble>();
        foreach (GameObject go in Engine.Objects())
        {
            Bubble b = go.GetComponent<Bubble>();
            if (b != null && go.activeInHierarchy && b.mbSnapped && !b.mbRemoved) list.Add(b);
        }
        return list;
    }

    /// <summary>The bubble in the shooter's current slot.</summary>
    public static Bubble Shooter()
    {
        foreach (GameObject go in Engine.Objects())
        {
            Bubble b = go.GetComponent<Bubble>();
            if (b != null && go.activeInHierarchy && Vector3.Distance(go.transform.localPosition, D.POS_CUR_BUBBLE) < 0.01f) return b;
        }
        return null;
    }

    /// <summary>Clears the board and lays one even row at row 1 with these kinds (10 of them).</summary>
    public static void Lay(params enumBubbleKind[] kinds)
    {
        BubbleSpawner spawner = Game.instance.scriptBubble;
        foreach (Bubble b in Board()) spawner.RemoveSelfImmediate(b.gameObject);
        int[] values = new int[kinds.Length];
        for (int i = 0; i < kinds.Length; i++) values[i] = (int)kinds[i];
        spawner.MakeBubbles(kinds.Length, true, values);
        Host.Step(5);
    }
}
