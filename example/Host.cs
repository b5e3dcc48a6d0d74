/*
 * Turns each input line into one action on the running engine: Do splits it on spaces and
 * dispatches on the first word. For click and tap, Find resolves an object name plus an optional
 * index. Bad input surfaces as exceptions for the caller to report.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: registers the scene builders, loads "Logo" (running its first frame) and turns typed commands into
/// button clicks, key presses, taps and frames.
/// </summary>
public static class Host
{
    public static void Start()
    {
        Scenes.Register();
        Engine.LoadScene("Logo");
        Engine.Frame();
    }

    /// <summary>Runs one command; click, key and tap are followed by one frame.</summary>
    public static void Do(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "click":
                Button button = Find(words).GetComponent<Button>() ?? throw new ArgumentException(words[1] + " has no Button");
                if (button.interactable) button.onClick.Invoke();
                else output.WriteLine(words[1] + " is not interactable");
                Engine.Frame();
                break;
            case "key":
                Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                Engine.Frame();
                break;
            case "tap":
                float x = 0, y = 0;
                // With exactly two numbers the tap goes to that screen point, e.g. "tap 100 200".
                // Otherwise, as in "tap Enemy 2", the words name an object whose world position
                // the main camera projects to the screen.
                bool point = words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                Engine.Tap(point ? new Vector3(x, y, 0) : Camera.main.WorldToScreenPoint(Find(words).transform.position));
                Engine.Frame();
                break;
            case "wait":
                // Seconds are parsed in the invariant culture, so "wait 1.5" works in any locale;
                // no extra frame follows.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "scene":
                Engine.LoadScene(words[1]);
                break;
            case "show":
                output.WriteLine(SceneManager.GetActiveScene().name);
                foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
                {
                    // Only Text, TMP_Text and Scrollbar values are printed; a scrollbar size of
                    // 0.8 prints as "0.8" and 0.456 as "0.46".
                    if (c is Text text) output.WriteLine(c.name + ": " + text.text);
                    else if (c is TMP_Text tmp) output.WriteLine(c.name + ": " + tmp.text);
                    else if (c is Scrollbar bar) output.WriteLine(c.name + ": " + bar.size.ToString("0.##", CultureInfo.InvariantCulture));
                }
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    /// <summary>The Nth active object of that name (N from 1).</summary>
    public static GameObject Find(string name, int n = 1)
    {
        List<GameObject> found = new List<GameObject>();
        // FindObjectsOfType returns only active objects, so children of a hidden panel cannot be
        // named until it is shown.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.gameObject.name == name) found.Add(t.gameObject);
        // An index of 0 passes this check but then fails at found[-1].
        if (found.Count < n) throw new ArgumentException("no active object " + name + (n > 1 ? " #" + n : ""));
        return found[n - 1];
    }

    static GameObject Find(string[] words) => Find(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
}
