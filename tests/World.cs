using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts keep static singletons, so the whole run is one world: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's host once (at its Logo scene, with the data folder in a fresh temporary
/// folder) and gives each test a clean save and the scene it starts from.
/// </summary>
public static class World
{
    public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "shooter-tests-" + Guid.NewGuid().ToString("N"));
    static bool started;

    /// <summary>Clears PlayerPrefs and the data files, then loads the scene (if any) and runs a frame.</summary>
    public static void Fresh(string scene = null)
    {
        if (!started)
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
            Host.Start();
            Engine.Frame();
            started = true;
        }
        PlayerPrefs.DeleteAll();
        foreach (string file in Directory.GetFiles(DataPath, "*.json")) File.Delete(file);
        UnityEngine.Object.FindObjectOfType<ReportController>().Initialize();
        Time.timeScale = 1;
        Engine.Errors.Clear();
        if (scene != null) Engine.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>Runs a command of the example; returns what it printed.</summary>
    public static string Do(string command)
    {
        StringWriter output = new StringWriter();
        Host.Do(command, output);
        return output.ToString();
    }

    public static T Get<T>(string name) where T : Component => Host.Find(name).GetComponent<T>();

    public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    public static string Data(string file) => File.ReadAllText(Path.Combine(DataPath, file));
}
