/*
 * Handles the turret customization screen. Opening the screen resets the grid's cell size and its
 * toggle buttons, switches UIController to the Customization panel and reloads the cards.
 * Confirming saves the selected card to Turret.json and shows an alert.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizerController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ConfirmCustomization()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();

        DataController dataController = GameObject.Find("DataController").GetComponent<DataController>();

        Card card = GameObject.Find("GridPanel").GetComponent<CardListController>().GetActivatedCard();

        // This writes whatever GetActivatedCard returns as the whole content of Turret.json.
        dataController.OverwriteGameDataToFile<Card>(card, "Turret.json");

        GameObject.Find("UIController").GetComponent<UIController>().ShowAlert("Turret has been changed..");
    }

    public void OpenCustomization()
    {

        FindObjectOfType<GridLayoutGroup>().cellSize = new Vector2(200f, 275f);
        FindObjectOfType<AudioManager>().ButtonClickSound();
        FindObjectOfType<ButtonToggleGroup>().SetActiveBtn(0);

        

        UIController uiCtrler = GameObject.Find("UIController").GetComponent<UIController>();
        // The panel must be set before ReloadCards, which chooses turret or shop cards from the
        // active panel.
        uiCtrler.SetActivePanel(Panel.Customization);

        CardListController cardListController = GameObject.Find("GridPanel").GetComponent<CardListController>();

        cardListController.ReloadCards();
    }


}
