/*
 * Splash screen that fades an image in and out, then loads the scene named in loadLevel. Start
 * runs as a coroutine: the image is made invisible, fades in over 1.5 seconds, is shown until 2.5
 * seconds have passed, then fades out before a further 2.5-second wait and the scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LogoSceneController : MonoBehaviour
{
    public Image SplashImage;

    public string loadLevel;

    // Use this for initialization
    IEnumerator Start()
    {
        SplashImage.canvasRenderer.SetAlpha(0.0f);
        FadeIn();

        yield return new WaitForSeconds(2.5f);
        FadeOut();

        yield return new WaitForSeconds(2.5f);
        SceneManager.LoadScene(loadLevel);
    }

    void FadeIn()
    {
        SplashImage.CrossFadeAlpha(1.0f, 1.5f, false);
    }

    void FadeOut()
    {
        SplashImage.CrossFadeAlpha(0.0f, 1.5f, false);
    }
}
