/*
 * Tracks the current panel, writes the coin count into the CreditsValue text and plays a pop-in
 * and pop-out scale animation for alerts. ShowAlert, OkBtnPressed and ConfirmAdbusterPurchase only
 * set Mode and AnimateAlert; Update then steps the scale each frame until it reaches the target
 * and clears the flag. On the shop panel, AdbusterAlert is animated instead of Alert.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    /// <summary>
    /// True while an alert is growing or shrinking; AlertAnimation clears it once the scale reaches
    /// its target.
    /// </summary>
    private bool AnimateAlert;
    public GameObject Alert;
    private AlertAnim Mode;
    public GameObject AdbusterAlert;

    // Use this for initialization
    private void Start()
    {
        ShowCoins();
    }

    // Update is called once per frame
    private void Update()
    {
        if (AnimateAlert)
        {
            // The panel is checked every frame, so switching panels in the middle of an animation
            // changes which object is scaled.
            if (ActivePanel == Panel.Shop)
                AlertAnimation(Mode, AdbusterAlert);
            else
                AlertAnimation(Mode);
        }
    }

    public void BackToMain()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();
        StartCoroutine(BackToMainCR());
    }

    private System.Collections.IEnumerator BackToMainCR()
    {
        while (true)
        {
            // Loads Main_Menu2 after a 0.1 s wait rather than at once.
            yield return new WaitForSeconds(.1f);
            SceneManager.LoadScene("Main_Menu2");
        }
    }

    public void ShowAlert(string message)
    {
        // Null or empty keeps the previous text. The text always goes to Alert's first child, even
        // when the shop panel animates AdbusterAlert.
        if (message != string.Empty && message != null)
            Alert.transform.GetChild(0).gameObject.GetComponent<TMP_Text>().text = message;
        Mode = AlertAnim.In;
        AnimateAlert = true;
    }

    private void AlertAnimation(AlertAnim action)
    {
        // The scale changes by 0.25 per frame. Growing from 0 passes 0.25, 0.5, 0.75 and 1, and
        // the next frame sees 1 and clears AnimateAlert; shrinking runs the same steps down to 0.
        float moveAmount = .25f;
        float toValue = 1f;

        if (action == AlertAnim.Out)
        {
            moveAmount *= -1;
            toValue = 0;
            if (Alert.transform.localScale.x > 0)
            {
                Alert.transform.localScale = new Vector3(Alert.transform.localScale.x + moveAmount,
                    Alert.transform.localScale.y + moveAmount,
                    Alert.transform.localScale.z + moveAmount);
            }
            else
                AnimateAlert = false;
        }
        else
        {
            if (Alert.transform.localScale.x < toValue)
            {
                Alert.transform.localScale = new Vector3(Alert.transform.localScale.x + moveAmount,
                    Alert.transform.localScale.y + moveAmount,
                    Alert.transform.localScale.z + moveAmount);
            }
            else
                AnimateAlert = false;
        }
    }

    /// <summary>
    /// Steps the same way as the other overload, but the parameter Alert hides the field, so the
    /// object passed in is the one scaled.
    /// </summary>
    private void AlertAnimation(AlertAnim action, GameObject Alert)
    {
        float moveAmount = .25f;
        float toValue = 1f;

        if (action == AlertAnim.Out)
        {
            moveAmount *= -1;
            toValue = 0;
            if (Alert.transform.localScale.x > 0)
            {
                Alert.transform.localScale = new Vector3(Alert.transform.localScale.x + moveAmount,
                    Alert.transform.localScale.y + moveAmount,
                    Alert.transform.localScale.z + moveAmount);
            }
            else
                AnimateAlert = false;
        }
        else
        {
            if (Alert.transform.localScale.x < toValue)
            {
                Alert.transform.localScale = new Vector3(Alert.transform.localScale.x + moveAmount,
                    Alert.transform.localScale.y + moveAmount,
                    Alert.transform.localScale.z + moveAmount);
            }
            else
                AnimateAlert = false;
        }
    }


    public void OkBtnPressed()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();
        Mode = AlertAnim.Out;
        AnimateAlert = true;
    }

    public void ConfirmAdbusterPurchase()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();
        // The purchase call is made before the alert starts to shrink.
        FindObjectOfType<PurchasingManager>().BuyAdBuster();
        Mode = AlertAnim.Out;
        AnimateAlert = true;
    }


    /// <summary>
    /// Holds the default Panel value until SetActivePanel is first called.
    /// </summary>
    private Panel ActivePanel;

    public void SetActivePanel(Panel panel)
    {
        if (ActivePanel != panel)
        {
            ActivePanel = panel;
        }
    }

    public Panel GetActivePanel()
    {
        return ActivePanel;
    }

    /// <summary>
    /// The active panel's button gets its pressed color as its normal color, so it looks held down,
    /// and the other button takes the colors the active one had.
    /// </summary>
    private void ChangeButtonStatus()
    {
        Button custUIBtn = GameObject.Find("CustomisationBtn").GetComponent<Button>();
        Button shopUIBtn = GameObject.Find("ShopBtn").GetComponent<Button>();
        if (ActivePanel == Panel.Cust)
        {
            shopUIBtn.colors = custUIBtn.colors;
            ColorBlock colors = custUIBtn.colors;
            colors.normalColor = colors.pressedColor;
            custUIBtn.colors = colors;
        }
        else
        {
            custUIBtn.colors = shopUIBtn.colors;
            ColorBlock colors = shopUIBtn.colors;
            colors.normalColor = colors.pressedColor;
            shopUIBtn.colors = colors;
        }
    }

    public void ShowCoins()
    {
        // A missing CreditsValue object or CoinController throws inside the try and is swallowed,
        // so the text stays as it was.
        try
        {
            TMP_Text text = GameObject.Find("CreditsValue").GetComponent<TMP_Text>();
            int coins = gameObject.GetComponent<CoinController>().GetCoins();
            text.text = coins.ToString();
        }
        catch(System.Exception)
        {
        }
    }
}
