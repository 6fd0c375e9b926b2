// Test helper: starts a host scene on a fresh engine and a fresh data folder, steps frames and
// runs the host's typed commands.
using System;
using System.IO;
using Host;
using UnityEngine;

public static class Play
{
    public static string DataFolder;

    /// <summary>A fresh engine, data folder (with optional files) and headset reading files, then the scene.</summary>
    public static void Start(string scene, bool demo = false, bool twoPlayers = false, string headset1 = null, string headset2 = null)
    {
        Engine.Reset();
        DataFolder = Path.Combine(Path.GetTempPath(), "braingame-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataFolder);
        Environment.SetEnvironmentVariable("BRAINGAME_DATA", DataFolder);
        Environment.SetEnvironmentVariable("THINKGEAR_HEADSET1", headset1 == null ? null : Write("headset1.txt", headset1));
        Environment.SetEnvironmentVariable("THINKGEAR_HEADSET2", headset2 == null ? null : Write("headset2.txt", headset2));
        Scenes.Demo = demo;
        Scenes.TwoPlayers = twoPlayers;
        Scenes.Start(scene);
    }

    /// <summary>Writes a file under the data folder and answers its path.</summary>
    public static string Write(string relativePath, string text)
    {
        string path = Path.Combine(DataFolder, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
        return path;
    }

    /// <summary>Runs frames of 1/30 s for that many seconds.</summary>
    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds; t += 1f / 30f) Engine.Step(1f / 30f);
    }

    /// <summary>Runs a host command and answers what it printed.</summary>
    public static string Do(string command)
    {
        var output = new StringWriter();
        Wait(Commands.Run(command, output));
        return output.ToString();
    }

    public static GameObject Find(string path) { return Commands.Find(path); }
    public static bool Active(string path) { return Find(path).activeInHierarchy; }
    public static T Get<T>(string path) where T : Component { return Commands.Find(path).GetComponent<T>(); }
}
