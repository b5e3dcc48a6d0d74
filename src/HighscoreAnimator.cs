/*
 * Plays the high-score screen's animator triggers and exposes animComplete. HighscoreMenu polls
 * this flag before it leaves the scene. Each coroutine clears the flag, fires its trigger, waits a
 * fixed time (2 seconds for intro and outro, 0.5 seconds for the reset dialog) and then sets the
 * flag again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HighscoreAnimator : MonoBehaviour
{
    public GameObject animObj;
    public GameObject resetMessage;
    public bool animComplete;

    // Start is called before the first frame update
    void Start()
    {
        animComplete = false;
        StartCoroutine(IntroAnim());
    }

    public void OutroAnim()
    {
        StartCoroutine(OutroAnimCR());
    }

    public void ShowResetMessage()
    {
        resetMessage.SetActive(true);
        animObj.GetComponent<Animator>().SetTrigger("showMsg");
    }

    public void ConfirmResetMessage()
    {
        StartCoroutine(ResetMessageOutro(0));
    }

    public void DeclineResetMessage()
    {
        StartCoroutine(ResetMessageOutro(1));
    }

    IEnumerator IntroAnim()
    {
        animComplete = false;
        animObj.GetComponent<Animator>().SetTrigger("intro");
        yield return new WaitForSeconds(2);
        animComplete = true;
    }

    IEnumerator OutroAnimCR()
    {
        animComplete = false;
        animObj.GetComponent<Animator>().SetTrigger("outro");
        yield return new WaitForSeconds(2);
        animComplete = true;
        
    }
    /// <summary>
    /// Mode 0 fires "resetY" and mode 1 fires "resetN". Any other mode fires no trigger but still
    /// waits and hides the message.
    /// </summary>
    IEnumerator ResetMessageOutro(int mode)
    {
        animComplete = false;
        if (mode == 0)
        {
            animObj.GetComponent<Animator>().SetTrigger("resetY");
        }
        else if (mode == 1)
        {
            animObj.GetComponent<Animator>().SetTrigger("resetN");
        }

        yield return new WaitForSeconds(0.5f);
        animComplete = true;
        resetMessage.SetActive(false);
    }
}
