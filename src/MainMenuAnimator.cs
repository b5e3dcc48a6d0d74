/*
 * Runs the main menu's background, title and button animations, and sets loadAnimComplete when a
 * button's exit sequence has finished so other code can poll it. IntroAnim plays once from Start.
 * ButtonClick starts a timed sequence whose length depends on the button id. A stored
 * "DisplayGuide" value of 1 lengthens the play sequence to show the help guide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuAnimator : MonoBehaviour
{
    public GameObject mainmenuBack;
    public GameObject mainmenuBack1;
    public GameObject mainmenuBack2;
    public GameObject mainmenuBack3;
    public GameObject title;
    public GameObject buttons;
    public GameObject helpGuide;

    public bool loadAnimComplete;
    bool displayGuide;

    // Start is called before the first frame update
    void Start()
    {
        loadAnimComplete = false;
        StartCoroutine(IntroAnim(1.0f));

        if (PlayerPrefs.HasKey("DisplayGuide"))
        {
            // When the key is absent, displayGuide keeps its default of false.
            displayGuide = PlayerPrefs.GetInt("DisplayGuide") == 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void ButtonClick(int mode)
    {
        StartCoroutine(ButtonClickAnim(mode));
    }

    /// <summary>
    /// After the initial delay, the side layers hide while the main background flashes. Then the
    /// title, and 0.3 seconds later the buttons, are revealed.
    /// </summary>
    IEnumerator IntroAnim(float time)
    {
        yield return new WaitForSeconds(time);
        mainmenuBack1.GetComponent<Animator>().SetBool("hide", true);
        mainmenuBack3.GetComponent<Animator>().SetBool("hide", true);
        mainmenuBack.GetComponent<Animator>().SetTrigger("flash");
        yield return new WaitForSeconds(0.3f);
        mainmenuBack1.GetComponent<Animator>().SetBool("hide", false);
        mainmenuBack3.GetComponent<Animator>().SetBool("hide", false);
        title.GetComponent<Animator>().SetTrigger("show_title");
        yield return new WaitForSeconds(0.3f);
        buttons.GetComponent<Animator>().SetTrigger("show_buttons");
    }
    IEnumerator ButtonClickAnim(int mode)
    {
        
        yield return new WaitForSeconds(0.0f);
        buttons.GetComponent<Animator>().SetInteger("button_id", mode);
        buttons.GetComponent<Animator>().SetTrigger("button_click");
        mainmenuBack1.GetComponent<Animator>().SetTrigger("outro_1");
        mainmenuBack3.GetComponent<Animator>().SetTrigger("outro_3");
        title.GetComponent<Animator>().SetTrigger("hide_title");
        // Only modes other than 0 hide the rotating layer.
        if (mode != 0)
        {
            mainmenuBack2.GetComponent<Animator>().SetTrigger("hide_rot");
        }
        yield return new WaitForSeconds(0.66f);
        mainmenuBack1.GetComponent<Animator>().SetBool("hide", true);
        mainmenuBack3.GetComponent<Animator>().SetBool("hide", true);
        // Mode 0 (play) takes 0.66 + 1.34 + 2 = 4 seconds before completion, or 5.5 seconds when
        // the guide is shown. Modes 1 to 3 take 0.66 + 1.5 = 2.16 seconds. Any other mode never
        // sets loadAnimComplete.
        if (mode == 0)
        {
            yield return new WaitForSeconds(1.34f);
            // Triples the playback rate of the remaining layer's animator for the rest of the play
            // sequence.
            mainmenuBack2.GetComponent<Animator>().speed = 3;
            float delay = 2;
            if (displayGuide)
            {
                helpGuide.GetComponent<Animator>().SetTrigger("Guide");
                delay = 3.5f;
            }
            yield return new WaitForSeconds(delay);
            loadAnimComplete = true;
        }
        else if (mode == 3 || mode == 2 || mode == 1)
        {
            yield return new WaitForSeconds(1.5f);
            loadAnimComplete = true;
        }
    }
}
