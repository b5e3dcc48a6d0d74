/*
 * Runs the card generator over and over with its stored copy, waiting Interval seconds between
 * draws. It counts how many drawn cards of each rarity were new or already unlocked. After each
 * draw it marks the card unlocked in "SimJSON", so later draws see it as owned. It stops starting
 * draws once the stored copy holds no locked card.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomCardSimulator : MonoBehaviour
{
    [Header("Selected Card")]
    public Card Card;

    [Header("Simulation Options")]
    public float Interval = 2f;
    /// <summary>
    /// Counts draws started, one per coroutine.
    /// </summary>
    public int Runs;

    [Header("Results")]
    public int CommonOld;
    public int CommonNew;
    public int UncommonOld;
    public int UncommonNew;
    public int RareOld;
    public int RareNew;

    [Header("Card Statistics")]
    public int TotalCommons;
    public int LockedCommons;
    public int TotalUncommons;
    public int LockedUncommons;
    public int TotalRares;
    public int LockedRares;

    bool RunRandomizer = true;
    bool PauseRandomizer;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!PauseRandomizer)
        {
            // StartCoroutine runs Simulate up to its first yield at once, and that code sets
            // RunRandomizer false. So this loop starts exactly one draw and leaves. The flag turns
            // true again only after the wait.
            while (RunRandomizer)
            {
                StartCoroutine(Simulate());
            }
        }
    }
    IEnumerator Simulate()
    {
        Runs++;
        RunRandomizer = false;
        GetCard();
        yield return new WaitForSeconds(Interval);
        RunRandomizer = true;
    }

    void GetCard()
    {
        RandomCardGenerator RandomCardGenerator = GameObject.Find("Shop").GetComponent<RandomCardGenerator>();
        // Unlocked is read before this draw is written back, so it tells whether the card was
        // already owned.
        Card = RandomCardGenerator.GetCard(true);
        if (Card.Type == CardType.common.ToString())
        {
            if (Card.Unlocked)
            {
                CommonOld++;
            }
            else
            {
                CommonNew++;
            }
        }
        else if (Card.Type == CardType.uncommon.ToString())
        {
            if (Card.Unlocked)
            {
                UncommonOld++;
            }
            else
            {
                UncommonNew++;
            }
        }
        else
        {
            if (Card.Unlocked)
            {
                RareOld++;
            }
            else
            {
                RareNew++;
            }
        }

        // Update Values
        if (PlayerPrefs.HasKey("SimJSON"))
        {
            Debug.Log("3333333333333333");
            CardListContainer CardsJSON = JsonUtility.FromJson<CardListContainer>(PlayerPrefs.GetString("SimJSON"));

            // The drawn card came from the same stored list, so its Id is found here and its flag
            // is set in the copy that the next draw will read.
            int index = CardsJSON.Cards.FindIndex(c => c.Id == Card.Id);
            CardsJSON.Cards[index].Unlocked = true;

            PlayerPrefs.SetString("SimJSON", JsonUtility.ToJson(CardsJSON));

            TotalCommons = CardsJSON.Cards.FindAll(c => c.Type == CardType.common.ToString()).Count;
            TotalUncommons = CardsJSON.Cards.FindAll(c => c.Type == CardType.uncommon.ToString()).Count;
            TotalRares = CardsJSON.Cards.FindAll(c => c.Type == CardType.rare.ToString()).Count;
            LockedCommons = CardsJSON.Cards.FindAll(c => c.Type == CardType.common.ToString() && c.Unlocked == false).Count;
            LockedUncommons = CardsJSON.Cards.FindAll(c => c.Type == CardType.uncommon.ToString() && c.Unlocked == false).Count;
            LockedRares = CardsJSON.Cards.FindAll(c => c.Type == CardType.rare.ToString() && c.Unlocked == false).Count;
        }

        // Stops drawing once nothing is locked in the stored copy, which the generator seeds from
        // the file on the first draw.
        if (LockedRares + LockedCommons + LockedUncommons == 0)
        {
            PauseRandomizer = true;
        }
    }


}
