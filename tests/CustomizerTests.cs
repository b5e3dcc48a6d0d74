/*
 * Drives the turret customizer through a scripted world. Each test resets it with World.Fresh,
 * then issues text commands such as scene, click and wait. It checks on-screen text, object
 * scales, PlayerPrefs and the JSON files the game writes. The helpers read and rewrite
 * TurretCards.json through the scene's DataController, so a test can unlock a card before the
 * scene builds its grid. Several tests finish by asserting Engine.Errors is empty, so any error
 * logged during the run fails them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class CustomizerTests
{
    /// <summary>
    /// Tint expected on the selected card's Image; an unselected card is expected to be
    /// Color.white.
    /// </summary>
    static readonly Color Highlight = new Color32(0x5C, 0xFF, 0xD0, 0xFF);

    /// <summary>
    /// Looked up on every access, so it follows whichever DataController the current scene holds
    /// after a reset or scene change.
    /// </summary>
    static DataController Data => Object.FindObjectOfType<DataController>();

    /// <summary>
    /// Reads the list from disk on every call, so assertions see what the game last saved rather
    /// than an earlier copy.
    /// </summary>
    static List<Card> Cards() => Data.LoadGameDataFromFile<CardListContainer>("TurretCards.json").Cards;

    /// <summary>
    /// Read-modify-write of the whole file: load every card, flag one by Id, then overwrite the
    /// file. An id with no card makes Find return null and the assignment throw.
    /// </summary>
    static void Unlock(int id)
    {
        List<Card> cards = Cards();
        cards.Find(c => c.Id == id).Unlocked = true;
        Data.OverwriteGameDataToFile(new CardListContainer(cards), "TurretCards.json");
    }

    /// <summary>
    /// Matches exact object names across all Transforms; FindObjectsOfType skips inactive objects,
    /// so hidden cards are not counted.
    /// </summary>
    static GameObject[] Active(string name) => Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray();

    /// <summary>
    /// Comma-joined names of PlayerTurret's direct children, so a preview holding exactly one model
    /// reads as that single name, e.g. "Turret1(Clone)".
    /// </summary>
    static string Preview() => string.Join(",", World.Get<Transform>("PlayerTurret").Cast<Transform>().Select(t => t.name));

    [Fact]
    public void GridHighlightsTheSavedTurretMovesWithATapAndConfirmSavesIt()
    {
        World.Fresh();
        // Unlocking card 3 before the scene loads makes the grid build with two cards, Sentinel
        // and Lancer.
        Unlock(3);
        PlayerPrefs.SetInt("Coins", 42);
        World.Do("scene Customizer");
        World.Do("wait 0.2");
        Assert.Equal("42", World.Get<TMP_Text>("CreditsValue").text);
        GameObject[] cards = Active("TurretCard(Clone)");
        // GetChild(1) of each card is expected to hold its name label.
        Assert.Equal(new[] { "Sentinel", "Lancer" }, cards.Select(c => c.transform.GetChild(1).GetComponent<TMP_Text>().text));
        // Before any tap, the saved turret's card is highlighted and Turret1 is previewed.
        Assert.Equal(Highlight, cards[0].GetComponent<Image>().color);
        Assert.Equal("Turret1(Clone)", Preview());

        // The trailing 2 picks the second matching card, Lancer, which swaps the highlight and the
        // preview.
        World.Do("click TurretCard(Clone) 2");
        World.Do("wait 0.2");
        Assert.Equal(Color.white, cards[0].GetComponent<Image>().color);
        Assert.Equal(Highlight, cards[1].GetComponent<Image>().color);
        Assert.Equal("Turret3(Clone)", Preview());
        Assert.Equal(Vector3.one, GameObject.Find("Turret3(Clone)").transform.localScale);

        World.Do("click ConfirmBtn");
        World.Do("wait 0.2");
        // Confirm stores the chosen Card as JSON in Turret.json; only its Id is checked.
        Assert.Equal(3, JsonUtility.FromJson<Card>(World.Data("Turret.json")).Id);
        Assert.Equal("Turret has been changed..", World.Get<TMP_Text>("AlertText").text);
        // Alert visibility is read from its x scale: 1 while shown, 0 once OK is clicked.
        Assert.Equal(1f, World.Get<Transform>("Alert").localScale.x);
        World.Do("click OkBtn");
        World.Do("wait 0.2");
        Assert.Equal(0f, World.Get<Transform>("Alert").localScale.x);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShopTabSwapsTheGridToShopCardsAndBack()
    {
        // With no extra unlocks, only the default card is in the grid, as the Single check after
        // returning shows.
        World.Fresh("Customizer");
        Button shopBtn = World.Get<Button>("ShopBtn");
        World.Do("click ShopBtn");
        // Shop cards use a 425x600 cell; turret cards use 200x275.
        Assert.Equal(new Vector2(425, 600), World.Get<GridLayoutGroup>("Content").cellSize);
        Assert.Empty(Active("TurretCard(Clone)"));
        Assert.Equal(2, Active("ShopCard(Clone)").Length);
        // The active tab is marked by its normalColor taking the highlightedColor, and leaving the
        // tab sets it back to pressedColor.
        Assert.Equal(shopBtn.colors.highlightedColor, shopBtn.colors.normalColor);

        World.Do("click CustomisationBtn");
        Assert.Equal(new Vector2(200, 275), World.Get<GridLayoutGroup>("Content").cellSize);
        Assert.Single(Active("TurretCard(Clone)"));
        Assert.Empty(Active("ShopCard(Clone)"));
        Assert.Equal(shopBtn.colors.pressedColor, shopBtn.colors.normalColor);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CardUnlockerSpendsAHundredCoinsAndPopsANewOrRepeatedCard()
    {
        World.Fresh("Customizer");
        // 150 coins covers exactly one 100-coin draw, leaving 50, so the second attempt further
        // down is refused.
        PlayerPrefs.SetInt("Coins", 150);
        PlayerPrefs.SetInt("SoundFX", 1);
        // Seeded so the drawn card is the same on every run.
        Random.InitState(7);
        World.Do("click ShopBtn");
        World.Do("click ShopCard(Clone) 1");
        World.Do("wait 0.2");
        Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("50", World.Get<TMP_Text>("CreditsValue").text);
        Transform card = World.Get<Transform>("RandomCard");
        Assert.Equal(1f, card.localScale.x);
        Card drawn = Cards().Find(c => c.Name == World.Get<TMP_Text>("CardName").text);
        // Card 1 starts unlocked and the status must read New!, so the draw has to land on a card
        // that was locked.
        Assert.NotEqual(1, drawn.Id);
        // The sparkle effect follows the drawn card's Type: common, uncommon, and anything else
        // falls to rare.
        string sparkle = drawn.Type == "common" ? "CommonSparkle" : drawn.Type == "uncommon" ? "UncommonSparkle" : "RareSparkle";
        Assert.True(World.Get<ParticleSystem>(sparkle + "Particles1").isPlaying);
        Assert.Equal("New!", World.Get<TMP_Text>("CardStatus").text);
        Assert.True(drawn.Unlocked);
        // Each purchase counts once in the daily report's TurretUnlockerBuys.
        Assert.Equal(1, Object.FindObjectOfType<ReportController>().GetDailyReportValue(ReportFields.TurretUnlockerBuys));

        World.Do("click CardOkBtn");
        // GameObject.Find returns null for inactive objects, so these checks show the panel and
        // the sparkle were deactivated.
        Assert.False(GameObject.Find("CardUnlockerPanel"));
        Assert.False(GameObject.Find(sparkle));
        Assert.Equal(0f, card.localScale.x);
        World.Do("click CustomisationBtn");
        // The grid now holds the default card plus the one just unlocked.
        Assert.Equal(2, Active("TurretCard(Clone)").Length);

        AudioSource insufficient = World.Get<AudioSource>("InsufficientCreditsAudio");
        // Captured before the second attempt so only the refusal sound is counted.
        int plays = insufficient.plays;
        World.Do("click ShopBtn");
        World.Do("click ShopCard(Clone) 1");
        Assert.Equal(plays + 1, insufficient.plays);
        Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
        Assert.False(GameObject.Find("CardUnlockerPanel"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DrawsFollowTheRarityAndRepeatRules()
    {
        World.Fresh("Customizer");
        RandomCardGenerator generator = World.Get<RandomCardGenerator>("Shop");
        // With common rarity weight 100, at least 45 of 50 draws are expected to be common, and
        // each common one is card 2, unlocked just above.
        Unlock(2);
        generator.CommonWeightRarity = 100;
        generator.CommonWeightRepition = 0;
        List<Card> draws = Enumerable.Range(0, 50).Select(i => generator.GetCard()).ToList();
        Assert.InRange(draws.Count(c => c.Type == "common"), 45, 50);
        Assert.All(draws.FindAll(c => c.Type == "common"), c => Assert.Equal(2, c.Id));
        generator.CommonWeightRepition = 100;
        // Zeroing the common and uncommon rarity weights leaves only rares, checked over 20 draws.
        generator.CommonWeightRarity = 0;
        generator.UncmmonWeightRarity = 0;
        for (int i = 0; i < 20; i++) Assert.Equal("rare", generator.GetCard().Type);
    }

    [Fact]
    public void AdRemovalAsksTheStoreAndOnlyAPaidAnswerRemovesAds()
    {
        // Starts on the main menu and loads Customizer from there, instead of starting in it.
        World.Fresh("Main_Menu2");
        World.Do("scene Customizer");
        World.Do("click ShopBtn");
        // The second shop card is the ad-removal offer, which opens AdbusterAlert.
        World.Do("click ShopCard(Clone) 2");
        World.Do("wait 0.2");
        Assert.Equal(1f, World.Get<Transform>("AdbusterAlert").localScale.x);
        // With the store at its default answer, confirming closes the alert but leaves AdBuster at
        // 0 and the offer card clickable.
        World.Do("click AdbusterConfirmBtn");
        World.Do("wait 0.2");
        Assert.Equal(0f, World.Get<Transform>("AdbusterAlert").localScale.x);
        Assert.Equal(0, PlayerPrefs.GetInt("AdBuster"));
        Assert.True(Host.Find("ShopCard(Clone)", 2).GetComponent<Button>().interactable);

        // AnswerPaid(false) sits in finally so a throwing click cannot leave the store answering
        // paid for later tests.
        Store.AnswerPaid(true);
        try { World.Do("click AdbusterConfirmBtn"); }
        finally { Store.AnswerPaid(false); }
        World.Do("wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("AdBuster"));
        // After a paid answer, AdBuster becomes 1 and the offer card is disabled.
        Assert.False(Host.Find("ShopCard(Clone)", 2).GetComponent<Button>().interactable);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BackReturnsToTheMainMenu()
    {
        World.Fresh("Customizer");
        World.Do("click BackBtn");
        World.Do("wait 0.2");
        Assert.Equal("Main_Menu2", World.Scene);
    }

    [Fact]
    public void CardFileCallsAppendReplaceAndRemoveByIdAndAMissingFileLoadsAsNothing()
    {
        World.Fresh();
        // Appending assigns the next Id: the file holds eight cards, so the new one gets 9.
        Assert.True(Data.WriteGameDataToFile(new Card { Name = "Extra", Type = "rare" }, "TurretCards.json"));
        Assert.Equal(9, Cards().Last().Id);
        // Update replaces the card whose Id matches; Id 4 sits at index 3.
        Assert.True(Data.UpdateGameDataFile(new Card { Id = 4, Name = "Renamed", Type = "uncommon", Unlocked = true }, "TurretCards.json"));
        Assert.Equal(("Renamed", true), (Cards()[3].Name, Cards()[3].Unlocked));
        // Removing id 2 keeps the remaining cards in order and does not renumber them.
        Assert.True(Data.RemoveGameDataFromFile<Card>(2, "TurretCards.json"));
        Assert.Equal(new[] { 1, 3, 4, 5, 6, 7, 8, 9 }, Cards().Select(c => c.Id));

        // A missing file loads as null, and update and remove return false; only a write creates
        // the file, and its first card gets Id 1.
        Assert.Null(Data.LoadGameDataFromFile<CardListContainer>("Missing.json"));
        Assert.False(Data.UpdateGameDataFile(new Card { Id = 1 }, "Missing.json"));
        Assert.False(Data.RemoveGameDataFromFile<Card>(1, "Missing.json"));
        Assert.True(Data.WriteGameDataToFile(new Card { Name = "First" }, "Missing.json"));
        Assert.Equal(1, Data.LoadGameDataFromFile<CardListContainer>("Missing.json").Cards.Single().Id);
        // After the only card is removed, the next write gets Id 1 again.
        Assert.True(Data.RemoveGameDataFromFile<Card>(1, "Missing.json"));
        Assert.True(Data.WriteGameDataToFile(new Card { Name = "Again" }, "Missing.json"));
        Assert.Equal(1, Data.LoadGameDataFromFile<CardListContainer>("Missing.json").Cards.Single().Id);
        // Deleted so the created file does not carry into other tests.
        File.Delete(Path.Combine(World.DataPath, "Missing.json"));
    }

    [Fact]
    public void SimulatorDrawsEveryIntervalFromTheStoredCopyUntilNothingIsLocked()
    {
        World.Fresh("CardSimulator");
        RandomCardSimulator sim = World.Get<RandomCardSimulator>("RandomCardSimulator");
        // One draw has run at start and a second after about 2 s.
        Assert.Equal(1, sim.Runs);
        World.Do("wait 2.1");
        Assert.Equal(2, sim.Runs);
        // 300 s is expected to exhaust every locked card, after which 10 more seconds add no runs.
        World.Do("wait 300");
        int runs = sim.Runs;
        World.Do("wait 10");
        Assert.Equal(runs, sim.Runs);
        // Each run lands in exactly one of six counters: old or new, per rarity.
        Assert.Equal(runs, sim.CommonOld + sim.CommonNew + sim.UncommonOld + sim.UncommonNew + sim.RareOld + sim.RareNew);
        // New draws per rarity are 2, 3 and 2: the totals 3, 3 and 2 minus the one common that
        // starts unlocked.
        Assert.Equal((2, 3, 2), (sim.CommonNew, sim.UncommonNew, sim.RareNew));
        Assert.Equal(0, sim.LockedCommons + sim.LockedUncommons + sim.LockedRares);
        RandomCardGenerator generator = World.Get<RandomCardGenerator>("Shop");
        Assert.Equal((3, 3, 2), (generator.TotalCommons, generator.TotalUncommons, generator.TotalRares));
        // The simulator works on a stored copy, so the real card file still has only its one
        // unlocked card.
        Assert.Single(Cards().FindAll(c => c.Unlocked));
        Assert.Empty(Engine.Errors);
    }
}
