/*
 * Fills one shop card from ShopCard data. It loads an icon from Resources/ShopCardIcons and a
 * background named "CardBackground-" plus the lower-cased card name from Resources/CardBacks. It
 * then writes the name and price. Card Id 1 shows a coin price. Other cards get a click handler
 * that calls ShopController.BuyAdbuster and show a dollar price.
 */
using Assets.Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopCardController : MonoBehaviour
{
    ShopCard Card;
    bool AnimateTurret = false;
    Button myBtn;
    // Start is called before the first frame update
    void Start()
    {
        myBtn = gameObject.GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs each frame, so the button turns off as soon as the "AdBuster" pref becomes 1.
        if(myBtn.IsInteractable()&&PlayerPrefs.GetInt("AdBuster")==1&&Card.Id==2)   //adbuster = 1 := ad Buster bought
        {
            myBtn.interactable = false;
        }
    }

    public void InsertData(ShopCard card)
    {
        Card = card;
        LoadDataToGO();
    }

    void LoadDataToGO()
    {
        // Depends on child order: 0 icon, 1 name, 2 coin backing, 3 price text.
        GameObject Icon = gameObject.transform.GetChild(0).gameObject;
        GameObject Card_Name = gameObject.transform.GetChild(1).gameObject;
        GameObject Card_Price = gameObject.transform.GetChild(3).gameObject;
        GameObject CoinBack = gameObject.transform.GetChild(2).gameObject;



        string CardBack = "CardBackground-" + Card.Name.ToLower();

        //Load Icon from Resources
        Texture2D loadedTexture = Resources.Load("ShopCardIcons/" + Card.Icon, typeof(Texture2D)) as Texture2D;
        // A missing texture leaves the current sprite in place. Sprites use the full texture with
        // a centred pivot.
        if (loadedTexture != null)
        {
            Icon.GetComponent<Image>().sprite = Sprite.Create(loadedTexture,
                new Rect(0.0f, 0.0f, loadedTexture.width, loadedTexture.height),
                new Vector2(0.5f, 0.5f));
        }
    
        // Load card Background from Resources
        loadedTexture = Resources.Load("CardBacks/" + CardBack, typeof(Texture2D)) as Texture2D;
        if (loadedTexture != null)
        {
            gameObject.GetComponent<Image>().sprite = Sprite.Create(loadedTexture,
                new Rect(0.0f, 0.0f, loadedTexture.width, loadedTexture.height),
                new Vector2(0.5f, 0.5f));
        }
        Card_Name.GetComponent<TMP_Text>().text = Card.Name;
        if (Card.Id == 1)
        {
            CoinBack.SetActive(true);
            Card_Price.GetComponent<TMP_Text>().text = Card.Price.ToString();
        }
        else
        {
            //adding buy button of the second product i.e the ad buster
            gameObject.GetComponent<Button>().onClick.AddListener(() => { FindObjectOfType<ShopController>().BuyAdbuster(); });
            // A 0 is appended to the price text, so a price that prints as 4.9 shows as $4.90.
            Card_Price.GetComponent<TMP_Text>().text = "$" + Card.Price.ToString() + 0;
        }
    }

    

}
