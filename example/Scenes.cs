/*
 * Registers a builder for each scene name and rebuilds that scene from scratch when it loads.
 * Every builder first calls Persistent, then creates objects with Obj, Btn and Anim and stores
 * them in the fields and click listeners of the scripts it adds. Obj and Obj<T> set the name,
 * parent and start state, and With adds a further component to an existing object. CardShop,
 * Sparkle and TurretPrefabs build pieces that builders reuse.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code, as Unity would load them from its scene files: the names,
/// components, Inspector values and button wiring that the scripts expect. Art stays blank.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        // These names are the keys for Engine.LoadScene, including Logo's loadLevel "Main_Menu2"
        // and the Host's "scene" command, so they must match exactly.
        Engine.RegisterScene("Logo", Logo);
        Engine.RegisterScene("Main_Menu2", MainMenu2);
        Engine.RegisterScene("Highscore", Highscore);
        Engine.RegisterScene("OptionsMenu", OptionsMenu);
        Engine.RegisterScene("Benchmark03", Benchmark03);
        Engine.RegisterScene("Customizer", Customizer);
        Engine.RegisterScene("CardSimulator", CardSimulator);
        Engine.RegisterScene("Game", Game);
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // With worldPositionStays false, the child keeps its local values: it starts at the
        // parent's origin, and any later localPosition is relative to the parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // The active state is set before Obj<T> adds its component, so on an inactive object the
        // added script's Awake waits until the object is switched on.
        go.SetActive(active);
        return go;
    }

    static T Obj<T>(string name, GameObject parent = null, bool active = true) where T : Component
        => Obj(name, parent, active).AddComponent<T>();

    static Button Btn(string name, GameObject parent, params UnityAction[] onClick)
    {
        Button button = Obj<Button>(name, parent);
        // Listeners run in the order passed, so each main menu button calls ButtonClick before its
        // menu action.
        foreach (UnityAction action in onClick) button.onClick.AddListener(action);
        return button;
    }

    static GameObject Anim(string name, GameObject parent = null) => Obj<Animator>(name, parent).gameObject;

    /// <summary>
    /// Adds to the component's own GameObject and returns the new component, which is why callers
    /// end with .gameObject when they need the object.
    /// </summary>
    static T With<T>(this Component c) where T : Component => c.gameObject.AddComponent<T>();

    /// <summary>The objects that every scene holds; each keeps its first copy across scenes.</summary>
    static void Persistent()
    {
        Obj<DataController>("DataController");
        Obj<ReportController>("ReportController");
        // ObjectiveController's Awake destroys every copy after the first one ever created, so
        // from the second scene on this call leaves no new object behind.
        Obj<ObjectiveController>("ObjectiveController");
        AudioManager audio = Obj<AudioManager>("AudioManager");
        // The four audio sources are children of the AudioManager's object, so they move with it.
        audio.ButtonClickAudio = Obj<AudioSource>("ButtonClickAudio", audio.gameObject);
        audio.MenuAudio = Obj<AudioSource>("MenuAudio", audio.gameObject);
        audio.UnlockAudio = Obj<AudioSource>("UnlockAudio", audio.gameObject);
        audio.InsufficientCreditsAudio = Obj<AudioSource>("InsufficientCreditsAudio", audio.gameObject);
        Obj<GoogleMobileAdsController>("GoogleMobileAdsController");
        Obj<TurretSwitcher>("TurretSwitcher");
    }

    static void Logo()
    {
        Persistent();
        LogoSceneController logo = Obj<LogoSceneController>("LogoSceneController");
        logo.SplashImage = Obj<Image>("SplashImage");
        logo.loadLevel = "Main_Menu2";
    }

    static void MainMenu2()
    {
        Persistent();
        MainMenu menu = Obj<MainMenu>("MainMenu");
        MainMenuAnimator anim = Obj<MainMenuAnimator>("MainMenuAnimator");
        anim.mainmenuBack = Anim("MainmenuBack");
        anim.mainmenuBack1 = Anim("MainmenuBack1");
        anim.mainmenuBack2 = Anim("MainmenuBack2");
        anim.mainmenuBack3 = Anim("MainmenuBack3");
        // The same Title object is shared by the animator and the menu.
        anim.title = menu.Title = Anim("Title");
        anim.helpGuide = Anim("HelpGuide");
        anim.buttons = Anim("Buttons");
        menu.Logo = Anim("Logo");
        // Each main menu button passes its own index, 0 to 3, to ButtonClick.
        menu.ButtonPlay = Btn("ButtonPlay", anim.buttons, () => anim.ButtonClick(0), menu.LoadGame).With<Animator>().gameObject;
        menu.ButtonCustomizer = Btn("ButtonCustomizer", anim.buttons, () => anim.ButtonClick(1), menu.Customizer).With<Animator>().gameObject;
        menu.ButtonScore = Btn("ButtonScore", anim.buttons, () => anim.ButtonClick(2), menu.Highscore).With<Animator>().gameObject;
        menu.ButtonSettings = Btn("ButtonSettings", anim.buttons, () => anim.ButtonClick(3), menu.Options).With<Animator>().gameObject;
        menu.PopUp = Obj("PopUp", null, false);
        Obj<Text>("RateText", menu.PopUp).text = "Enjoying the game? Rate us!";
        Btn("RateBtn", menu.PopUp, menu.Rate);
        Btn("LaterBtn", menu.PopUp, menu.Later);
    }

    static void Highscore()
    {
        Persistent();
        HighscoreMenu menu = Obj<HighscoreMenu>("HighscoreMenu");
        HighscoreAnimator anim = Obj<HighscoreAnimator>("HighscoreAnimator");
        anim.animObj = Anim("HighscorePanel");
        // Ten slots, Highscore0 to Highscore9, all under the animated panel.
        menu.highscoreUIList = new GameObject[10];
        for (int i = 0; i < 10; i++) menu.highscoreUIList[i] = Obj<Text>("Highscore" + i, anim.animObj).gameObject;
        // The reset prompt is one hidden object shared by the menu and the animator.
        menu.resetMessage = anim.resetMessage = Obj("ResetMessage", null, false);
        Obj<Text>("ResetText", menu.resetMessage).text = "Reset all highscores?";
        Btn("YesBtn", menu.resetMessage, menu.ResetConfirm);
        Btn("NoBtn", menu.resetMessage, menu.ResetDecline);
        Btn("ResetBtn", null, menu.ResetHighscore);
        Btn("BackBtn", null, menu.BackToMain);
    }

    static void OptionsMenu()
    {
        Persistent();
        MenuController options = Obj<MenuController>("MenuController");
        Text title = Obj<Text>("OptionsTitle", null, false);
        title.text = "OPTIONS";
        options.title = title.gameObject;
        options.image = Obj<Image>("OptionsImage", null, false).gameObject;
        GameObject[] buttons = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // The five option buttons start hidden, with names and labels numbered 1 to 5.
            buttons[i] = Obj<Button>("OptionsButton" + (i + 1), null, false).gameObject;
            Obj<Text>("OptionsButtonText" + (i + 1), buttons[i]).text = "Option " + (i + 1);
        }
        options.button1 = buttons[0];
        options.button2 = buttons[1];
        options.button3 = buttons[2];
        options.button4 = buttons[3];
        options.button5 = buttons[4];
        Btn("MenuBtn", null, options.openPage);
        UIController ui = Obj<UIController>("UIController");
        ui.With<CoinController>();
        Btn("BackBtn", null, ui.BackToMain);
    }

    static void Benchmark03()
    {
        Persistent();
        TMPro.Examples.Benchmark03 benchmark = Obj<TMPro.Examples.Benchmark03>("Benchmark03");
        benchmark.SpawnType = 0;
        benchmark.NumberOfNPC = 12;
    }

    /// <summary>The Shop's card draw, with the weights that the Customizer's Inspector holds.</summary>
    static GameObject CardShop()
    {
        RandomCardGenerator generator = Obj<RandomCardGenerator>("Shop");
        // The three rarity weights add up to 100, and the three repetition weights are all 50.
        generator.CommonWeightRarity = 60;
        generator.UncmmonWeightRarity = 30;
        generator.RareWeightRarity = 10;
        generator.CommonWeightRepition = 50;
        generator.UncmmonWeightRepition = 50;
        generator.RareWeightRepition = 50;
        return generator.gameObject;
    }

    static void CardSimulator()
    {
        Persistent();
        // The returned object is not kept here.
        CardShop();
        Obj<RandomCardSimulator>("RandomCardSimulator").Interval = 2;
    }

    /// <summary>
    /// A blank turret prefab for each card of the shipped TurretCards.json, registered as
    /// Resources "TurretPrefabs/PrefabName": body, mount and gun down the chain of first children.
    /// </summary>
    static void TurretPrefabs()
    {
        // Resources.Load returns null when the asset is missing, and then cards.text throws.
        TextAsset cards = Resources.Load<TextAsset>("ConfigFiles/TurretCards");
        foreach (Card card in JsonUtility.FromJson<CardListContainer>(cards.text).Cards)
        {
            GameObject turret = Engine.Asset(card.PrefabName);
            // The innermost call runs first, so Body is made under the turret, Mount under Body
            // and Gun under Mount.
            Obj("Gun", Obj("Mount", Obj("Body", turret)));
            Engine.RegisterResource("TurretPrefabs/" + card.PrefabName, turret);
        }
    }

    static void Customizer()
    {
        Persistent();
        UIController ui = Obj<UIController>("UIController");
        ui.With<CoinController>();
        ui.Alert = Obj("Alert");
        // Both alerts stay active and are hidden by a zero scale, like the objectives panel in the
        // Game scene.
        ui.Alert.transform.localScale = Vector3.zero;
        Obj<TMP_Text>("AlertText", ui.Alert);
        Btn("OkBtn", ui.Alert, ui.OkBtnPressed);
        ui.AdbusterAlert = Obj("AdbusterAlert");
        ui.AdbusterAlert.transform.localScale = Vector3.zero;
        Obj<TMP_Text>("AdbusterText", ui.AdbusterAlert).text = "Remove ads?";
        Btn("AdbusterConfirmBtn", ui.AdbusterAlert, ui.ConfirmAdbusterPurchase);
        Obj<TMP_Text>("CreditsValue");
        Btn("BackBtn", null, ui.BackToMain);

        CardListController grid = Obj<CardListController>("GridPanel");
        grid.ContentPanel = Obj<GridLayoutGroup>("Content", grid.gameObject).gameObject;
        grid.TurretCardPrefab = Engine.Asset("TurretCard");
        grid.TurretCardPrefab.AddComponent<Image>();
        // CardController is added while the arguments are evaluated, so its ActivateCard becomes
        // the click listener of the Button on the same prefab.
        grid.TurretCardPrefab.AddComponent<Button>().onClick.AddListener(grid.TurretCardPrefab.AddComponent<CardController>().ActivateCard);
        Obj<Image>("Icon", grid.TurretCardPrefab);
        Obj<TMP_Text>("Name", grid.TurretCardPrefab);
        grid.ShopCardPrefab = Engine.Asset("ShopCard");
        grid.ShopCardPrefab.AddComponent<Image>();
        grid.ShopCardPrefab.AddComponent<Button>();
        grid.ShopCardPrefab.AddComponent<ShopCardController>();
        Obj<Image>("Icon", grid.ShopCardPrefab);
        Obj<TMP_Text>("Name", grid.ShopCardPrefab);
        Obj("CoinBack", grid.ShopCardPrefab, false);
        Obj<TMP_Text>("Price", grid.ShopCardPrefab);

        CustomizerController customizer = Obj<CustomizerController>("CustomizerController");
        GameObject shopObject = CardShop();
        ShopController shop = shopObject.AddComponent<ShopController>();
        shopObject.AddComponent<CoinController>();
        Obj<ButtonToggleGroup>("ButtonToggleGroup").Buttons = new[]
        {
            Btn("CustomisationBtn", null, customizer.OpenCustomization),
            Btn("ShopBtn", null, shop.OpenShop)
        };
        Btn("ConfirmBtn", null, customizer.ConfirmCustomization);
        shop.Turret = Obj("PlayerTurret");
        shop.RareSparkle = Sparkle("RareSparkle");
        shop.UncommonSparkle = Sparkle("UncommonSparkle");
        shop.CommonSparkle = Sparkle("CommonSparkle");
        shop.CardUnlockerPanel = Obj("CardUnlockerPanel", null, false);
        shop.RandomCard = Obj("RandomCard", shop.CardUnlockerPanel);
        // The random card is scaled to zero inside an already inactive panel, so it stays unseen
        // even once the panel is switched on.
        shop.RandomCard.transform.localScale = Vector3.zero;
        shop.RandomCard.AddComponent<PopUpAnimation>();
        GameObject face = Obj<Image>("CardFace", shop.RandomCard).gameObject;
        Obj<Image>("CardIcon", face);
        Obj<TMP_Text>("CardName", face);
        shop.CardStatus = Obj<TMP_Text>("CardStatus", shop.CardUnlockerPanel).gameObject;
        Btn("CardOkBtn", shop.CardUnlockerPanel, shop.Ok);
        Obj<PurchasingManager>("PurchasingManager");
        TurretPrefabs();
    }

    static GameObject Sparkle(string name)
    {
        // Returns a hidden parent holding two particle systems, e.g. RareSparkleParticles1 and
        // RareSparkleParticles2.
        GameObject sparkle = Obj(name, null, false);
        Obj<ParticleSystem>(name + "Particles1", sparkle);
        Obj<ParticleSystem>(name + "Particles2", sparkle);
        return sparkle;
    }
}
