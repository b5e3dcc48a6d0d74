/*
 * Main menu controller. It sets default PlayerPrefs values, decides whether to show a rating
 * pop-up and handles the menu buttons. Each navigation button plays a click sound, starts the exit
 * animations on six menu objects, waits one second and loads its scene. The pop-up's Rate and
 * Later buttons update the "Rated" and "LaterCount" keys, and those keys decide whether the pop-up
 * appears again on later visits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    private MainMenuAnimator mainMenuAnim;

    public GameObject ButtonPlay;
    public GameObject ButtonCustomizer;
    public GameObject ButtonScore;
    public GameObject ButtonSettings;
    public GameObject Logo;
    public GameObject Title;

    public GameObject PopUp;

    // Start is called before the first frame update
    void Start()
    {
        // WaitForSeconds runs on scaled time, so the one-second exit delays below only complete if
        // the time scale is not 0.
        Time.timeScale = 1f;
        mainMenuAnim = FindObjectOfType<MainMenuAnimator>();

        // These defaults are written before the check below reads them, so GetInt sees stored
        // values.
        if (!PlayerPrefs.HasKey("Rated"))
        {
            PlayerPrefs.SetInt("Rated", 0);
        }

        if (!PlayerPrefs.HasKey("LaterCount"))
            PlayerPrefs.SetInt("LaterCount", 0);

        if (PlayerPrefs.HasKey("TotalPlayCount") && PlayerPrefs.GetInt("Rated") == 0 )
        {
            // Integer division groups TotalPlayCount into bands of five. With no "Later" presses,
            // the pop-up shows at counts 5 to 9. After one, it shows at 15 to 19. After two, it
            // shows from 25 upward. After three presses, or a Rate, it never appears.
            if (PlayerPrefs.GetInt("TotalPlayCount") / 5 == 1 && PlayerPrefs.GetInt("LaterCount") == 0)
                ShowRateUsPopUp();
            else if (PlayerPrefs.GetInt("TotalPlayCount") / 5 == 3 && PlayerPrefs.GetInt("LaterCount") == 1)
                ShowRateUsPopUp();
            else if (PlayerPrefs.GetInt("TotalPlayCount") / 5 >= 5 && PlayerPrefs.GetInt("LaterCount") == 2)
                ShowRateUsPopUp();
        }



        if (!PlayerPrefs.HasKey("SoundFX"))
        {
            PlayerPrefs.SetInt("SoundFX", 1);
        }
        if (!PlayerPrefs.HasKey("BackgroundAudio"))
        {
            PlayerPrefs.SetInt("BackgroundAudio", 1);
        }
        if (!PlayerPrefs.HasKey("AdBuster"))
        {
            PlayerPrefs.SetInt("AdBuster", 0);
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadGame()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();
        StartCoroutine(LoadGameCR());
        
    }
    public void Highscore()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();
        StartCoroutine(HighscoreCR());
    }
    public void Options()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();
        StartCoroutine(OptionsCR());

    }
    public void Customizer()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();
        StartCoroutine(CustomizerCR());
    }

    IEnumerator LoadGameCR()
    {
        ExitAnim();
        yield return new WaitForSeconds(1f);
        // This key is cleared before the game scene loads, so each new run from the menu starts
        // with it at 0.
        PlayerPrefs.SetInt("ScoreScoreBeforeRevive", 0);
        SceneManager.LoadScene("Game");
    }
    IEnumerator HighscoreCR()
    {
        ExitAnim();
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("Highscore");
        Debug.Log("Highscore");
    }
    IEnumerator OptionsCR()
    {
        ExitAnim();
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("OptionsMenu");
        Debug.Log("OptionsMenu");
    }
    IEnumerator CustomizerCR()
    {
        ExitAnim();
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("Customizer");
        Debug.Log("Customizer");
    }

    /// <summary>
    /// Sets the same "exit" bool on every animated menu element so they all leave together during
    /// the one-second wait.
    /// </summary>
    void ExitAnim()
    {
        ButtonPlay.GetComponent<Animator>().SetBool("exit", true);
        ButtonCustomizer.GetComponent<Animator>().SetBool("exit", true);
        ButtonScore.GetComponent<Animator>().SetBool("exit", true);
        ButtonSettings.GetComponent<Animator>().SetBool("exit", true);
        Logo.GetComponent<Animator>().SetBool("exit", true);
        Title.GetComponent<Animator>().SetBool("exit", true);
    }

    void ShowRateUsPopUp()
    {
        PopUp.SetActive(true);
    }
    /// <summary>
    /// Opens the store page and sets "Rated" to 1, which stops Start from showing the pop-up again.
    /// </summary>
    public void Rate()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();
        Application.OpenURL("market://details?id=com.examplestudio.spacegunner" + Application.productName);
        PlayerPrefs.SetInt("Rated", 1);
        HideRateUsPopUp();
    } 
    public void Later()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();
        // Each press pushes the next showing into a later play-count band, as worked out in Start.
        PlayerPrefs.SetInt("LaterCount", PlayerPrefs.GetInt("LaterCount") + 1); ;
        HideRateUsPopUp();
    }
    void HideRateUsPopUp()
    {
        PopUp.SetActive(false);
    }

}
