/*
 * Defines the serializable card data and the component that shows one card in the selection grid.
 * InsertData stores a Card and fills the card's icon, background and name from Resources. Update
 * polls the card's IsActive flag, which CardListController sets. When the flag changes, Update
 * recolours the card and creates or removes a turret preview under the object named PlayerTurret.
 * The preview grows from zero scale over a few frames.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Card
{
    public int Id;
    public string Name;
    public string Description;
    public string PrefabName;
    public string Icon;
    public string Type;
    public bool Unlocked;

    /// <summary>
    /// This is a property rather than a field, so JsonUtility neither saves nor loads it. It marks
    /// the current selection only at runtime.
    /// </summary>
    public bool IsActive { get; set; }
}

[System.Serializable]
public class ShopCard : Card
{
    public float Price;
}

public class CardController : MonoBehaviour {

    Card Card;
    bool AnimateTurret = false;
    Color activeColor;
    GameObject TurretGO;

    // Start is called before the first frame update
    void Start ()
    {
        // The parsed colour is the highlight colour. Update also reads it back to tell whether the
        // card is currently drawn as highlighted.
        ColorUtility.TryParseHtmlString("#5CFFD0FF", out activeColor);
    }
    
    // Update is called once per frame
    void Update () {
        // The Image colour records what is currently shown, so a change of IsActive is acted on
        // once, in the first frame where the flag and the colour disagree. InsertData must run
        // before the first Update, because Card starts as null.
        if(this.Card.IsActive)
        {
            if(gameObject.GetComponent<Image>().color != activeColor)
            {
                // Removing first clears any leftover preview with the same name, which would
                // otherwise block the existence check in ShowTurret.
                RemoveTurret();
                HighLightCard(true);
                ShowTurret();
            }
        }
        else
        {
            if (gameObject.GetComponent<Image>().color == activeColor)
            {
                HighLightCard(false);
                RemoveTurret();
            }
        }

        if(AnimateTurret)
        {
            TurretAnimation();
        }
        
    }

    public void InsertData(Card card)
    {
        this.Card = card;
        
        LoadDataToGO();
    }

    void LoadDataToGO()
    {
        // The prefab layout must have the icon Image as child 0 and the name TMP_Text as child 1.
        GameObject IconChild = gameObject.transform.GetChild(0).gameObject;
        GameObject NameChild = gameObject.transform.GetChild(1).gameObject;

        string bgimgname = "CardBackground-" + this.Card.Type;

        // Textures are loaded by name. For example, a Type of Basic loads
        // CardBacks/CardBackground-Basic. A texture that is not found leaves the prefab's sprite
        // unchanged.
        Texture2D iconTexture = Resources.Load("TurretIcons/" + this.Card.Icon, typeof(Texture2D)) as Texture2D;
        if (iconTexture != null)
        {
            IconChild.GetComponent<Image>().sprite = Sprite.Create(iconTexture, new Rect(0, 0, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));
        }

       

        Texture2D bgTexture = Resources.Load("CardBacks/" + bgimgname, typeof(Texture2D)) as Texture2D;
        if (bgTexture != null)
        {
            gameObject.GetComponent<Image>().sprite = Sprite.Create(bgTexture, new Rect(0, 0, bgTexture.width, bgTexture.height), new Vector2(0.5f, 0.5f));
        }
        NameChild.GetComponent<TMP_Text>().text = this.Card.Name;
    }
    /// <summary>
    /// This only asks the list to activate the card when it is not already active. The list clears
    /// the previous card's flag, and each card's Update then redraws that card.
    /// </summary>
    public void ActivateCard()
    {
        CardListController listController = GameObject.Find("GridPanel").GetComponent<CardListController>();

        if (!this.Card.IsActive)
            listController.SetActivatedCard(this.Card);

    }

    public void DeactivateCard()
    {
        this.Card.IsActive = false;
        HighLightCard(false);
    }

    void HighLightCard(bool state)
    {
        if(state)
        {
            gameObject.GetComponent<Image>().color = activeColor;

            GameObject NameChild = gameObject.transform.GetChild(1).gameObject;

            NameChild.GetComponent<TMP_Text>().color = activeColor;
        }
        else
        {
            gameObject.GetComponent<Image>().color = Color.white;

            GameObject NameChild = gameObject.transform.GetChild(1).gameObject;

            NameChild.GetComponent<TMP_Text>().color = Color.white;
        }
        
    }

    void ShowTurret()
    {
        // The preview is found by Unity's default "(Clone)" name suffix, so only one preview per
        // prefab name is created at a time.
        if(!GameObject.Find(this.Card.PrefabName + "(Clone)"))
        {
            TurretGO = Instantiate(Resources.Load("TurretPrefabs/" + this.Card.PrefabName), GameObject.Find("PlayerTurret").transform) as GameObject;
            TurretGO.transform.localPosition = new Vector3(0, 0, 0);
            TurretGO.transform.localRotation = Quaternion.Euler(0, 0, 0);
            // The preview starts at zero scale. TurretAnimation adds 0.2 per axis each frame, so
            // the preview reaches about 1 after five frames and the animation stops on the next
            // frame.
            TurretGO.transform.localScale = new Vector3(0, 0, 0);
            AnimateTurret = true;
        }
    }

    void RemoveTurret()
    {
        Destroy(GameObject.Find(this.Card.PrefabName + "(Clone)"));
        AnimateTurret = false;

    }

    void TurretAnimation()
    {
        float interval = 0.2f;

        if(TurretGO.transform.localScale.x < 1)
        {
            TurretGO.transform.localScale = new Vector3(TurretGO.transform.localScale.x + interval, TurretGO.transform.localScale.y + interval, TurretGO.transform.localScale.z + interval);

        } else
        {
            AnimateTurret = false;
        }
    }

    public Card GetCardData()
    {
        return this.Card;
    }
}
