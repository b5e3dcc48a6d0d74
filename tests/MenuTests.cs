/*
 * xUnit tests that drive the example's scenes through World and check the results. Each test
 * starts from World.Fresh, which clears PlayerPrefs and the JSON data files and optionally loads a
 * starting scene. The test then sends text commands such as wait, click, key, show and scene
 * through World.Do. It asserts on the active scene, component state, PlayerPrefs values, data
 * files and Engine.Errors. The tests share one running host, so they rely on the serial execution
 * that World.cs sets up.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LaunchFadesTheSplashInAndOutThenLoadsTheMainMenu()
    {
        World.Fresh("Logo");
        CanvasRenderer splash = World.Get<Image>("SplashImage").canvasRenderer;
        // Timeline: at 2 s the splash is fully visible. At 4.5 s it has faded out but Logo is
        // still active. By 5.1 s the main menu has loaded.
        World.Do("wait 2");
        Assert.Equal(1f, splash.GetAlpha(), 2);
        World.Do("wait 2.5");
        Assert.Equal(0f, splash.GetAlpha(), 2);
        Assert.Equal("Logo", World.Scene);
        World.Do("wait 0.6");
        Assert.Equal("Main_Menu2", World.Scene);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EachMainMenuButtonPlaysTheExitAnimationsAndLoadsItsSceneASecondLater()
    {
        foreach (var (button, scene) in new[] { ("ButtonPlay", "Game"), ("ButtonCustomizer", "Customizer"), ("ButtonScore", "Highscore"), ("ButtonSettings", "OptionsMenu") })
        {
            World.Fresh("Main_Menu2");
            World.Do("click " + button);
            Assert.True(World.Get<Animator>("Logo").GetBool("exit"));
            Assert.Contains("button_click", World.Get<Animator>("Buttons").triggers);
            // The target scene loads between 0.9 s and 1.1 s after the click, so both waits pin
            // the one-second delay from both sides.
            World.Do("wait 0.9");
            Assert.Equal("Main_Menu2", World.Scene);
            World.Do("wait 0.2");
            Assert.Equal(scene, World.Scene);
        }
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// World.Fresh is not called here, so LaterCount and Rated carry over between calls, and the
    /// schedule test depends on that. Only the play count changes before the main menu is reloaded.
    /// </summary>
    static bool RatePromptShown(int playCount)
    {
        PlayerPrefs.SetInt("TotalPlayCount", playCount);
        Engine.LoadScene("Main_Menu2");
        Engine.Frame();
        return World.Do("show").Contains("RateText");
    }

    [Fact]
    public void RateUsPromptFollowsItsScheduleLaterMovesItOnAndRateEndsIt()
    {
        World.Fresh();
        // Each Later click pushes the next prompt further out: 5 shows it, then 15, then 40. The
        // final call proves that Rated still suppresses the prompt after LaterCount is reset to 0.
        Assert.False(RatePromptShown(4));
        Assert.True(RatePromptShown(5));
        World.Do("click LaterBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("LaterCount"));
        Assert.False(RatePromptShown(9));
        Assert.True(RatePromptShown(15));
        World.Do("click LaterBtn");
        Assert.False(RatePromptShown(20));
        Assert.True(RatePromptShown(40));
        World.Do("click RateBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
        Assert.False(RatePromptShown(40));
        PlayerPrefs.SetInt("LaterCount", 0);
        Assert.False(RatePromptShown(5));
    }

    [Fact]
    public void HighscoresShowInOrderAndResetAsksFirst()
    {
        World.Fresh();
        // Seeds descending scores, so slot 9 holds 1000 - 9*10 = 910.
        for (int i = 0; i < 10; i++) PlayerPrefs.SetInt("Highscore" + i, 1000 - i * 10);
        Engine.LoadScene("Highscore");
        Engine.Frame();
        string shown = World.Do("show");
        // Carriage returns are stripped so the adjacency check works with either line ending.
        Assert.Contains("Highscore0: 1000\nHighscore1: 990\n", shown.Replace("\r", ""));
        Assert.Contains("Highscore9: 910", shown);

        World.Do("click ResetBtn");
        Assert.True(Host.Find("ResetMessage").activeSelf);
        World.Do("click NoBtn");
        World.Do("wait 0.6");
        // GameObject.Find returns null for absent or inactive objects, and Unity's Object-to-bool
        // conversion turns that into false.
        Assert.False(GameObject.Find("ResetMessage"));
        Assert.Equal(1000, PlayerPrefs.GetInt("Highscore0"));

        World.Do("click ResetBtn");
        World.Do("click YesBtn");
        // Checks all ten labels at once after Yes; No above must have left the saved scores
        // untouched.
        Assert.Equal(Enumerable.Repeat("0", 10), Enumerable.Range(0, 10).Select(i => World.Get<Text>("Highscore" + i).text));
        Assert.Equal(0, PlayerPrefs.GetInt("Highscore0"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BackAndEscapeLeaveTheHighscoresAfterTheOutro()
    {
        // Both exit routes must take between 1.8 s and 2.2 s to reach the main menu.
        foreach (string leave in new[] { "click BackBtn", "key Escape" })
        {
            World.Fresh("Highscore");
            World.Do(leave);
            World.Do("wait 1.8");
            Assert.Equal("Highscore", World.Scene);
            World.Do("wait 0.4");
            Assert.Equal("Main_Menu2", World.Scene);
        }
    }

    [Fact]
    public void OptionsPageOpensFromItsButtonAndBackReturnsToTheMainMenu()
    {
        World.Fresh("OptionsMenu");
        Assert.DoesNotContain("OPTIONS", World.Do("show"));
        World.Do("click MenuBtn");
        string shown = World.Do("show");
        Assert.Contains("OptionsTitle: OPTIONS", shown);
        Assert.Contains("OptionsButtonText5: Option 5", shown);
        Assert.True(GameObject.Find("OptionsImage"));
        World.Do("click BackBtn");
        World.Do("wait 0.2");
        Assert.Equal("Main_Menu2", World.Scene);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MenuMusicFollowsBackgroundAudioAndClicksFollowSoundFx()
    {
        World.Fresh("Main_Menu2");
        AudioSource music = World.Get<AudioSource>("MenuAudio");
        AudioSource click = World.Get<AudioSource>("ButtonClickAudio");
        World.Do("wait 0.1");
        Assert.True(music.isPlaying);
        PlayerPrefs.SetInt("BackgroundAudio", 0);
        World.Do("wait 0.1");
        Assert.False(music.isPlaying);

        // The play counter is compared against a baseline because isPlaying cannot show a short
        // click reliably. With SoundFX at 0, the second click adds nothing.
        int clicks = click.plays;
        World.Do("click ButtonScore");
        Assert.Equal(clicks + 1, click.plays);
        PlayerPrefs.SetInt("SoundFX", 0);
        World.Do("click ButtonSettings");
        Assert.Equal(clicks + 1, click.plays);

        PlayerPrefs.SetInt("BackgroundAudio", 1);
        // The menu music source is kept from Main_Menu2 and must stay silent in Game even with
        // BackgroundAudio set to 1.
        World.Do("scene Game");
        World.Do("wait 0.1");
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void DataControllerSeedsTheGameFilesAndWritesADeletedOneAgain()
    {
        World.Fresh();
        string[] files = { "Turret.json", "TurretCards.json", "ShopCards.json", "DailyReport.json", "ObjectiveData.json" };
        // The file name is the failure message, so a missing file is named.
        foreach (string file in files) Assert.True(File.Exists(Path.Combine(World.DataPath, file)), file);
        string shipped = Resources.Load<TextAsset>("ConfigFiles/TurretCards").text;
        Assert.Equal(shipped, World.Data("TurretCards.json"));

        File.Delete(Path.Combine(World.DataPath, "Turret.json"));
        // Loading a deleted file writes it again from the shipped ConfigFiles/Turret text before
        // it is parsed.
        Card turret = Object.FindObjectOfType<DataController>().LoadGameDataFromFile<Card>("Turret.json");
        Assert.Equal(1, turret.Id);
        Assert.Equal(Resources.Load<TextAsset>("ConfigFiles/Turret").text, World.Data("Turret.json"));
    }

    [Fact]
    public void Benchmark03ShowsTwelveYellowAtSigns()
    {
        World.Fresh("Benchmark03");
        TMP_Text[] labels = Object.FindObjectsOfType<TextMeshPro>();
        Assert.Equal(12, labels.Length);
        // Text and color are compared as one tuple, so each label must match both.
        Assert.All(labels, l => Assert.Equal(("@", new Color(1, 1, 0, 1)), (l.text, l.color)));
    }
}
