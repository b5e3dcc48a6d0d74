/*
 * Drives the Game scene through World commands (wait in game seconds, tap an object by name, press
 * a key, show) and checks the boss fights: the warning, each boss's fire, movement and death, and
 * the score, health, grid colour and daily report that follow. Most tests start through Summon,
 * which seeds Random with 7, loads a fresh Game scene and sets the Generator's boss odds; the rest
 * set those fields by hand. Helpers look objects up by name on every call, so they follow clones
 * as they appear and go.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
    static Generator Gen => Object.FindObjectOfType<Generator>();
    static HealthManager Health => Object.FindObjectOfType<HealthManager>();
    /// <summary>
    /// Emission colour of the GridTop material; the blink and flash checks compare this value.
    /// </summary>
    static Color Grid => World.Get<MeshRenderer>("GridTop").material.GetColor("_EmissionColor");
    static int Report(ReportFields f) => Object.FindObjectOfType<ReportController>().GetDailyReportValue(f);
    /// <summary>
    /// A missing name gives null and a destroyed object compares equal to null, so both read as
    /// false.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name);
    static Vector3 At(string name) => GameObject.Find(name).transform.position;

    /// <summary>The Game scene with a boss rolled a second after the countdown: it comes at 9.3 s.</summary>
    static void Summon(int boss, bool ships = false)
    {
        // Seed 7 makes the random draws repeat from run to run, so the fixed timings below hold.
        Random.InitState(7);
        World.Fresh("Game");
        Gen.bossSpawnDelay = 1;
        // Chance 100 makes the boss roll succeed, and boss1SpawnChance 100 or 0 steers it to Boss1
        // or Boss2, as the tests expect.
        Gen.bossSpawnChance = 100;
        Gen.boss1SpawnChance = boss == 1 ? 100 : 0;
        // maxEnemyCount 0 keeps ordinary ships out unless a test asks for them.
        if (!ships) Gen.maxEnemyCount = 0;
    }

    static void Kill(string set)
    {
        // Taps each object named set plus 1 to 4 four times, the number of hits that brings a
        // turret down.
        for (int i = 1; i <= 4; i++)
            for (int hit = 0; hit < 4; hit++) World.Do("tap " + set + i);
    }

    static void Until(System.Func<bool> done)
    {
        // At most 600 frames of 0.0167 s, about ten game seconds; the assert after it fails a
        // condition that never came true.
        for (int frame = 0; frame < 600 && !done(); frame++) World.Do("wait 0.0167");
        Assert.True(done());
    }

    static void Near(Vector3 expected, Vector3 actual, float within = 0.1f) =>
        Assert.True((expected - actual).magnitude < within, expected + " vs " + actual);

    [Fact]
    public void BossArrivalStopsTheShipsBlinksTheGridWarnsThreeTimesThenTheBossComes()
    {
        Summon(1, ships: true);
        // At 4.1 s ships are out; the warning shows by 7.2 s and the grid colour changes within
        // the next 0.1 s.
        World.Do("wait 4.1");
        Assert.True(Active("Enemy(Clone)"));
        World.Do("wait 3.1");
        Assert.Contains("GameText: WARNING!", World.Do("show"));
        Color blink = Grid;
        World.Do("wait 0.1");
        Assert.NotEqual(blink, Grid);
        World.Do("wait 1.5");
        // By 8.8 s the warning has sounded three times with no boss yet; at 9.8 s Boss1 sits at
        // the origin, and by 11.8 s no ship is left.
        Assert.Equal(3, World.Get<AudioSource>("WarningAudio").plays);
        Assert.False(Active("Boss1(Clone)"));
        World.Do("wait 1");
        Assert.Equal(Vector3.zero, At("Boss1(Clone)"));
        World.Do("wait 2");
        Assert.False(Active("Enemy(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BossFireEachFrontTurretShootsInTurnABriefBeamWithSoundOneHealthAndARedFlash()
    {
        Summon(1);
        // No beam at 11 s; the first one shows in the frame health drops.
        World.Do("wait 11");
        Assert.False(Active("BossShot(Clone)"));
        Until(() => Health.health < 100);
        World.Do("wait 0.05");
        Assert.True(Grid.b < 0.4f);
        LineRenderer beam = World.Get<LineRenderer>("BossShot(Clone)");
        // The beam starts at the front barrel and ends on the plane z = -5.
        Near(At("Boss1FrontBarrel"), beam.positions[0]);
        Assert.Equal(-5, beam.positions[1].z);
        World.Do("wait 0.2");
        Assert.False(Active("BossShot(Clone)"));
        Assert.Equal(new Color(1, 0, 0.4f), Grid);
        World.Do("wait 1.5");
        // Four fire sounds and 100 − 96 = 4 give one point per shot; health then holds at 96 for
        // two seconds.
        Assert.Equal((96, 4), (Health.health, World.Get<AudioSource>("BossFireSound").plays));
        World.Do("wait 2");
        Assert.Equal(96, Health.health);
    }

    [Fact]
    public void Boss1DivesAfterItsFrontSetComesFromTheRightThenFromTheLeftThenLeavesBurningAndExplodes()
    {
        Summon(1);
        World.Do("wait 9.6");
        // After the front set falls the boss dives below y -5, comes back from the right and
        // settles at (1, 0, -4).
        Kill("Boss1Front");
        World.Do("wait 1.5");
        Assert.True(At("Boss1(Clone)").y < -5);
        World.Do("wait 2");
        Assert.InRange(At("Boss1(Clone)").x, 2, 10);
        World.Do("wait 3");
        Near(new Vector3(1, 0, -4), At("Boss1(Clone)"));
        // After the left set it leaves past x -5 and returns to (-1, 0, -4); the right set
        // finishes it.
        Kill("Boss1Left");
        World.Do("wait 4.5");
        Assert.True(At("Boss1(Clone)").x < -5);
        World.Do("wait 2.7");
        Near(new Vector3(-1, 0, -4), At("Boss1(Clone)"));
        Kill("Boss1Right");
        World.Do("wait 0.5");
        Assert.True(World.Get<ParticleSystem>("BossAboutToDie(PE)(Clone)").isPlaying);
        World.Do("wait 0.7");
        Assert.True(Active("Explosion2(Clone)"));
        World.Do("wait 2.8");
        Assert.False(Active("Boss1(Clone)"));
        // One kill counts both as a Boss1 kill and as a boss kill.
        Assert.Equal((1, 1), (Report(ReportFields.Boss1Kills), Report(ReportFields.BossKills)));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Boss2ComesForwardHoversUntilItsTurretsFallThenStopsSinksAndExplodes()
    {
        Summon(2);
        Until(() => Active("Boss2(Clone)"));
        World.Do("wait 0.05");
        // Just after arrival Boss2 is still beyond z 15; two seconds later it hovers at z 15 but
        // keeps moving.
        Assert.True(At("Boss2(Clone)").z > 15);
        World.Do("wait 2");
        Vector3 hovering = At("Boss2(Clone)");
        World.Do("wait 0.2");
        Assert.NotEqual(hovering, At("Boss2(Clone)"));
        Assert.Equal(15, hovering.z, 3);
        Kill("Boss2Turret");
        World.Do("wait 1");
        Vector3 sinking = At("Boss2(Clone)");
        World.Do("wait 0.2");
        // Once its turrets fall, Boss2 keeps its x and drops more than one unit in 0.2 s.
        Assert.Equal(sinking.x, At("Boss2(Clone)").x);
        Assert.True(At("Boss2(Clone)").y < sinking.y - 1);
        Assert.True(Active("BossAboutToDie(PE)(Clone)"));
        World.Do("wait 1.2");
        Assert.True(Active("Explosion2(Clone)"));
        Assert.False(Active("Boss2(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AfterABossShipsComeAgainTheGridTurnsNormalAndTheReportCountsTheKills()
    {
        Summon(2, ships: true);
        // At 10.5 s the ships are gone; 3.5 s after the turrets fall they are back and the grid
        // has its normal colour.
        World.Do("wait 10.5");
        Assert.False(Active("Enemy(Clone)"));
        Kill("Boss2Turret");
        World.Do("wait 3.5");
        Assert.True(Active("Enemy(Clone)"));
        Assert.Equal(new Color(0, 0.6f, 1), Grid);
        Assert.Equal((1, 1, 4), (Report(ReportFields.BossKills), Report(ReportFields.Boss2Kills), Report(ReportFields.BossTurretKills)));
        // Spaces are removed so the check works on indented JSON as well.
        Assert.Contains("\"Boss2Kills\":1", World.Data("DailyReport.json").Replace(" ", ""));
    }

    [Fact]
    public void ShotsLandAnywhereInsideTheTargetBoundariesNotJustOnTheLeftEdge()
    {
        Summon(1);
        World.Do("wait 9.6");
        BossShipTurretController turret = World.Get<BossShipTurretController>("Boss1Front1");
        Vector3[] shots = Enumerable.Range(0, 200).Select(_ => turret.GetRandomFirePosition()).ToArray();
        // All 200 draws land inside x -6..6, y -3..3 on z = -5; reaching past ±5 and ±2 shows they
        // spread over the whole area.
        Assert.All(shots, s => Assert.True(s.x >= -6 && s.x <= 6 && s.y >= -3 && s.y <= 3 && s.z == -5, s.ToString()));
        Assert.True(shots.Min(s => s.x) < -5 && shots.Max(s => s.x) > 5);
        Assert.True(shots.Min(s => s.y) < -2 && shots.Max(s => s.y) > 2);
        // A turret of more than one child shoots from the guns under its children's first child.
        GameObject twin = new GameObject("Boss1Twin");
        GameObject barrel = Child(Child(Child(twin, "Gun"), "Mount"), "Boss1TwinBarrel");
        Child(Child(twin, "Base"), "Plate");
        twin.AddComponent<BossShipTurretController>();
        World.Do("wait 0.05");
        twin.GetComponent<BossShipTurretController>().DrawShot();
        // The barrel was built bare, so this BossTurretLazer was added after the turret component
        // came in.
        Assert.True(barrel.GetComponent<BossTurretLazer>().shot.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    [Fact]
    public void ATurretFallsOnItsFourthHitScoringTwentyAHitAndFortyMoreTimesTheMultiplierThenSmokesAndStopsFiring()
    {
        World.Fresh();
        // Stored before Game loads, so the scene can read a multiplier of 2 from its first frame.
        PlayerPrefs.SetInt("Multiplier", 2);
        Engine.LoadScene("Game");
        Engine.Frame();
        Gen.bossSpawnDelay = 1;
        Gen.bossSpawnChance = 100;
        Gen.boss1SpawnChance = 0;
        Gen.maxEnemyCount = 0;
        World.Do("wait 10.5");
        ScoreManager score = Object.FindObjectOfType<ScoreManager>();
        for (int hit = 0; hit < 3; hit++) World.Do("tap Boss2Turret1");
        // Each hit scores 20 × 2 = 40, so three give 120; the fourth adds 40 plus 40 × 2 = 80,
        // making 240.
        Assert.Equal(120, score.score);
        World.Do("tap Boss2Turret1");
        World.Do("wait 0.1");
        Assert.False(Active("Boss2Turret1"));
        Assert.Equal(240, score.score);
        Assert.Equal(new[] { true, false, false, false }, Enumerable.Range(1, 4).Select(i => World.Get<ParticleSystem>("Fumes" + i).isPlaying));
        World.Do("wait 3");
        // 100 − 97 = 3 points lost, so the fallen turret adds none.
        Assert.Equal(97, Health.health);
    }

    [Fact]
    public void Boss2RidesItsSplineEndToEndInFiveSecondsLoopsAndHoldsStillWhilePaused()
    {
        Summon(2);
        World.Do("wait 9.6");
        Until(() => At("Boss2(Clone)").x != 0);
        Near(new Vector3(-4, 1, 15), At("Boss2(Clone)"));
        // At 2.5 s, halfway through the five-second ride, Boss2 is at (0, 1, 15).
        World.Do("wait 2.5");
        Near(new Vector3(0, 1, 15), At("Boss2(Clone)"));
        World.Do("key Escape");
        // Escape pauses: the position holds for a full second until a second Escape.
        Vector3 paused = At("Boss2(Clone)");
        World.Do("wait 1");
        Assert.Equal(paused, At("Boss2(Clone)"));
        World.Do("key Escape");
        World.Do("wait 2.45");
        // 2.45 s more reaches the end at (4, 1, 15); 0.1 s later it is back at the start, with 0.2
        // leeway for the loop.
        Near(new Vector3(4, 1, 15), At("Boss2(Clone)"));
        World.Do("wait 0.1");
        Near(new Vector3(-4, 1, 15), At("Boss2(Clone)"), 0.2f);
    }

    [Fact]
    public void OddsGrowTenAMissOnlyInPlayDropToOneOnAHitAndTheWeightsSwapTowardTheOtherBoss()
    {
        World.Fresh("Game");
        Gen.maxEnemyCount = 0;
        Gen.bossSpawnDelay = 1;
        Gen.bossSpawnChance = -29;
        Gen.boss1SpawnChance = 0;
        Gen.boss2SpawnChance = 100;
        World.Do("wait 6.5");
        // Three rolls by 6.5 s add ten each: -29 + 30 = 1; two paused seconds add no roll.
        Assert.Equal((3, 1), (Gen.diceRolls, Gen.bossSpawnChance));
        World.Do("key Escape");
        World.Do("wait 2");
        World.Do("key Escape");
        Assert.Equal(3, Gen.diceRolls);
        Gen.bossSpawnChance = 100;
        World.Do("wait 6.5");
        Assert.True(Active("Boss2(Clone)"));
        // Boss2 comes, and the chance drops back to 1.
        Assert.Equal(1, Gen.bossSpawnChance);
        Gen.bossSpawnChance = 100;
        Kill("Boss2Turret");
        World.Do("wait 10");
        // Boss1 weight is 0 and Boss2 is 100, yet the next boss is Boss1, so the weights have
        // swapped.
        Assert.True(Active("Boss1(Clone)"));
        Assert.Empty(Engine.Errors);
    }
}
