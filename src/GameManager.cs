/*
 * Runs one round of the game scene. A countdown coroutine turns on enemy spawning, and Update
 * ramps the speed limits with play time, polls the ad controller's reward flag and toggles pause
 * on Escape. GameOver settles the score, coins, daily report and ad prompts. maxSpeed and minSpeed
 * are the shared state that pause, slow-down and game over overwrite and restore. Revive and
 * restart both reload the scene: a revive keeps the banked score and multiplier through
 * ScoreManager and PlayerPrefs, while a plain restart clears them.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class GameManager : MonoBehaviour
{
    static GameManager instance;

    public GameObject gameOverUI;
    public GameObject pauseUI;
    public Image circularTimer;
    public ParticleSystem particleSys;

    public Text goScoreText;
    public Text goHighscoreText;

    public Button soundFxButton;
    public Button bgAudioButton;
    public Button pauseButton;

    public GameObject gameText;
    public GameObject CoinValue;

    /// <summary>
    /// paused and gameOver are also read by Generator, which checks them before summoning or
    /// rolling for a boss.
    /// </summary>
    public bool paused;
    public bool gameOver;
    public bool soundFx;
    public bool bgAudio;

    /// <summary>
    /// Speed limits kept by this class; Update, PauseGame, SlowDown and GameOver overwrite them,
    /// and PauseGame and GameOver use 0 for stopped.
    /// </summary>
    public float maxSpeed;
    public float minSpeed;
    public float slowDownFactor;
    /// <summary>
    /// Inspector values captured in Start; SlowDown(false) restores these rather than whatever
    /// stage the ramp had set.
    /// </summary>
    private float maxSpeedDef;
    private float minSpeedDef;

    /// <summary>
    /// Speeds saved by PauseGame so ResumeGame can put them back.
    /// </summary>
    private float tempMaxSpeed;
    private float tempMinSpeed;

    private bool isSlowedDown;
    /// <summary>
    /// Set only by Revive and read by RestartGame to keep the banked score and multiplier; the
    /// scene reload that follows starts over with it false.
    /// </summary>
    private bool isReviving;

    GoogleMobileAdsController AdCtrl;

    /// <summary>
    /// Seconds of unpaused play, added through RecordSessionTime; it drives the speed ramp and the
    /// best-session figure.
    /// </summary>
    float Timer = 0.0f;

    ReportController ReportCtrl;

    public GameObject ObjectiveUI;
    public GameObject RewardTxt;

    /// <summary>
    /// Makes the last ramp stage run once, so after 20 seconds the ramp stops rewriting the speeds.
    /// </summary>
    bool normalSpeedEnabled = false;

    /// <summary>
    /// GetInstance takes the GameManager from the scene, so the returned one is the one Unity runs.
    /// </summary>
    public static GameManager GetInstance()
    {
        // Unity's overloaded == also treats a destroyed GameManager as null, so after a scene
        // reload the search runs again instead of returning the stale object.
        if (instance == null)
        {
            instance = FindObjectOfType<GameManager>();
        }
        return instance;
    }

    void Start()
    {
        ReportCtrl = FindObjectOfType<ReportController>();

        // Retries counts game overs since the last interstitial; GameOver uses it to pace ads.
        if (!PlayerPrefs.HasKey("Retries"))
        {
            PlayerPrefs.SetInt("Retries", 0);
        }

        AdCtrl = FindObjectOfType<GoogleMobileAdsController>();

        gameOver = false;
        
        Time.timeScale = 1f;
        
        // A missing key means the setting has never been saved: it defaults to on and is written
        // back. Otherwise 1 means on and any other value means off.
        if (!PlayerPrefs.HasKey("SoundFX"))
        {
            PlayerPrefs.SetInt("SoundFX", 1);
            soundFx = true;
        }
        else
        {
            soundFx = PlayerPrefs.GetInt("SoundFX") == 1;
        }
        if (!PlayerPrefs.HasKey("BackgroundAudio"))
        {
            PlayerPrefs.SetInt("BackgroundAudio", 1);
            bgAudio = true;
        }
        else
        {
            bgAudio = PlayerPrefs.GetInt("BackgroundAudio") == 1;
        }
        // Brings the button sprites in line with the settings just loaded.
        CheckAudio();

        // Captured before the ramp in Update first changes them.
        maxSpeedDef = maxSpeed;
        minSpeedDef = minSpeed;

        // Spawning stays off until this countdown ends, about 3 seconds later.
        StartCoroutine(StartAnimation());
    }

    // Update is called once per frame
    void Update()
    {
        // Escape resumes when paused, pauses when playing, and goes to the main menu once the game
        // is over.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (paused == true && gameOver == false)
            {
                ResumeGame();
            }
            else if (paused == false && gameOver == false)
            {
                PauseGame();
            }
            else if (gameOver == true)
            {
                MainMenu();
            }
        }

        // Volume is set every frame from bgAudio, so a toggle takes effect on the next frame: 0.4
        // when on, 0 when off.
        if (bgAudio)
        {
            GameObject.Find("BackgroundAudio").GetComponent<AudioSource>().volume = .4f;
        }
        else
        {
            GameObject.Find("BackgroundAudio").GetComponent<AudioSource>().volume = 0;
        }

        // The ad controller raises this flag after a rewarded video closes with a reward; clearing
        // it first makes each reward revive only once.
        if(AdCtrl.RewardReceived)
        {
            AdCtrl.RewardReceived = false;

            Revive();
        }

        // Neither the timer nor the ramp advances while paused or after game over. The ramp is
        // also skipped while slowed, so it does not undo SlowDown's division.
        if (!gameOver && !paused)
        {
            RecordSessionTime();

            //Gradual difficulty ramp up
            if (!isSlowedDown)
            {
                // Stages: under 10 s the limits are 2.5/2, from 10 to 20 s they are 3.5/2, and
                // past 20 s they are set to 5/2 once. The != checks avoid rewriting equal values
                // every frame: at Timer 12 with maxSpeed 2.5 the second branch sets 3.5, and later
                // frames skip it.
                if (Timer < 10 && maxSpeed != 2.5f)
                {
                    maxSpeed = 2.5f;
                    minSpeed = 2f;
                }
                if (Timer > 10 && Timer <= 20 && maxSpeed != 3.5f)
                {
                    maxSpeed = 3.5f;
                    minSpeed = 2f;
                }
                if (Timer > 20 && !normalSpeedEnabled)
                {
                    normalSpeedEnabled = true;
                    maxSpeed = 5f;
                    minSpeed = 2f;
                }
            }
            
        }
    }

    public void GameOver()
    {
        // Timer is in seconds and the stored value is in minutes, Timer / 60, so the run is compared
        // in minutes. For example, 150 s is stored as Convert.ToInt32(2.5), which rounds to 2.
        int bestSessionTime = ReportCtrl.GetDailyReport().BestSessionTime;

        if (Convert.ToInt32(Timer / 60) > bestSessionTime)
        {
            ReportCtrl.SetDailyReportValue(ReportFields.BestSessionTime, Convert.ToInt32(Timer / 60));
        }

        // Each game over counts as one session in the daily report.
        ReportCtrl.IncrementDailyReportValue(ReportFields.TotalSessions, 1);
        
        // Raised here and checked against 3 near the end of this method.
        PlayerPrefs.SetInt("Retries", PlayerPrefs.GetInt("Retries") + 1);

        // The first game over creates the key with 1, so the count is the number of game overs.
        if (PlayerPrefs.HasKey("TotalPlayCount"))
        {
            PlayerPrefs.SetInt("TotalPlayCount", PlayerPrefs.GetInt("TotalPlayCount") + 1);
        }
        else
        {
            PlayerPrefs.SetInt("TotalPlayCount", 1);
        }

        // Speeds drop to 0, the same value PauseGame uses for stopped.
        maxSpeed = 0;
        minSpeed = 0;

        // Falls back to a tag search when the inspector reference is empty.
        if (gameOverUI == null)
        {
            gameOverUI = GameObject.FindGameObjectWithTag("GameOverUI");
        }

        gameOverUI.SetActive(true);

        FindObjectOfType<PlayerController>().active = false;

        particleSys.Pause();

        // A true result from StoreHighScore switches the label to HIGHSCORE.
        if(FindObjectOfType<ScoreManager>().StoreHighScore())
        {
            goHighscoreText.text = "HIGHSCORE";
        }
        else
        {
            goHighscoreText.text = "SCORE";
        }

        // StoreUnconvertedScore is called here for its effect; its result is only logged.
        Debug.Log("SSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSS " + FindObjectOfType<ScoreManager>().StoreUnconvertedScore());

        // Shows the coin balance read before ConvertAndStoreCoins is called below.
        CoinValue.GetComponent<Text>().text = gameObject.GetComponent<CoinController>().GetCoins().ToString() ;


        // ConvertAndStoreCoins is called inside the log line, so removing the log would also
        // remove the call.
        Debug.Log("CCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCc " + FindObjectOfType<ScoreManager>().ConvertAndStoreCoins());

        //Count to Score
        goScoreText.GetComponent<NumberCounter>().SetValue(FindObjectOfType<ScoreManager>().score + FindObjectOfType<ScoreManager>().GetScoreBeforeRevive());

        // The displayed total adds the score banked before a revive, and the banked value then
        // becomes that full total so a further revive carries it on. For example, 120 banked plus
        // 80 this run shows 200 and stores 200; with nothing banked, only this run's score is
        // stored.
        if(FindObjectOfType<ScoreManager>().GetScoreBeforeRevive() > 0)
        {
            FindObjectOfType<ScoreManager>().SetScoreBeforeRevive(FindObjectOfType<ScoreManager>().score + FindObjectOfType<ScoreManager>().GetScoreBeforeRevive());
        }
        else
        {
            FindObjectOfType<ScoreManager>().SetScoreBeforeRevive(FindObjectOfType<ScoreManager>().score);
        }
        

        //Count to Credits
        UpdateCreditsTxt();

        // The pause button is hidden on the game-over screen.
        pauseButton.gameObject.SetActive(false);

        gameOver = true;

        // The rewarded-ad button is enabled only when a rewarded video is already loaded. Pressing
        // it shows the video, and the reward comes back later through RewardReceived in Update.
        Button playRewardAdBtn = GameObject.Find("PlayRewardAdBtn").GetComponent<Button>();

        if (FindObjectOfType<GoogleMobileAdsController>().CheckAdsLoaded(AdType.RewardBased))
        {
            playRewardAdBtn.interactable = true;
            playRewardAdBtn.onClick.AddListener(delegate
            {
                FindObjectOfType<GoogleMobileAdsController>().ShowRewardAd(AdType.RewardBased);
            });
        }
        else
        {
            playRewardAdBtn.interactable = false;
        }

        // Every third game over tries an interstitial. If none is loaded, one is requested and
        // Retries drops to 2, so the next game over reaches 3 again and retries. A loaded ad
        // resets the count to 0 and is shown.
        if (PlayerPrefs.GetInt("Retries") == 3)
        {
            if (FindObjectOfType<GoogleMobileAdsController>().CheckAdsLoaded(AdType.Interstitial))
            {
                PlayerPrefs.SetInt("Retries", 0);
                // Shown after half a second through showInterstitalAd.
                StartCoroutine(showInterstitalAd());
            }
            else
            {
                FindObjectOfType<GoogleMobileAdsController>().RequestAds(AdType.Interstitial);
                PlayerPrefs.SetInt("Retries", 2);
            }
        }

        // Refreshes the indicator, then saves the report values changed above.
        ShowObjectiveIndicator();
        ReportCtrl.SaveDailyReport();
    }

    /// <summary>
    /// ShowRewardAd with Interstitial shows the interstitial, not a rewarded video.
    /// </summary>
    IEnumerator showInterstitalAd()
    {
        yield return new WaitForSeconds(.5f);

        FindObjectOfType<GoogleMobileAdsController>().ShowRewardAd(AdType.Interstitial);
    }

    public void Revive()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();

        // The multiplier goes to PlayerPrefs so it is still there after the scene reload in
        // RestartGame; a plain restart writes 1 instead.
        PlayerPrefs.SetInt("Multiplier", FindObjectOfType<ScoreManager>().GetCurretMultiplier());

        isReviving = true;

        // Same reload as a restart, with isReviving telling RestartGame to keep the banked score.
        RestartGame();
    }

    public void ResumeGame()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();

        // Restores the speeds PauseGame saved in the temp fields.
        maxSpeed = tempMaxSpeed;
        minSpeed = tempMinSpeed;

        pauseUI.SetActive(false);

        particleSys.Play();

        paused = false;

        //Resume Audio
        AudioSource[] allAudioSources = GameObject.FindObjectsOfType<AudioSource>();

        // Every AudioSource in the scene is unpaused, the counterpart of the pause loop in
        // PauseGame.
        foreach (var audioS in allAudioSources)
        {
            audioS.UnPause();
        }

        pauseButton.gameObject.SetActive(true);

        // timeScale goes back to 1 last, undoing the 0 that PauseGame sets.
        Time.timeScale = 1f;
    }

    public void PauseGame()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();

        // Saved before zeroing so ResumeGame can restore them; if a slow-down is running, its
        // divided values are what gets saved.
        tempMaxSpeed = maxSpeed;
        tempMinSpeed = minSpeed;

        maxSpeed = 0;
        minSpeed = 0;

        pauseUI.SetActive(true);

        particleSys.Pause();

        paused = true;

        //Pause Audio
        AudioSource[] allAudioSources = GameObject.FindObjectsOfType<AudioSource>();

        foreach (var audioS in allAudioSources)
        {
            // Only sources that are playing get paused.
            if (audioS.isPlaying)
            {
                audioS.Pause();
            }

        }

        ShowObjectiveIndicator();

        pauseButton.gameObject.SetActive(false);

        // At timeScale 0, WaitForSeconds waits stop advancing, which freezes TimerAnimation and
        // Generator's boss delay.
        Time.timeScale = 0f;
    }

    public void RestartGame()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();

        Time.timeScale = 1f;

        // A plain restart drops the banked score and resets the multiplier to 1; a revive keeps
        // both.
        if (!isReviving)
        {
            GameObject.Find("ScoreManager").GetComponent<ScoreManager>().ResetScoreBeforeRevive();

            PlayerPrefs.SetInt("Multiplier", 1);
        }

        // Reloading replaces the scene objects, so anything kept across a revive is passed through
        // PlayerPrefs and ScoreManager.
        SceneManager.LoadScene("Game");
    }

    public void MainMenu()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();

        // timeScale is global and survives scene loads, so it is reset before leaving.
        Time.timeScale = 1f;

        SceneManager.LoadScene("Main_Menu2");
    }

    /// <summary>
    /// true divides both limits by slowDownFactor (5/2 with factor 2 becomes 2.5/1) and starts the
    /// fill timer; false restores the Start values and hides the timer.
    /// </summary>
    public void SlowDown(bool val)
    {
        if(val)
        {
            // This flag stops the ramp in Update from overwriting the slowed values.
            isSlowedDown = true;

            maxSpeed /= slowDownFactor;
            minSpeed /= slowDownFactor;

            circularTimer.gameObject.SetActive(true);
            circularTimer.fillAmount = 1;

            StartCoroutine(TimerAnimation());
        }
        else
        {
            isSlowedDown = false;

            // These are the inspector values, not the ramp's current stage, and after 20 s the
            // ramp no longer rewrites them.
            maxSpeed = maxSpeedDef;
            minSpeed = minSpeedDef;

            circularTimer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Drains the fill by 0.01 every 0.05 s while playing, so a full timer takes about 100 steps,
    /// roughly 5 seconds of unpaused time, before the slow-down ends.
    /// </summary>
    IEnumerator TimerAnimation()
    {
        while (circularTimer.fillAmount != 0)
        {
            // While paused or after game over the fill holds, but the loop keeps waiting.
            if (!paused && !gameOver)
            {
                circularTimer.fillAmount -= .01f;
            }
            yield return new WaitForSeconds(.05f);
        }

        SlowDown(false);

        yield return null;
    }

    /// <summary>
    /// Flips the setting, stores it as 1 or 0 and refreshes the sprite; BgAudio does the same for
    /// music, and Update applies the new volume on the next frame.
    /// </summary>
    public void SoundFX()
    {
        if (soundFx)
        {
            soundFx = false;
            PlayerPrefs.SetInt("SoundFX", 0);
        }
        else
        {
            soundFx = true;
            PlayerPrefs.SetInt("SoundFX", 1);
        }
        CheckAudio();
    }

    public void BgAudio()
    {
        if (bgAudio)
        {
            bgAudio = false;
            PlayerPrefs.SetInt("BackgroundAudio", 0);
        }
        else
        {
            bgAudio = true;
            PlayerPrefs.SetInt("BackgroundAudio", 1);
        }
        CheckAudio();
    }

    /// <summary>
    /// Sprites are loaded by path from a Resources folder on every call.
    /// </summary>
    public void CheckAudio()
    {
        if (soundFx)
        {
            soundFxButton.GetComponent<Image>().sprite = Resources.Load("Textures/fx_on", typeof(Sprite)) as Sprite;
        }
        else
        {
            soundFxButton.GetComponent<Image>().sprite = Resources.Load("Textures/fx_off", typeof(Sprite)) as Sprite;
        }

        if (bgAudio)
        {
            bgAudioButton.GetComponent<Image>().sprite = Resources.Load("Textures/audio_on", typeof(Sprite)) as Sprite;
        }
        else
        {
            bgAudioButton.GetComponent<Image>().sprite = Resources.Load("Textures/audio_off", typeof(Sprite)) as Sprite;
        }
    }

    /// <summary>
    /// Four 0.75 s steps, 3 s in all, each retriggering the text animation before spawning starts.
    /// </summary>
    IEnumerator StartAnimation()
    {
        Text tempText = gameText.GetComponent<Text>();
        Animator tempAnim = gameText.GetComponent<Animator>();

        tempText.text = "3";
        tempAnim.SetTrigger("play_anim");
        yield return new WaitForSeconds(.75f);

        tempText.text = "2";
        tempAnim.SetTrigger("play_anim");
        yield return new WaitForSeconds(.75f);

        tempText.text = "1";
        tempAnim.SetTrigger("play_anim");
        yield return new WaitForSeconds(.75f);

        tempText.text = "START";
        tempAnim.SetTrigger("play_anim");
        yield return new WaitForSeconds(.75f);

        // The countdown ends by letting Generator spawn.
        FindObjectOfType<Generator>().IsSpawningActive = true;
    }

    void RecordSessionTime()
    {
        // deltaTime is scaled time, and Update only calls this while playing.
        Timer += Time.deltaTime;
    }

    public void ShowObjectives()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();

        // Clears the entries under ObjectiveUI's second child before ObjectiveController refills
        // it, so repeated opens do not pile up entries.
        foreach (Transform child in ObjectiveUI.transform.GetChild(1).transform)
        {
            Destroy(child.gameObject);
        }

        FindObjectOfType<ObjectiveController>().ShowDailyObjectives(ObjectiveUI);
    }

    public void CloseObjectives()
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();

        // Refreshes the credits and the indicator after the panel closes.
        FindObjectOfType<UIController>().OkBtnPressed();
        UpdateCreditsTxt();

        ShowObjectiveIndicator();
    }

    public void ClaimReward()
    {
        FindObjectOfType<ObjectiveController>().ClaimRewards(RewardTxt);
    }

    public void UpdateCreditsTxt()
    {
        // Passes the current balance from the CoinController on this same object.
        CoinValue.GetComponent<NumberCounter>().AddValue(gameObject.GetComponent<CoinController>().GetCoins());
    }

    public void ShowObjectiveIndicator()
    {
        ObjectiveController objContrl = FindObjectOfType<ObjectiveController>();

        // Alpha 1 shows the indicator and alpha 0 hides it, while the object stays active.
        if(objContrl.CheckIfObjectivesCompleted())
        {
            GameObject.Find("Indicator").GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        else
        {
            GameObject.Find("Indicator").GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
    }

    public void BuyReviveForCredits()
    {
        // A revive costs 30 coins; when SpendCoins returns false, a sound plays and nothing else
        // changes.
        if (FindObjectOfType<CoinController>().SpendCoins(30))
        {
            Revive();
        }
        else
        {
            GameObject.Find("InsufficientCreditsAudio").GetComponent<AudioSource>().Play();
        }
    }

}
