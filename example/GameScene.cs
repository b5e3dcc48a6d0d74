/*
 * Builds the Game scene in code, storing each created object in the script field that expects it
 * and hooking most buttons to a GameManager, UIController or other handler. Game runs top to
 * bottom. It makes the persistent objects and camera first, then the managers and their panels,
 * then the Generator with its pools and bosses, then the audio, boss targeting points and player,
 * and registers the turret prefabs last. The helpers each build one piece and return it so Game
 * can assign it. BossTurret serves both bosses, and BossEffects fills a boss movement's two effect
 * fields through out parameters.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Registered under the name "Game" in Register, so any LoadScene of that name, including
    /// Host's "scene Game" command, runs it.
    /// </summary>
    static void Game()
    {
        Persistent();
        Camera camera = Obj<Camera>("Main Camera");
        // Camera.main looks up this tag, and both Host's tap command and PlayerController.Shoot go
        // through Camera.main to map between screen and world.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);

        GameManager gm = Obj<GameManager>("GameManager");
        gm.With<CoinController>();
        gm.maxSpeed = 5;
        gm.minSpeed = 2;
        gm.slowDownFactor = 2;

        // Built inactive, so this panel and all its children stay hidden, and Host.Find cannot
        // reach its buttons until the panel is switched on.
        gm.gameOverUI = Obj("GameOverUI", null, false);
        gm.gameOverUI.tag = "GameOverUI";
        gm.goScoreText = Counter("GoScore", gm.gameOverUI);
        gm.goHighscoreText = Obj<Text>("GoHeading", gm.gameOverUI);
        gm.CoinValue = Counter("Coins", gm.gameOverUI).gameObject;
        // No action is passed, so Btn adds no listener to this button.
        Btn("PlayRewardAdBtn", gm.gameOverUI);
        Btn("ReviveCreditsBtn", gm.gameOverUI, gm.BuyReviveForCredits);
        Btn("RestartBtn", gm.gameOverUI, gm.RestartGame);
        Btn("MenuBtn", gm.gameOverUI, gm.MainMenu);
        Btn("ObjectivesBtn", gm.gameOverUI, gm.ShowObjectives);

        gm.pauseUI = Obj("PauseUI", null, false);
        Obj<Text>("PausedText", gm.pauseUI).text = "PAUSED";
        Btn("ResumeBtn", gm.pauseUI, gm.ResumeGame);
        // The pause panel repeats the game-over panel's RestartBtn, MenuBtn and ObjectivesBtn
        // names. While both panels are active, a click must pick a copy by index, as in "click
        // RestartBtn 2".
        Btn("RestartBtn", gm.pauseUI, gm.RestartGame);
        Btn("MenuBtn", gm.pauseUI, gm.MainMenu);
        Btn("ObjectivesBtn", gm.pauseUI, gm.ShowObjectives);
        gm.soundFxButton = Btn("SoundFxBtn", gm.pauseUI, gm.SoundFX);
        gm.soundFxButton.With<Image>();
        gm.bgAudioButton = Btn("BgAudioBtn", gm.pauseUI, gm.BgAudio);
        gm.bgAudioButton.With<Image>();
        // Built at the root rather than in the pause panel, so it stays active while the panels
        // are hidden.
        gm.pauseButton = Btn("PauseBtn", null, gm.PauseGame);

        gm.circularTimer = Obj<Image>("CircularTimer", null, false);
        gm.particleSys = Obj<ParticleSystem>("Particles");
        gm.gameText = Obj<Text>("GameText").With<Animator>().gameObject;
        gm.ObjectiveUI = Obj("ObjectiveUI");
        // Unlike the inactive panels, the objectives panel stays active and is hidden by a zero
        // scale, so its buttons remain findable and clickable while unseen.
        gm.ObjectiveUI.transform.localScale = Vector3.zero;
        Obj<TMP_Text>("ObjectivesTitle", gm.ObjectiveUI).text = "DAILY OBJECTIVES";
        // ObjectiveList must stay the panel's second child, after ObjectivesTitle, because
        // ObjectiveController.ShowDailyObjectives adds its entries under GetChild(1).
        Obj("ObjectiveList", gm.ObjectiveUI);
        Btn("ClaimBtn", gm.ObjectiveUI, gm.ClaimReward);
        Btn("ObjectivesOkBtn", gm.ObjectiveUI, gm.CloseObjectives);
        gm.RewardTxt = Obj<Text>("RewardTxt").gameObject;
        Obj<Image>("Indicator");

        UIController ui = Obj<UIController>("UIController");
        ui.With<CoinController>();
        // The UIController's Alert is this same objectives panel, which ShowDailyObjectives brings
        // in through ShowAlert.
        ui.Alert = gm.ObjectiveUI;

        ScoreManager score = Obj<ScoreManager>("ScoreManager");
        score.scoreText = Obj<Text>("Score");
        score.multiplierText = Obj<Text>("Multiplier");
        score.NewHighscoreLabel = Obj<Text>("NewHighscoreLabel", null, false).gameObject;
        score.NewHighscoreLabel.GetComponent<Text>().text = "NEW HIGHSCORE!";

        HealthManager health = Obj<HealthManager>("HealthManager");
        health.healthText = Obj<Text>("Health");
        health.healthSB = Obj<Scrollbar>("HealthBar");
        health.gm = gm;

        GridController grid = Obj<GridController>("GridController");
        grid.GridTop = Obj<MeshRenderer>("GridTop").gameObject;
        grid.GridBottom = Obj<MeshRenderer>("GridBottom").gameObject;
        grid.NormalColor = new Color(0, 0.6f, 1);
        grid.BossColor = new Color(1, 0, 0.4f);
        grid.DamageColor = new Color(1, 0, 0);
        grid.HealthColor = new Color(0, 1, 0);
        grid.GridOffColor = new Color(0, 0, 0);

        Generator generator = Obj<Generator>("Generator");
        generator.enemyPool = Pool("EnemyPool", Ship("Enemy"));
        generator.allyPool = Pool("AllyPool", Ship("Ally"));
        GameObject powerUp = Ship("PowerUp");
        powerUp.AddComponent<PowerUp>();
        Obj("HealthLook", powerUp);
        Obj("TimeLook", powerUp);
        generator.powerUpPool = Pool("PowerUpPool", powerUp);
        generator.minZ = 0;
        generator.maxZ = 10;
        generator.maxEnemyCount = 3;
        generator.spawnAllyCount = 5;
        generator.spawnPowerUpCount = 8;
        generator.bossFrigate1 = Boss1();
        generator.bossFrigate2 = Boss2();
        generator.bossFrigateInitSpawn1 = Obj("BossSpawn1");
        generator.bossFrigateInitSpawn2 = Obj("BossSpawn2");

        Obj("ObjectDestructionPoint").transform.position = new Vector3(8, 0, 0);
        Obj<AudioSource>("BackgroundAudio").Play();
        Obj<AudioSource>("WarningAudio");
        Obj<AudioSource>("BossFireSound");
        Obj<AudioSource>("ScoreCounterAudio");
        Obj<LineRenderer>("BossShot");
        GameObject bounds = Obj("BossTargetBoundaries");
        Obj("LeftBottom", bounds).transform.position = new Vector3(-6, -3, -5);
        Obj("LeftUp", bounds).transform.position = new Vector3(-6, 3, -5);
        Obj("RightUp", bounds).transform.position = new Vector3(6, 3, -5);
        Obj("RightBottom", bounds).transform.position = new Vector3(6, -3, -5);
        // As p0 to p3 of one cubic, these points give Bezier.GetPoint (0, 1, 15) at t = 0.5. Here
        // x is 0.125*(-4) + 0.375*(-2) + 0.375*2 + 0.125*4 = 0, and y is 0.125 + 1.5 - 0.75 +
        // 0.125 = 1.
        Obj<BezierCurve>("Boss2Spline").points = new[]
        {
            new Vector3(-4, 1, 15), new Vector3(-2, 4, 15), new Vector3(2, -2, 15), new Vector3(4, 1, 15)
        };
        Obj("PlayerTurret").transform.position = new Vector3(0, -4, -6);
        Obj<PlayerController>("PlayerController");
        TMP_Text fps = Obj<TMP_Text>("FPS");
        fps.With<FPScounter>().fps = fps;
        TurretPrefabs();
    }

    static Text Counter(string name, GameObject parent)
    {
        Text text = Obj<Text>(name, parent);
        text.text = "0";
        text.With<NumberCounter>().TextObj = text;
        return text;
    }

    /// <summary>A ship prefab that flies right: enemy, ally or power-up, tagged by its name.</summary>
    static GameObject Ship(string name)
    {
        GameObject ship = Engine.Asset(name);
        // The tag equals the name, and PlayerController.Shoot compares it with "Enemy", "Ally" and
        // "PowerUp" to decide what a hit does.
        ship.tag = name;
        ship.AddComponent<Rigidbody>();
        ship.AddComponent<AIMovement>();
        ship.AddComponent<ObjectDestroyer>();
        // Power-ups get no trail; Shoot calls TrailRenderer.Clear only on enemies and allies,
        // which have one.
        if (name != "PowerUp") ship.AddComponent<TrailRenderer>();
        // Physics.Raycast in Shoot hits this collider; without it a tap passes through the ship.
        ship.AddComponent<SphereCollider>();
        return ship;
    }

    static ObjectPooler Pool(string name, GameObject prefab)
    {
        ObjectPooler pool = Obj<ObjectPooler>(name);
        pool.pooledObject = prefab;
        pool.pooledAmount = 3;
        return pool;
    }

    /// <summary>
    /// Boss1: three sets of four turrets (Front, Left, Right), each with a gun holding one barrel,
    /// and fumes beside each turret. Each set spreads across the screen in the phase it fights in.
    /// </summary>
    static GameObject Boss1()
    {
        GameObject boss = Engine.Asset("Boss1");
        Boss1Movement movement = boss.AddComponent<Boss1Movement>();
        BossEffects(out movement.SystemFailingFx, out movement.ExplosionAnim);
        string[] sets = { "Front", "Left", "Right" };
        for (int s = 0; s < 3; s++)
            for (int i = 0; i < 4; i++)
            {
                // The Front set runs along z (-3, -1, 1, 3) at y 1.5, while Left and Right run
                // along x at y -1.5 and 0. For example, Left with i = 2 sits at (1, -1.5, 0).
                Vector3 at = s == 0 ? new Vector3(0, 1.5f, -3 + 2 * i) : new Vector3(-3 + 2 * i, s == 1 ? -1.5f : 0, 0);
                // The last argument numbers the fumes 1 to 12 across the sets, so no two share a
                // name; for example, Right (s = 2) with i = 3 gives Fumes12.
                BossTurret(boss, boss, "Boss1" + sets[s] + (i + 1), "Boss1" + sets[s] + "Barrel", at, s * 4 + i + 1).boss1Gun = (BossShipTurretController.Boss1Gun)s;
            }
        return boss;
    }

    /// <summary>Boss2: four turrets under its first child, fumes beside them on the hull.</summary>
    static GameObject Boss2()
    {
        GameObject boss = Engine.Asset("Boss2");
        Boss2Movement movement = boss.AddComponent<Boss2Movement>();
        boss.AddComponent<SplineWalker>();
        BossEffects(out movement.SystemFailingFx, out movement.ExplosionAnim);
        GameObject turrets = Obj("Turrets", boss);
        // Turrets sit under the Turrets child at x -3, -1, 1 and 3, with their fumes at the same
        // local positions on the hull. The two line up while Turrets stays at the hull's origin.
        for (int i = 0; i < 4; i++)
            BossTurret(turrets, boss, "Boss2Turret" + (i + 1), "Boss2Barrel", new Vector3(-3 + 2 * i, 0, 0), i + 1).boss = BossShipTurretController.Boss.Boss2;
        return boss;
    }

    static BossShipTurretController BossTurret(GameObject parent, GameObject hull, string name, string barrel, Vector3 at, int fumes)
    {
        GameObject turret = Obj(name, parent);
        turret.transform.localPosition = at;
        turret.AddComponent<SphereCollider>();
        Obj(barrel, Obj("Gun", turret));
        // The smoke belongs to the hull rather than the turret, so Destroy on a turret in
        // PlayerController.Shoot leaves its fumes in place.
        ParticleSystem smoke = Obj<ParticleSystem>("Fumes" + fumes, hull);
        smoke.transform.localPosition = at;
        smoke.With<BossTurretFumesAnimator>().Turret = turret;
        return turret.AddComponent<BossShipTurretController>();
    }

    static void BossEffects(out GameObject systemFailing, out GameObject explosion)
    {
        systemFailing = Engine.Asset("BossAboutToDie(PE)");
        systemFailing.AddComponent<ParticleSystem>();
        explosion = Engine.Asset("Explosion2");
        explosion.AddComponent<Animator>();
        explosion.AddComponent<AudioSource>();
    }
}
