/*
 * Runs the shop screen: OpenShop arranges the card grid and marks the shop panel active, and
 * BuyAndActivateCardUnlcoker spends 100 coins on a random turret card. A successful buy lights the
 * sparkle for the card's rarity, labels the card new or duplicate, saves the unlock through
 * CardListController, shows the card with PopCard and records the purchase in the daily report. Ok
 * takes that reveal down again, so the next buy starts with no sparkles and a zero-scale card.
 * ReportCtrl is looked up in Start, so purchases depend on Start having run first.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
    public GameObject RareSparkle;
    public GameObject UncommonSparkle;
    public GameObject CommonSparkle;
    public GameObject RandomCard;
    public GameObject CardUnlockerPanel;
    public GameObject Turret;
    public GameObject CardStatus;
    /// <summary>
    /// Found once in Start and used after each successful purchase to count it and save the daily
    /// report.
    /// </summary>
    private ReportController ReportCtrl;

    void Start()
    {
        ReportCtrl = FindObjectOfType<ReportController>();
    }


    void Update()
    {
       
    }

    public void OpenShop()
    {
        FindObjectOfType<GridLayoutGroup>().cellSize = new Vector2(425, 600);
        FindObjectOfType<AudioManager>().ButtonClickSound();
        FindObjectOfType<ButtonToggleGroup>().SetActiveBtn(1);
        UIController uiCtrl = GameObject.Find("UIController").GetComponent<UIController>();
        // Setting Panel.Shop makes UIController's Update animate AdbusterAlert instead of Alert
        // while an alert is showing.
        uiCtrl.SetActivePanel(Panel.Shop);
        CardListController cardListController = GameObject.Find("GridPanel").GetComponent<CardListController>();
        cardListController.ReloadCards();
    }

    public void BuyAndActivateCardUnlcoker()
    {
        // SpendCoins returning false means only the insufficient-credits sound plays; the coin
        // display below is refreshed in both cases.
        if(GetComponent<CoinController>().SpendCoins(100))
        {
            FindObjectOfType<AudioManager>().TurretUnlockSound();
            Card card = GetComponent<RandomCardGenerator>().GetCard();

            // Type is a string compared with the enum names, so any value other than "common" or
            // "uncommon" falls through to the rare branch.
            if (card.Type == CardType.common.ToString())
            {
                CommonSparkle.SetActive(true);
                CommonSparkle.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                CommonSparkle.transform.GetChild(1).GetComponent<ParticleSystem>().Play();
                // Unlocked is read before the card is unlocked further down, so a card owned
                // before this buy reads Duplicate and a first pull reads New!.
                if(card.Unlocked)
                    CardStatus.GetComponent<TMP_Text>().text = "Duplicate";
                else
                    CardStatus.GetComponent<TMP_Text>().text = "New!";
            }
            else if (card.Type == CardType.uncommon.ToString())
            {
                UncommonSparkle.SetActive(true);
                UncommonSparkle.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                UncommonSparkle.transform.GetChild(1).GetComponent<ParticleSystem>().Play();
                if (card.Unlocked)
                    CardStatus.GetComponent<TMP_Text>().text = "Duplicate";
                else
                    CardStatus.GetComponent<TMP_Text>().text = "New!";
            }
            else
            {
                RareSparkle.SetActive(true);
                RareSparkle.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                RareSparkle.transform.GetChild(1).GetComponent<ParticleSystem>().Play();
                if (card.Unlocked)
                    CardStatus.GetComponent<TMP_Text>().text = "Duplicate";
                else
                    CardStatus.GetComponent<TMP_Text>().text = "New!";
            }

            if (!card.Unlocked)
            {
                // The unlock is written to the card list loaded from the file, not to the
                // generated card object. The list must hold a card with the same Id, otherwise
                // Find returns null and the assignment throws.
                List<Card> cardList = FindObjectOfType<CardListController>().GetTurretCardsFromFile();
                cardList.Find(c => c.Id == card.Id).Unlocked = true;
                FindObjectOfType<CardListController>().UpdateTurretCardStatus(cardList);
            }

            CardUnlockerPanel.SetActive(true);
            // The turret stays hidden while the unlocker panel is shown; Ok turns it back on.
            Turret.SetActive(false);
            PopCard(card);
            ReportCtrl.IncrementDailyReportValue(ReportFields.TurretUnlockerBuys, 1);

            ReportCtrl.SaveDailyReport();
        }
        else
        {
            FindObjectOfType<AudioManager>().InsufficientCreditsSound();
        }

        FindObjectOfType<UIController>().ShowCoins();
        
        
    }

    public void Ok()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();
        // Every rarity's sparkle is turned off and its two particle systems stopped, because Ok
        // does not know which one the last buy lit.
        CommonSparkle.SetActive(false);
        CommonSparkle.transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
        CommonSparkle.transform.GetChild(1).GetComponent<ParticleSystem>().Stop();

        UncommonSparkle.SetActive(false);
        UncommonSparkle.transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
        UncommonSparkle.transform.GetChild(1).GetComponent<ParticleSystem>().Stop();

        RareSparkle.SetActive(false);
        RareSparkle.transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
        RareSparkle.transform.GetChild(1).GetComponent<ParticleSystem>().Stop();

        CardUnlockerPanel.SetActive(false);
        Turret.SetActive(true);
        // At zero scale the card stays hidden until PopCard's animation runs on the next purchase.
        RandomCard.transform.localScale = Vector3.zero;
    }

    void PopCard(Card card)
    {
        // The icon is loaded from Resources/TurretIcons/<Icon> and placed on the first child's
        // first child; if the texture does not load, the image keeps its previous sprite.
        if (Resources.Load("TurretIcons/" + card.Icon, typeof(Texture2D)) is Texture2D cardTexture)
            RandomCard.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite
                = Sprite.Create(cardTexture,
                new Rect(0.0f, 0.0f, cardTexture.width, cardTexture.height),
                new Vector2(0.5f, 0.5f));
        // For a card of type "rare" this loads CardBacks/CardBackground-rare onto the first
        // child's own image; if that texture is missing, the old back stays in place.
        string cardBack = "CardBackground-" + card.Type;
        if (Resources.Load("CardBacks/" + cardBack, typeof(Texture2D)) is Texture2D backTexture)
        {
            RandomCard.transform.GetChild(0).GetComponent<Image>().sprite
                = Sprite.Create(backTexture,
                new Rect(0.0f, 0.0f, backTexture.width, backTexture.height),
                new Vector2(0.5f, 0.5f));
        }

        RandomCard.transform.GetChild(0).GetChild(1).GetComponent<TMP_Text>().text = card.Name;
        RandomCard.GetComponent<PopUpAnimation>().RunAnimation();
    }


    public void BuyAdbuster()
    {
        // Passing null leaves the alert text as it was and only starts the grow-in animation.
        GameObject.Find("UIController").GetComponent<UIController>().ShowAlert(null);
    }
}
