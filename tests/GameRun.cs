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

    public GameRun(string data = null, string configUrl = "http://localhost:9/config.xml")
    {
        Data = data ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Engine.PrintLog = false;
        Start(configUrl);
    }

    /// <summary>
    /// Starts the program again on the same data folder, as a user restarting it.
    /// </summary>
    public void Start(string configUrl = "http://localhost:9/config.xml")
    {
        Application.logMessageReceived -= OnLog;
        Scene.Build(Data);
        Resources.Register("apiLink", new TextAsset(configUrl));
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
