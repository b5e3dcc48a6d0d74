/*
 * Plays the Game scene end to end through the scripted world. The helpers start a round from the
 * main menu's Play button, wait out the countdown under a fixed seed, tap enemies, and force a
 * death by zeroing health. Tests then check shown text, PlayerPrefs values, the daily report kept
 * by ReportController, and the JSON files it writes. Waits are in seconds of game time, so the
 * timings asserted here tie the tests to the game's tuning: a 3-second countdown, speed steps at
 * 10 and 20 s, and a time power-up lasting about 5 s.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class GameTests
{
    /// <summary>
    /// First live instance of T in the current scene.
    /// </summary>
    static T One<T>() where T : Object => Object.FindObjectOfType<T>();
    /// <summary>
    /// Fetched on each access, so reads reflect the report after the latest action.
    /// </summary>
    static DailyReport Report => One<ReportController>().GetDailyReport();
    /// <summary>
    /// Emission colour of GridTop's material; the tests use it to see the grid flash red or green,
    /// or sit at its resting blue.
    /// </summary>
    static Color Grid => World.Get<MeshRenderer>("GridTop").material.GetColor("_EmissionColor");

    static void Until(Func<bool> done)
    {
        // Steps 0.02 s at a time, for at most 3600 steps (72 s). It returns quietly at the cap, so
        // a condition that never holds surfaces in the asserts that follow.
        for (int i = 0; i < 3600 && !done(); i++) World.Do("wait 0.02");
    }

    /// <summary>A round started from the main menu's Play button, on its first frame.</summary>
    static void Round()
    {
        World.Fresh("Main_Menu2");
        World.Do("click ButtonPlay");
        // The extra 0.02 s lets the Game scene run its first frame before the caller checks it.
        Until(() => World.Scene == "Game");
        World.Do("wait 0.02");
    }

    /// <summary>A round past its countdown, with the random draws fixed.</summary>
    static void Play(int seed = 1)
    {
        Round();
        // Seeded after the scene loads. The helper then waits for spawning to start, plus 0.1 s,
        // so the first enemies exist to be tapped.
        Random.InitState(seed);
        Until(() => World.Get<Generator>("Generator").IsSpawningActive);
        World.Do("wait 0.1");
    }

    static void Kill(int enemies)
    {
        // One tap per enemy, then a short wait for the hits to register.
        for (int i = 0; i < enemies; i++) World.Do("tap Enemy(Clone)");
        World.Do("wait 0.05");
    }

    static void Die()
    {
        World.Do("wait 0.02");
        // Zeroing health ends the round; the waits on either side give the game a frame before and
        // time after to show game over.
        World.Get<HealthManager>("HealthManager").health = 0;
        World.Do("wait 0.05");
    }

    [Fact]
    public void RoundCountsDownThenSendsThreeEnemiesAcross()
    {
        Round();
        // The countdown reads 3 on the first frame of the round.
        Assert.Equal(("Game", "3"), (World.Scene, World.Get<Text>("GameText").text));
        Assert.Same(One<GameManager>(), GameManager.GetInstance());
        Assert.Equal("Turret1(Clone)", Host.Find("PlayerTurret").transform.GetChild(0).name);
        // At 2.8 s the text reads START but no enemy exists yet; by 3.1 s three have spawned, with
        // x between -7 and -6.5.
        World.Do("wait 2.8");
        Assert.Equal("START", World.Get<Text>("GameText").text);
        Assert.Empty(Object.FindObjectsOfType<AIMovement>());
        World.Do("wait 0.3");
        AIMovement[] enemies = Object.FindObjectsOfType<AIMovement>();
        Assert.Equal(3, enemies.Length);
        Assert.All(enemies, e => Assert.InRange(e.transform.position.x, -7, -6.5f));
        float x = enemies[0].transform.position.x;
        World.Do("wait 1");
        // Moving 2 to 2.5 units in 1 s matches the opening speed range, min 2 to max 2.5.
        Assert.InRange(enemies[0].transform.position.x - x, 2, 2.5f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShotsScoreByTheComboAndAMissEndsItIntoTheReport()
    {
        Play();
        // Each kill scores 10 times the current multiplier, which then rises by one: 10 + 20 + 30
        // = 60, ending at X4.
        Kill(3);
        string shown = World.Do("show");
        Assert.Contains("Score: SCORE : 60", shown);
        Assert.Contains("Multiplier: X4", shown);
        Assert.Contains("NewHighscoreLabel", shown);
        // Killed enemies are replaced, so three remain.
        Assert.Equal(3, Object.FindObjectsOfType<AIMovement>().Length);
        Assert.Equal(3, Report.EnemyKills);
        // A tap near the screen corner hits nothing; that miss ends the combo and records its
        // best, 4, in DailyReport.json.
        World.Do("tap 1900 1070");
        World.Do("wait 0.05");
        Assert.DoesNotContain("Multiplier", World.Do("show"));
        Assert.Contains("\"BestCombo\": 4", World.Data("DailyReport.json"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnAllyFollowsFiveKillsAndIsLostWhenShotButSavedWhenItPasses()
    {
        Play();
        // The ally appears after the fifth kill, not the fourth.
        Kill(4);
        Assert.False(GameObject.Find("Ally(Clone)"));
        Kill(1);
        // Shooting the ally removes it and also breaks the combo.
        World.Do("tap Ally(Clone)");
        World.Do("wait 0.05");
        Assert.False(GameObject.Find("Ally(Clone)"));
        Assert.DoesNotContain("Multiplier", World.Do("show"));
        Kill(5);
        // With spawning stopped, 8 s lets the ally from the second set of five kills cross and
        // leave, which counts as one save.
        World.Get<Generator>("Generator").maxEnemyCount = 0;
        World.Do("wait 8");
        Assert.False(GameObject.Find("Ally(Clone)"));
        Assert.Equal(1, Report.AllySaves);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EscapedEnemiesCostHealthFlashTheGridRedAndEndTheRound()
    {
        Round();
        Random.InitState(1);
        World.Get<Generator>("Generator").maxEnemyCount = 1;
        HealthManager health = World.Get<HealthManager>("HealthManager");
        Until(() => health.health < 100);
        Assert.Equal(80, health.health);
        World.Do("wait 0.17");
        Assert.Equal(new Color(1, 0, 0), Grid);
        Assert.Contains("HealthBar: 0.8", World.Do("show"));
        World.Do("wait 0.17");
        Assert.Equal(new Color(0, 0.6f, 1), Grid);
        Until(() => One<GameManager>().gameOver);
        Assert.True(Host.Find("GameOverUI").activeSelf);
        Assert.False(GameObject.Find("PauseBtn"));
        Assert.Equal(0, health.health);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void APowerUpFollowsEightEnemiesAndHealsTwentyUpToAHundred()
    {
        // Seed 2 makes the power-up after the fifth kill a health one, mode 0.
        Play(2);
        HealthManager health = World.Get<HealthManager>("HealthManager");
        health.health = 50;
        Kill(4);
        Assert.False(GameObject.Find("PowerUp(Clone)"));
        Kill(1);
        PowerUp powerUp = One<PowerUp>();
        Assert.Equal(0, powerUp.mode);
        Assert.True(Host.Find("HealthLook").activeSelf);
        World.Do("tap PowerUp(Clone)");
        // Health goes from 50 to 70 and the grid turns green.
        World.Do("wait 0.34");
        Assert.Equal(70, health.health);
        Assert.Equal(new Color(0, 1, 0), Grid);
        Assert.Equal((1, 1), (Report.HealthPickUps, Report.TotalPickUps));
        health.health = 90;
        // Spawned directly in mode 0; starting from 90, the +20 is capped at 100.
        World.Get<Generator>("Generator").SpawnPowerUp(new Vector3(-6, 0, -3), 0);
        World.Do("tap PowerUp(Clone)");
        World.Do("wait 0.05");
        Assert.Equal(100, health.health);
        // Enemies that come while a power-up is out run the count past zero; the next comes once it is gone.
        Kill(17);
        World.Do("tap PowerUp(Clone)");
        World.Do("wait 0.05");
        Assert.True(GameObject.Find("PowerUp(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TimePowerUpHalvesTheSpeedsWhileItsTimerRunsDown()
    {
        Round();
        Generator generator = World.Get<Generator>("Generator");
        // With no enemies, 21 s passes both speed-ups, bringing max speed to 5 without any ship
        // escaping.
        generator.maxEnemyCount = 0;
        World.Do("wait 21");
        GameManager gm = One<GameManager>();
        // Mode 1 is the time power-up: tapping it halves max speed from 5 to 2.5 and min speed
        // from 2 to 1.
        generator.SpawnPowerUp(new Vector3(-6, 0, -3), 1);
        World.Do("tap PowerUp(Clone)");
        Assert.Equal((2.5f, 1f), (gm.maxSpeed, gm.minSpeed));
        Image timer = World.Get<Image>("CircularTimer");
        World.Do("wait 2.5");
        // Half the timer drains in 2.5 s, so it runs about 5 s; by 5.1 s it is hidden and the
        // speeds are restored.
        Assert.InRange(timer.fillAmount, 0.45f, 0.55f);
        Assert.Equal(2.5f, gm.maxSpeed);
        World.Do("wait 2.6");
        Assert.False(timer.gameObject.activeSelf);
        Assert.Equal((5f, 2f), (gm.maxSpeed, gm.minSpeed));
        Assert.Equal(1, Report.TimePickUps);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShipsSpeedUpAtTenAndTwentySeconds()
    {
        Round();
        World.Get<Generator>("Generator").maxEnemyCount = 0;
        GameManager gm = One<GameManager>();
        // Samples max speed at 9.9, 10.1, 19.8 and 20.1 s: 2.5 before 10 s, 3.5 before 20 s, then
        // 5, while min speed stays 2.
        float[] speeds = new[] { "9.9", "0.2", "9.7", "0.3" }.Select(t => { World.Do("wait " + t); return gm.maxSpeed; }).ToArray();
        Assert.Equal(new[] { 2.5f, 3.5f, 3.5f, 5f }, speeds);
        Assert.Equal(2, gm.minSpeed);
    }

    [Fact]
    public void PauseFreezesTheRoundAndEscapeOrResumeGoesOn()
    {
        Round();
        Generator generator = World.Get<Generator>("Generator");
        generator.maxEnemyCount = 0;
        // Gets past both speed-ups before letting one enemy spawn, so the resumed max speed reads
        // 5.
        World.Do("wait 21");
        generator.maxEnemyCount = 1;
        World.Do("wait 0.5");
        AudioSource music = World.Get<AudioSource>("BackgroundAudio");
        World.Do("click PauseBtn");
        Assert.True(Host.Find("PauseUI").activeSelf);
        // Paused at timeScale 0, the enemy stays in place and a tap on it scores no kill.
        Assert.Equal(0, Time.timeScale);
        Assert.False(music.isPlaying);
        Transform enemy = Host.Find("Enemy(Clone)").transform;
        Vector3 at = enemy.position;
        World.Do("tap Enemy(Clone)");
        World.Do("wait 1");
        Assert.Equal(at, enemy.position);
        Assert.Equal(0, Report.EnemyKills);
        // Escape toggles the pause: the first press resumes, the second pauses again before Resume
        // is clicked.
        World.Do("key Escape");
        Assert.Equal((1f, 5f), (Time.timeScale, One<GameManager>().maxSpeed));
        Assert.True(music.isPlaying);
        Assert.False(GameObject.Find("PauseUI"));
        World.Do("key Escape");
        World.Do("click ResumeBtn");
        World.Do("wait 0.5");
        Assert.NotEqual(at, enemy.position);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GameOverRanksTheScoreCountsItUpAndTurnsScoreIntoCoins()
    {
        Play();
        // 2495 carried plus this round's 10 points makes 2505. One coin is paid per 2500, taking
        // coins from 5 to 6 and leaving 5 points carried.
        PlayerPrefs.SetInt("UnconvertedScore", 2495);
        PlayerPrefs.SetInt("Coins", 5);
        Kill(1);
        Die();
        Assert.Equal("HIGHSCORE", World.Get<Text>("GoHeading").text);
        // With an empty table, the score of 10 takes slot 0 and the heading reads HIGHSCORE.
        Assert.Equal((10, 0), (PlayerPrefs.GetInt("Highscore0"), PlayerPrefs.GetInt("Highscore1")));
        Assert.Equal((6, 5), (PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("UnconvertedScore")));
        World.Do("wait 0.5");
        // GoScore counts up to its value: partway there after 0.5 s, 10 by 1.5 s; SetValue(123)
        // counts again to the new value.
        Assert.InRange(int.Parse(World.Get<Text>("GoScore").text), 1, 9);
        World.Do("wait 1");
        Assert.Equal(("10", "6"), (World.Get<Text>("GoScore").text, World.Get<Text>("Coins").text));
        World.Get<NumberCounter>("GoScore").SetValue(123);
        World.Do("wait 1.5");
        Assert.Equal("123", World.Get<Text>("GoScore").text);
        Assert.Equal((1, 10), (Report.TotalSessions, Report.BestScore));
        Assert.Contains("\"TotalSessions\": 1", World.Data("DailyReport.json"));
        // A tap after game over adds no kill, and neither the session count nor Retries changes.
        World.Do("tap Enemy(Clone)");
        World.Do("wait 1");
        Assert.Equal(1, Report.EnemyKills);
        Assert.Equal((1, 1), (Report.TotalSessions, PlayerPrefs.GetInt("Retries")));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ALowScoreIsFiledInPlaceUnderTheScoreHeading()
    {
        Play();
        // The table is filled 100, 90 down to 10. The score of 30 from two kills is filed after
        // the existing 30, which pushes 10 off the end.
        for (int i = 0; i < 10; i++) PlayerPrefs.SetInt("Highscore" + i, 100 - 10 * i);
        Kill(2);
        Die();
        Assert.Equal("SCORE", World.Get<Text>("GoHeading").text);
        Assert.Equal(new[] { 100, 90, 80, 70, 60, 50, 40, 30, 30, 20 }, Enumerable.Range(0, 10).Select(i => PlayerPrefs.GetInt("Highscore" + i)));
        Assert.False(GameObject.Find("NewHighscoreLabel"));
    }

    [Fact]
    public void RewardedAdRevivesTheRoundKeepingScoreAndCombo()
    {
        Play();
        Kill(2);
        Die();
        // Reviving restarts the countdown. Afterwards the score of 30 and multiplier X3 carry
        // over, so one more kill adds 30.
        World.Do("click PlayRewardAdBtn");
        World.Do("wait 0.02");
        Assert.Equal("3", World.Get<Text>("GameText").text);
        World.Do("wait 3.1");
        string shown = World.Do("show");
        Assert.Contains("Score: SCORE : 30", shown);
        Assert.Contains("Multiplier: X3", shown);
        Kill(1);
        Assert.Contains("Score: SCORE : 60", World.Do("show"));
        Die();
        World.Do("wait 1.5");
        Assert.Equal("60", World.Get<Text>("GoScore").text);
        // The rewarded ad is expected to be loaded again after it has been shown.
        Assert.True(One<GoogleMobileAdsController>().CheckAdsLoaded(AdType.RewardBased));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CreditRevivesCostThirtyCoinsOrPlayTheRefusal()
    {
        Play();
        // 29 coins is one short of the 30-coin revive, so the refusal sound plays and the round
        // stays over; at 30 the revive spends all 30.
        PlayerPrefs.SetInt("Coins", 29);
        Die();
        AudioSource refusal = World.Get<AudioSource>("InsufficientCreditsAudio");
        World.Do("click ReviveCreditsBtn");
        Assert.True(refusal.isPlaying);
        Assert.True(One<GameManager>().gameOver);
        PlayerPrefs.SetInt("Coins", 30);
        World.Do("click ReviveCreditsBtn");
        Assert.False(One<GameManager>().gameOver);
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RestartClearsTheCarriedScoreAndMenuOrEscapeLeaves()
    {
        Play();
        Kill(2);
        Die();
        World.Do("click RestartBtn");
        World.Do("wait 0.02");
        // Restart resets the carried score to 0 and the multiplier to 1, then restarts the
        // countdown.
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("ScoreScoreBeforeRevive"), PlayerPrefs.GetInt("Multiplier")));
        Assert.Equal("3", World.Get<Text>("GameText").text);
        Die();
        // On the game-over screen Escape leaves to the menu; from pause, Menu leaves and restores
        // timeScale to 1.
        World.Do("key Escape");
        Assert.Equal("Main_Menu2", World.Scene);
        Round();
        World.Do("click PauseBtn");
        World.Do("click MenuBtn");
        Assert.Equal(("Main_Menu2", 1f), (World.Scene, Time.timeScale));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ObjectivesShowProgressAndClaimPaysTheCompletedOnes()
    {
        Round();
        // Two sessions are stored, so this game over makes three and completes the play-games
        // objective.
        One<ReportController>().SetDailyReportValue(ReportFields.TotalSessions, 2);
        Die();
        // Indicator alpha 1 flags a claimable objective; it drops to 0 once claimed.
        Assert.Equal(1, World.Get<Image>("Indicator").color.a);
        World.Do("click ObjectivesBtn");
        World.Do("wait 0.1");
        Assert.Equal(Vector3.one, Host.Find("ObjectiveUI").transform.localScale);
        Assert.Contains("Objective9: Play games 3/3\n", World.Do("show").Replace("\r", ""));
        World.Do("click ClaimBtn");
        // Claiming pays 10 coins and leaves two active objectives in ObjectiveData.json.
        Assert.Equal(("+10", 10), (World.Get<Text>("RewardTxt").text, PlayerPrefs.GetInt("Coins")));
        Assert.Equal(2, JsonUtility.FromJson<ObjectiveList>(World.Data("ObjectiveData.json")).ActiveObjectives.Count);
        World.Do("click ObjectivesOkBtn");
        World.Do("wait 1");
        Assert.Equal(Vector3.zero, Host.Find("ObjectiveUI").transform.localScale);
        Assert.Equal(0, World.Get<Image>("Indicator").color.a);
        Assert.Equal("10", World.Get<Text>("Coins").text);
        World.Do("click ObjectivesBtn");
        Assert.Equal(2, Host.Find("ObjectiveList").transform.childCount);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PauseMenuSoundButtonsToggleAndKeepTheirSettings()
    {
        Round();
        AudioSource music = World.Get<AudioSource>("BackgroundAudio");
        World.Do("wait 0.1");
        // Music plays at volume 0.4 when enabled and at 0 when switched off.
        Assert.Equal(0.4f, music.volume);
        World.Do("click PauseBtn");
        World.Do("click SoundFxBtn");
        World.Do("click BgAudioBtn");
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("SoundFX"), PlayerPrefs.GetInt("BackgroundAudio")));
        int clicks = World.Get<AudioSource>("ButtonClickAudio").plays;
        World.Do("click RestartBtn");
        // With sound effects off, the restart click plays no click sound.
        Assert.Equal(clicks, World.Get<AudioSource>("ButtonClickAudio").plays);
        World.Do("wait 0.1");
        Assert.Equal(0, World.Get<AudioSource>("BackgroundAudio").volume);
        World.Do("click PauseBtn");
        World.Do("click SoundFxBtn");
        World.Do("click BgAudioBtn");
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("SoundFX"), PlayerPrefs.GetInt("BackgroundAudio")));
        World.Do("click ResumeBtn");
        // After re-enabling both and resuming, the volume returns to 0.4.
        Assert.Equal(0.4f, World.Get<AudioSource>("BackgroundAudio").volume);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EveryThirdGameOverShowsAnInterstitialUnlessAdBusterIsOwned()
    {
        Round();
        GoogleMobileAdsController ads = One<GoogleMobileAdsController>();
        // An interstitial is preloaded. With Retries at 2, this game over is the third: it shows
        // the ad, resets Retries to 0 and leaves none loaded.
        ads.RequestAds(AdType.Interstitial);
        PlayerPrefs.SetInt("Retries", 2);
        Die();
        World.Do("wait 0.6");
        Assert.Equal(0, PlayerPrefs.GetInt("Retries"));
        Assert.False(ads.CheckAdsLoaded(AdType.Interstitial));
        // None loaded at the third: one is requested and the next game over shows it.
        PlayerPrefs.SetInt("Retries", 2);
        World.Do("click RestartBtn");
        Die();
        // Retries stays at 2 instead of resetting, so the next game over is treated as the third
        // again.
        Assert.Equal(2, PlayerPrefs.GetInt("Retries"));
        World.Do("click RestartBtn");
        Die();
        World.Do("wait 0.6");
        Assert.Equal(0, PlayerPrefs.GetInt("Retries"));
        Assert.False(ads.CheckAdsLoaded(AdType.Interstitial));
        ads.RequestAds(AdType.Interstitial);
        // With AdBuster owned, the third game over leaves the preloaded ad unshown.
        PlayerPrefs.SetInt("AdBuster", 1);
        PlayerPrefs.SetInt("Retries", 2);
        World.Do("click RestartBtn");
        Die();
        World.Do("wait 0.6");
        Assert.True(ads.CheckAdsLoaded(AdType.Interstitial));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FpsLabelShowsTheFrameRate()
    {
        Round();
        World.Do("wait 1");
        // The label is expected to read about 60 after one second.
        Assert.InRange(float.Parse(World.Get<TMP_Text>("FPS").text), 59.9f, 60.5f);
    }

    [Fact]
    public void ANewDayStartsAFreshReportAndDrawsNewObjectives()
    {
        Round();
        // A report dated in the past with old counts; rerunning ReportController's Start must
        // replace it with a report for today.
        File.WriteAllText(Path.Combine(World.DataPath, "DailyReport.json"), "{\"Date\":\"01/01/2000\",\"EnemyKills\":40,\"TotalSessions\":7}");
        Random.InitState(2);
        // What the engine runs when the game starts with this file on the phone.
        typeof(ReportController).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(One<ReportController>(), null);
        World.Do("wait 3.1");
        Kill(1);
        DailyReport saved = JsonUtility.FromJson<DailyReport>(World.Data("DailyReport.json"));
        // The saved report holds today's date in MM/dd/yyyy, the one new kill, and zero sessions.
        Assert.Equal((DateTime.Now.ToString("MM/dd/yyyy"), 1, 0), (saved.Date, saved.EnemyKills, saved.TotalSessions));
        ObjectiveList objectives = JsonUtility.FromJson<ObjectiveList>(World.Data("ObjectiveData.json"));
        // Seed 2 fixes the new objective draw to ids 7, 2 and 1.
        Assert.Equal(new[] { 7, 2, 1 }, objectives.ActiveObjectives.Select(o => o.Id));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BestSessionTimeIsComparedInMinutes()
    {
        Round();
        World.Get<Generator>("Generator").maxEnemyCount = 0;
        // A stored best of 2 outlasts a 40 s round. With 0 stored, the same 40 s round is recorded
        // as 1 minute.
        One<ReportController>().SetDailyReportValue(ReportFields.BestSessionTime, 2);
        World.Do("wait 40");
        Die();
        Assert.Equal(2, Report.BestSessionTime);
        One<ReportController>().SetDailyReportValue(ReportFields.BestSessionTime, 0);
        World.Do("click RestartBtn");
        World.Get<Generator>("Generator").maxEnemyCount = 0;
        World.Do("wait 40");
        Die();
        Assert.Equal(1, Report.BestSessionTime);
        Assert.Contains("\"BestSessionTime\": 1", World.Data("DailyReport.json"));
    }
}
