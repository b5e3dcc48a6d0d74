/*
 * Shows ten stored high scores and handles resetting them and going back to the main menu. Scores
 * live in PlayerPrefs under "Highscore0" to "Highscore9". Resetting is a two-step flow:
 * ResetHighscore opens a confirmation through HighscoreAnimator, and ResetConfirm or ResetDecline
 * closes it. Leaving plays the outro and waits for the animator's completion flag before loading
 * the menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HighscoreMenu : MonoBehaviour
{
    public GameObject[] highscoreUIList;
    private List<int> highscoreList;
    
    private HighscoreAnimator highscoreAnimator;
    public GameObject resetMessage;

    // Start is called before the first frame update
    void Start()
    {
        highscoreAnimator = FindObjectOfType<HighscoreAnimator>();

        LoadHighscore();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackToMain();
        }
    }

    

    public void ResetHighscore()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();
        highscoreAnimator.ShowResetMessage();
    }
    public void ResetConfirm()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();
        // Zeroes all ten slots, then reloads them so the displayed list matches storage at once.
        for (int i = 0; i < 10; i++)
        {
            PlayerPrefs.SetInt("Highscore" + i, 0);
        }
        LoadHighscore();
        highscoreAnimator.ConfirmResetMessage();
    }

    public void ResetDecline()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();
        highscoreAnimator.DeclineResetMessage();
    }

    public void BackToMain()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();
        highscoreAnimator.OutroAnim();
        // OutroAnim clears animComplete before its first yield, so the polling coroutine below
        // waits for the outro's 2 seconds rather than seeing the flag still set from the intro.
        StartCoroutine(BackToMainCR());
        
    }
    
    void LoadHighscore()
    {
        highscoreList = new List<int>();
        highscoreList.Clear();

        // Missing keys are created with 0, so after the first visit every slot exists in storage.
        for (int i = 0; i < 10; i++)
        {
            if(PlayerPrefs.HasKey("Highscore" + i))
            {
                highscoreList.Add(PlayerPrefs.GetInt("Highscore" + i));
            }
            else
            {
                PlayerPrefs.SetInt("Highscore" + i, 0);
                highscoreList.Add(0);
            }

        }

        // highscoreUIList must hold at least ten Text objects, one per slot in order.
        for (int i = 0; i < highscoreList.Count; i++)
        {
            highscoreUIList[i].GetComponent<Text>().text = highscoreList[i] + "";
        }
    }
    IEnumerator BackToMainCR()
    {
        while (true)
        {
            // Polls every 0.1 seconds and loads the scene on the first poll after the animator
            // reports completion.
            yield return new WaitForSeconds(0.1f);

            if (highscoreAnimator.animComplete)
            {
                SceneManager.LoadScene("Main_Menu2");
                break;
            }
        }
    }
}
