using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game for a test: the example's scene in a data folder of its own, driven with
/// the example's commands. The config server address points at a closed port on this machine
/// unless a test serves one.
/// </summary>
public sealed class GameRun : IDisposable
{
    public readonly string Data;
    public readonly List<string> Errors = new List<string>();
    public readonly List<string> Log = new List<string>();

    public GameRun(string data = null, string configUrl = "http://localhost:9/config.xml", Action setup = null)
    {
        Data = data ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Engine.PrintLog = false;
        Start(configUrl, setup);
    }

    /// <summary>
    /// Starts the program again on the same data folder, as a user restarting it.
    /// </summary>
    public void Start(string configUrl = "http://localhost:9/config.xml", Action setup = null)
    {
        Application.logMessageReceived -= OnLog;
        // A new process starts with the game's static state empty; this event is the part of it that would
        // otherwise keep the listeners of earlier runs.
        GameBackupController.OnLoadDataComplete = null;
        Scene.Build(Data);
        Resources.Register("apiLink", new TextAsset(configUrl));
        setup?.Invoke();
        Application.logMessageReceived += OnLog;
        Do("wait 0.1");
    }

    void OnLog(string text, string stack, LogType type)
    {
        Log.Add(text);
        if (type == LogType.Error || type == LogType.Exception) Errors.Add(text);
    }

    public string Do(params string[] commands)
    {
        string last = "";
        foreach (string c in commands) last = Commands.Execute(c);
        return last;
    }

    public GameObject Find(string path) => Engine.Find(path);

    public bool Active(string path)
    {
        GameObject go = Engine.Find(path);
        return go != null && go.activeInHierarchy;
    }

    /// <summary>
    /// From the Home tab to the map screen, through the intro on a first start.
    /// </summary>
    public void ToMapScreen()
    {
        Do("wait 2", "tap", "wait 0.5");
        while (Active("MapLv/Intro")) Do("click MapLv/Intro/BtnSkip", "wait 4.5");
        Do("wait 1");
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Engine.Reset();
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}

public static class GameRunPlay
{
    public static PlayerController_Mobile Player => PlayerController_Mobile.Ins;

    /// <summary>
    /// Plays a level of the first map from the map screen.
    /// </summary>
    public static void PlayLevel(this GameRun game, int level)
    {
        game.Do("click MapLv/LevelMap/Levels2/Level" + level, "wait 0.5");
    }

    /// <summary>
    /// Holds the on-screen Right until the player passes x, then lets go; false if it never does.
    /// </summary>
    public static bool RunTo(this GameRun game, float x, float seconds = 10f)
    {
        game.Do("axis Horizontal 1");
        for (int i = 0; i < seconds * 60 && Player.transform.position.x < x; i++) Engine.Step();
        game.Do("axis Horizontal 0");
        return Player.transform.position.x >= x;
    }
}

public static class GameRunResults
{
    /// <summary>
    /// Puts the player before level 1-1's finish and walks it in; the complete panel follows.
    /// </summary>
    public static void FinishLevel(this GameRun game)
    {
        Vector3 finish = game.Find("Map/Objects/Target").transform.position;
        GameRunPlay.Player.transform.position = finish - new Vector3(2, 0);
        game.RunTo(finish.x - 0.5f);
        game.Do("wait 3");
    }

    /// <summary>
    /// Drops the player into level 1-1's pit; the game-over panel follows.
    /// </summary>
    public static void FallIntoThePit(this GameRun game)
    {
        GameRunPlay.Player.transform.position = new Vector3(26.5f, -5f);
        game.Do("wait 3");
    }
}

public static class GameRunLevels
{
    /// <summary>
    /// Plays any level (map and level from 0) from the map screen, opening it in the save first.
    /// </summary>
    public static void PlayLevel(this GameRun game, int map, int level)
    {
        MapLevelManager.Instance.MapLevelInfor.Maps[map].Levels[level].IsOpen = true;
        MapLevelManager.Instance.CurMap = map;
        game.Do("wait 1");
        game.PlayLevel(level + 1);
    }

    public static float Column(int col) => col * 0.64f + 0.32f;
}
