/*
 * Picks one random turret card in three draws: a rarity from the rarity weights, then whether to
 * give a locked or an unlocked card from the new-card weights, then an even pick inside that
 * group. GetCard first refills TurretCards. It reads either TurretCards.json, with the card of Id
 * 1 removed, or the copy kept in PlayerPrefs under "SimJSON", which the first such call writes
 * from the file. Only the stored path recomputes the Total and Locked counts shown in the
 * inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomCardGenerator : MonoBehaviour
{
    /// <summary>
    /// Used as the exclusive upper bound of Random.Range, so every draw is an integer from 0 to 100
    /// inclusive.
    /// </summary>
    int TotalWeight = 101;
    /// <summary>
    /// Replaced on every GetCard call, so it only holds the list loaded by the latest draw.
    /// </summary>
    List<Card> TurretCards;


    [Header("Chance of rarity (Must adds up to 100)")]
    public int CommonWeightRarity;
    public int UncmmonWeightRarity;
    public int RareWeightRarity;

    [Header("Chance of new card (Must adds up to 100)")]
    public int CommonWeightRepition;
    public int UncmmonWeightRepition;
    public int RareWeightRepition;


    [Header("Card Statistics")]
    public int TotalCommons;
    public int LockedCommons;
    public int TotalUncommons;
    public int LockedUncommons;
    public int TotalRares;
    public int LockedRares;

    // Start is called before the first frame update
    void Start()
    {
        TurretCards = new List<Card>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// False until the first stored-copy draw. After that, stored-copy draws read "SimJSON" instead
    /// of the file, so unlocks written there carry over between draws.
    /// </summary>
    bool UseStoredJSON;
    private void GetAllTurretCards()
    {
        if (UseStoredJSON)
        {
            TurretCards = JsonUtility.FromJson<CardListContainer>(PlayerPrefs.GetString("SimJSON")).Cards;
        }
        else
        {
            // Get Cards From Orginal JSON File
            DataController DataCtrl = GameObject.Find("DataController").GetComponent<DataController>();
            CardListContainer CardsJSON = DataCtrl.LoadGameDataFromFile<CardListContainer>("TurretCards.json");
            TurretCards = CardsJSON.Cards;

            // Save cards List to player prefs for later use
            PlayerPrefs.SetString("SimJSON", JsonUtility.ToJson(CardsJSON));
            UseStoredJSON = true;
        }
        // Type is matched against the enum name's text, so the JSON's type strings must equal
        // those names exactly, case included.
        TotalCommons = TurretCards.FindAll(c => c.Type == CardType.common.ToString()).Count;
        TotalUncommons = TurretCards.FindAll(c => c.Type == CardType.uncommon.ToString()).Count;
        TotalRares = TurretCards.FindAll(c => c.Type == CardType.rare.ToString()).Count;
        LockedCommons = TurretCards.FindAll(c => c.Type == CardType.common.ToString() && c.Unlocked == false).Count;
        LockedUncommons = TurretCards.FindAll(c => c.Type == CardType.uncommon.ToString() && c.Unlocked == false).Count;
        LockedRares = TurretCards.FindAll(c => c.Type == CardType.rare.ToString() && c.Unlocked == false).Count;
    }

    public void GetAllTurretCardsFromFile()
    {
        DataController DataCtrl = GameObject.Find("DataController").GetComponent<DataController>();
        CardListContainer CardsJSON = DataCtrl.LoadGameDataFromFile<CardListContainer>("TurretCards.json");
        TurretCards = CardsJSON.Cards;
        // Reloaded on every call, so the Unlocked flags come straight from the file. This path
        // leaves the Total and Locked counters unchanged.
        TurretCards.Remove(TurretCards.Find(c => c.Id == 1));
    }

    /// <summary>
    /// Rarity is never null here, so the returned card always comes from SelectCard and the empty
    /// Card built above is discarded. The shop draws from the file; a simulation draws from the
    /// stored "SimJSON" copy.
    /// </summary>
    public Card GetCard(bool fromStoredCopy = false)
    {
        if (fromStoredCopy)
            GetAllTurretCards();
        else
            GetAllTurretCardsFromFile();

        // Randomize Rarity
        CardType? RandomCardRarity = SelectRarity();

        Card Card = new Card();

        if (RandomCardRarity != null)
        {
            bool newCard = UnlockNewCard(RandomCardRarity);

            if (newCard)
            {
                // Select a non unlocked card
                Card = SelectCard(RandomCardRarity, false);
            }
            else
            {
                // Select a repeated card 
                Card = SelectCard(RandomCardRarity, true);
            }
        }
        return Card;
    }

    /// <summary>
    /// Randomize each card rarity
    /// </summary>
    CardType? SelectRarity()
    {
        // With weights 60/30/10, values 1–60 give common, 61–90 give uncommon, and 0 or 91–100
        // give rare. Rare is simply whatever the first two ranges miss.
        int RandomValue = Random.Range(0, TotalWeight);
        CardType? CardRarity = null;

        if (RandomValue > 0 && RandomValue <= CommonWeightRarity)
        {
            CardRarity = CardType.common;
        }
        else if (RandomValue > CommonWeightRarity && RandomValue <= UncmmonWeightRarity + CommonWeightRarity)
        {
            CardRarity = CardType.uncommon;
        }
        else
        {
            CardRarity = CardType.rare;
        }

        return CardRarity;
    }

    bool UnlockNewCard(CardType? rarity)
    {
        bool unlockNewCard;
        // True from IsRepitionOn means a repeat, so it is inverted here into "give a new card".
        if (IsRepitionOn(rarity))
        {
            unlockNewCard = false;
        }
        else
        {
            unlockNewCard = true;
        }
        return unlockNewCard;
    }

    bool IsRepitionOn(CardType? rarity)
    {
        // With CommonWeightRepition 70, values 1–70 of the 101 possible return false, meaning a
        // new card. Any rarity that is neither common nor uncommon uses the rare weight.
        int RandomValue = Random.Range(0, TotalWeight);
        bool IsRepitionOn = true;

        if (rarity == CardType.common)
        {
            if (RandomValue > 0 && RandomValue <= CommonWeightRepition)
            {
                IsRepitionOn = false;
            }
        }
        else if (rarity == CardType.uncommon)
        {
            if (RandomValue > 0 && RandomValue <= UncmmonWeightRepition)
            {
                IsRepitionOn = false;
            }
        }
        else if (RandomValue > 0 && RandomValue <= RareWeightRepition)
        {
            IsRepitionOn = false;
        }

        return IsRepitionOn;
    }

    /// <summary>
    /// Select a random card
    /// </summary>
    Card SelectCard(CardType? rarity, bool isRepitionOn)
    {
        Card card = new Card();
        List<Card> CardPool = new List<Card>();

        if (rarity == CardType.common)
        {
            CardPool = TurretCards.FindAll(c => c.Type == CardType.common.ToString());
        }
        else if (rarity == CardType.uncommon)
        {
            CardPool = TurretCards.FindAll(c => c.Type == CardType.uncommon.ToString());
        }
        else
        {
            CardPool = TurretCards.FindAll(c => c.Type == CardType.rare.ToString());
        }

        if (isRepitionOn)
        {
            // When the wanted group is empty, the other group of the same rarity is used instead,
            // so a draw still returns a card once every card is unlocked.
            List<Card> Unlockedcards = CardPool.FindAll(c => c.Unlocked == true);
            if (Unlockedcards.Count == 0)
            {
                CardPool = CardPool.FindAll(c => c.Unlocked == false);
            }
            else
            {
                CardPool = Unlockedcards;
            }
        }
        else
        {
            List<Card> LockedCards = CardPool.FindAll(c => c.Unlocked == false);
            if (LockedCards.Count == 0)
            {
                CardPool = CardPool.FindAll(c => c.Unlocked == true);
            }
            else
            {
                CardPool = LockedCards;
            }
        }

        // Random.Range with ints excludes the upper bound, so the index stays within the pool. The
        // list must hold at least one card of the chosen rarity for the index to be valid.
        int selection = Random.Range(0, CardPool.Count);
        return CardPool[selection];
    }
}
