/*
 * Fills the shared card grid with either turret cards or shop cards, depending on UIController's
 * active panel. The first visit to a panel loads the unlocked cards from JSON through
 * DataController and instantiates one prefab per card. Later visits only hide and show the
 * existing grid children by name. On the turret panel, later visits also add cards that were
 * unlocked since the last draw. The selected turret card is tracked here and saved to Turret.json
 * by CustomizerController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class CardListContainer
{
    /// <summary>
    /// The wrapper lets JsonUtility, which needs an object at the top level, read and write the
    /// list under a Cards key.
    /// </summary>
    public List<Card> Cards = new List<Card>();

    public CardListContainer(List<Card> cards)
    {
        Cards = cards;
    }
}

[System.Serializable]
public class ShopCardListContainer
{
    public List<ShopCard> ShopCards = new List<ShopCard>();

    public ShopCardListContainer(List<ShopCard> cards)
    {
        ShopCards = cards;
    }
}

public class CardListController : MonoBehaviour
{
    public GameObject ContentPanel;

    public GameObject TurretCardPrefab;
    public GameObject ShopCardPrefab;


    /// <summary>
    /// These are caches of unlocked cards. An empty list means the cards have not been loaded yet,
    /// and ReloadCards uses that to choose between drawing everything and reusing the grid.
    /// </summary>
    List<Card> TurretCards = new List<Card>();
    List<ShopCard> ShopCards = new List<ShopCard>();

    /// <summary>
    /// SetActivatedCard uses this reference to keep at most one card flagged IsActive.
    /// </summary>
    public Card ActivatedCard;

    // Start is called before the first frame update
    void Start()
    {
        ReloadCards();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ReloadCards()
    {
        UIController uiController = GameObject.Find("UIController").GetComponent<UIController>();

        // Every card is hidden first, so the grid shows only the current panel's set. The branches
        // below re-enable that set by matching Turret or Shop in the object names.
        if (GameObject.Find("Content").transform.childCount > 0)
        {
            foreach (Transform gridChild in GameObject.Find("Content").transform)
            {
                if (gridChild.gameObject.activeInHierarchy)
                {
                    gridChild.gameObject.SetActive(false);
                }

            }
        }

        if (uiController.GetActivePanel() == Panel.Customization)
        {
            if (TurretCards.Count > 0)
            {
                if (GameObject.Find("Content").transform.childCount > 0)
                {
                    foreach (Transform gridChild in GameObject.Find("Content").transform)
                    {
                        if (!gridChild.gameObject.activeInHierarchy)
                        {
                            if(gridChild.gameObject.name.Contains("Turret"))
                            {
                                gridChild.gameObject.SetActive(true);
                            }

                        }
                    }

                    // The cards are read from file again so that newly unlocked cards are found.
                    // The loop below keeps only cards whose Id has no visible grid entry. For
                    // example, visible Ids 1 and 2 with unlocked Ids 1, 2 and 3 draw card 3 only.
                    GetAllTurretCards();

                    List<Card> drawCards = new List<Card>();
                    Transform gridParent = GameObject.Find("Content").transform;
                    bool notDrawn = true;

                    foreach (Card turretCard in TurretCards)
                    {
                        foreach (Transform gridChild in gridParent)
                        {
                            if (gridChild.gameObject.activeInHierarchy)
                            {
                             
                                if(gridChild.gameObject.GetComponent<CardController>().GetCardData().Id == turretCard.Id)
                                {
                                  
                                    notDrawn = false;

                                    break;
                                }
                            }
                        }

                        if(notDrawn)
                        {
                            drawCards.Add(turretCard);
                        }

                        // The flag is reset so the next card starts out counted as undrawn.
                        notDrawn = true;
                    }

                    if(drawCards.Count > 0)
                        DrawCardsOnUIGRID(drawCards);
                }

            }
            else
            {
                // The saved selection must be restored after the load, because
                // SetActivatedCardFromFile searches TurretCards.
                GetAllTurretCards();
                DrawCardsOnUIGRID<Card>();

                SetActivatedCardFromFile("Turret.json");
            }
        }
        else
        {
            if (ShopCards.Count > 0)
            {
                if (GameObject.Find("Content").transform.childCount > 0)
                {
                    foreach (Transform gridChild in GameObject.Find("Content").transform)
                    {
                        if (!gridChild.gameObject.activeInHierarchy)
                        {
                            if(gridChild.gameObject.name.Contains("Shop"))
                                gridChild.gameObject.SetActive(true);
                        }

                    }
                }

            }
            else
            {
                GetAllShopCards();
                DrawCardsOnUIGRID< ShopCard >();
            }


        }

    }


    public void GetAllTurretCards()
    {
        DataController dataController = GameObject.Find("DataController").GetComponent<DataController>();

        // Only cards whose Unlocked flag is true are kept, so locked cards never reach the grid.
        TurretCards = dataController.LoadGameDataFromFile<CardListContainer>("TurretCards.json").Cards.FindAll(delegate (Card c) {
            return c.Unlocked;
        });
    }

    void GetAllShopCards()
    {
        DataController dataController = GameObject.Find("DataController").GetComponent<DataController>();

        ShopCards = dataController.LoadGameDataFromFile<ShopCardListContainer>("ShopCards.json").ShopCards.FindAll(delegate (ShopCard c) {
            return c.Unlocked;
        });
    }

    /// <summary>
    /// Unlike GetAllTurretCards, this returns every card, locked ones included, and caches nothing.
    /// Callers can change Unlocked and write the list back with UpdateTurretCardStatus.
    /// </summary>
    public List<Card> GetTurretCardsFromFile()
    {
        DataController dataController = GameObject.Find("DataController").GetComponent<DataController>();

        return dataController.LoadGameDataFromFile<CardListContainer>("TurretCards.json").Cards;
    }

    /// <summary>
    /// The whole file is replaced with the given list, so the list must hold every card, not only
    /// the changed ones.
    /// </summary>
    public void UpdateTurretCardStatus(List<Card> cards)
    {
        DataController dataController = GameObject.Find("DataController").GetComponent<DataController>();

        dataController.OverwriteGameDataToFile<CardListContainer>(new CardListContainer(cards), "TurretCards.json");
    }

    /// <summary>
    /// The type argument only chooses which cached list and prefab are used, either ShopCards or
    /// TurretCards.
    /// </summary>
    void DrawCardsOnUIGRID<T>()
    {
        if(typeof(T) == typeof(ShopCard))
        {
            foreach (ShopCard card in ShopCards)
            {
                GameObject newCard = Instantiate(ShopCardPrefab);
               
                ShopCardController cardController = newCard.GetComponent<ShopCardController>();

                cardController.InsertData(card);

                // Assigning parent keeps the world position, so the local position and scale are
                // reset afterwards to place the card in the grid.
                newCard.transform.parent = ContentPanel.transform;

                newCard.transform.localPosition = Vector3.zero;
                newCard.transform.localScale = Vector3.one;

                // Only the shop card with Id 1 gets a click action, which buys through
                // ShopController.
                if(card.Id == 1)
                {
                    newCard.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        FindObjectOfType<ShopController>().BuyAndActivateCardUnlcoker();
                    });
                }


            }
        }
        else { 
            foreach (Card card in TurretCards)
            {
                GameObject newCard = Instantiate(TurretCardPrefab);

                CardController cardController = newCard.GetComponent<CardController>();

                cardController.InsertData(card);

                newCard.transform.parent = ContentPanel.transform;

                newCard.transform.localPosition = Vector3.zero;



                newCard.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// This draws just the given turret cards, namely those found missing from the grid during a
    /// reload.
    /// </summary>
    void DrawCardsOnUIGRID(List<Card> cardList)
    {

        foreach (Card card in cardList)
        {

                GameObject newCard = Instantiate(TurretCardPrefab);

                CardController cardController = newCard.GetComponent<CardController>();

                cardController.InsertData(card);

                newCard.transform.parent = ContentPanel.transform;

                newCard.transform.localPosition = Vector3.zero;
                newCard.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// The previous card's flag is cleared before the new card is set, and each CardController
    /// picks up the change in its own Update. Passing the card that is already active leaves it
    /// active.
    /// </summary>
    public void SetActivatedCard(Card card)
    {
        if (ActivatedCard != null)
        {
            ActivatedCard.IsActive = false;

        
        }

        ActivatedCard = card;
        ActivatedCard.IsActive = true;

    }

    public Card GetActivatedCard()
    {
      return ActivatedCard;   
    }

    /// <summary>
    /// Turret.json holds a single Card. Its Id is matched against the unlocked cards, so a saved
    /// turret that is locked or unknown selects nothing.
    /// </summary>
    void SetActivatedCardFromFile(string file)
    {
        DataController dataController = GameObject.Find("DataController").GetComponent<DataController>();

        Card turret = dataController.LoadGameDataFromFile<Card>(file);

        
        foreach (Card c in TurretCards)
        {
            if(c.Id == turret.Id)
            {
                SetActivatedCard(c);
               break;
            }
        }

    }

}
