using UnityEngine;

public class MenuController : MonoBehaviour
{
    
    /// <summary>
    /// Each field must be assigned in the Inspector, or openPage throws on the first missing one.
    /// </summary>
    public GameObject title, image, button1, button2, button3, button4, button5;
    //objects to be enable when the menu is open


    public void openPage()
    {
        title.SetActive(true);
        image.SetActive(true);
        button1.SetActive(true);
        button2.SetActive(true);
        button2.SetActive(true);
        button3.SetActive(true);
        button4.SetActive(true);
        button5.SetActive(true);
        //it enables the objects
    }
}
