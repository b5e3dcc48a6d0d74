/*
 * Tracks one run's score and combo multiplier. It redraws both every frame and shows a label the
 * first time the total beats the saved top score. At the end of a run, StoreHighScore merges the
 * total into ten PlayerPrefs high-score slots and records the daily best score.
 * StoreUnconvertedScore then adds the score to a pool, which ConvertAndStoreCoins turns into whole
 * coins at 2500 points each. A score saved before a revive is kept in PlayerPrefs and added to the
 * displayed and stored totals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ScoreManager : MonoBehaviour
{
    public Text scoreText;
    public Text multiplierText;
    public int score;
    int multiplier;
    int maxMultiplier;
    /// <summary>
    /// Highest multiplier reached this run. It is only saved in StoreHighScore.
    /// </summary>
    int currentMaxMultiplier;
    public bool SummonBoss1;

    ReportController ReportCtrl;

    bool isNewHighscore;
    public GameObject NewHighscoreLabel;
    // Start is called before the first frame update

    int CoinconvertValue = 2500;      //for 2500 in game score you get 1 coin in lobby

    /// <summary>
    /// Seeds missing PlayerPrefs keys so the reads below get defined values. With no saved
    /// "Multiplier", a run starts at 1.
    /// </summary>
    void Start()
    {
        ReportCtrl = FindObjectOfType<ReportController>();
        if (!PlayerPrefs.HasKey("MaxMultiplier"))
        {
            PlayerPrefs.SetInt("MaxMultiplier", 0);
        }
        if (!PlayerPrefs.HasKey("Multiplier"))
        {
            PlayerPrefs.SetInt("Multiplier", 1);
        }

        maxMultiplier = PlayerPrefs.GetInt("MaxMultiplier");

        currentMaxMultiplier = 0;
        score = 0;
        multiplier = PlayerPrefs.GetInt("Multiplier");

    }

    // Update is called once per frame
    void Update()
    {
        if(SummonBoss1)
        {
            // Holds the score at 600 every frame while the flag is on, overriding any gains.
            score = 600;
        }
        if(!FindObjectOfType<GameManager>().gameOver)
        {
            // GetScoreBeforeRevive returns -1 when no key exists, so the total only includes it
            // when it is positive.
            if(GetScoreBeforeRevive()>0)
            {
                scoreText.text = "SCORE : " + (score + GetScoreBeforeRevive());
            }
            else
            {
                scoreText.text = "SCORE : " + score;
            }
            
        }

        if (multiplier > 1)
        {
            multiplierText.gameObject.SetActive(true);
            multiplierText.text = "X" + multiplier;
        }
        else
        {
            multiplierText.gameObject.SetActive(false);
        }
        if (currentMaxMultiplier < multiplier)
        {
            currentMaxMultiplier = multiplier;
        }

        // Compares the displayed total, with any pre-revive part, against the saved top score; the
        // label shows once per run.
        if ((GetScoreBeforeRevive() > 0 ? score + GetScoreBeforeRevive() : score) > GetTopHighScore() && !isNewHighscore)
        {
            isNewHighscore = true;
            NewHighscoreLabel.SetActive(true);
            Debug.Log("NEW HIGHSCORE ACHIEVED !!!");
        }
    }
    public void IncreaseScore()
    {
        // Base 10 points scaled by the combo, so a multiplier of 3 adds 30.
        score += 10 * multiplier;
    }
    public void IncreaseScore(int val)
    {
        score += val * multiplier;
    }
    public void IncreaseMultiplier()
    {
        multiplier++;
    }
    /// <summary>
    /// Records the run's combo in the daily report before losing it, and only when it beats the
    /// stored best.
    /// </summary>
    public void ResetMultiplier()
    {
        // Store Combo
        int BestCombo = ReportCtrl.GetDailyReport().BestCombo;
        if (multiplier > BestCombo)
        {
            ReportCtrl.SetDailyReportValue(ReportFields.BestCombo, multiplier);
        }

        multiplier = 1;
    }

    public bool StoreHighScore()
    {
        List<int> Highscores = new List<int>();
        // Missing slots are written as 0, so later reads of Highscore0 and the others are defined.
        for (int i = 0; i < 10; i++)        //For checking top 10 current scores
        {
            if (!PlayerPrefs.HasKey("Highscore" + i))
            {
                PlayerPrefs.SetInt("Highscore" + i, 0);
            }
            Highscores.Add(PlayerPrefs.GetInt("Highscore" + i, 0));
        }

        //Add current score to Higscores list
        Highscores.Add(score + PlayerPrefs.GetInt("ScoreScoreBeforeRevive"));

        // Check for Best Score
        int BestScore = ReportCtrl.GetDailyReport().BestScore;
        if (score + PlayerPrefs.GetInt("ScoreScoreBeforeRevive") > BestScore)
        {
            ReportCtrl.SetDailyReportValue(ReportFields.BestScore, score + PlayerPrefs.GetInt("ScoreScoreBeforeRevive"));
        }

        // Sort List
        Highscores.Sort();

        // Reverse
        Highscores.Reverse();

        for (int i = 0; i < 10; i++)
        {
            PlayerPrefs.SetInt("Highscore" + i, Highscores[i]);
        }

        if (maxMultiplier < currentMaxMultiplier)
        {
            PlayerPrefs.SetInt("MaxMultiplier", currentMaxMultiplier);
        }

        // Also true when the total ties an existing top score.
        if (Highscores[0] == score + PlayerPrefs.GetInt("ScoreScoreBeforeRevive"))
        {
            return true;        //to convert score based achievements to ingame rewards
        }
        else
        {
            return false;
        }
    }
    int GetTopHighScore()
    {
        return PlayerPrefs.GetInt("Highscore0");
    }

    /// <summary>
    /// Adds only this run's score, without the pre-revive part. Returns the running pool.
    /// </summary>
    public int StoreUnconvertedScore()
    {
        if (PlayerPrefs.HasKey("UnconvertedScore"))
        {
            PlayerPrefs.SetInt("UnconvertedScore", PlayerPrefs.GetInt("UnconvertedScore") + score);
        }
        else
        {
            PlayerPrefs.SetInt("UnconvertedScore", score);
        }

        return PlayerPrefs.GetInt("UnconvertedScore");
    }
    public int ConvertAndStoreCoins()
    {
        if (PlayerPrefs.HasKey("Coins"))   //just for precaution
        {
            int val = PlayerPrefs.GetInt("Coins");
            
            // Integer division keeps the remainder in the pool. For example, 6100 gives 2 coins
            // and leaves 1100 for later.
            int IncomingCoins = (PlayerPrefs.GetInt("UnconvertedScore") / CoinconvertValue);
            int RemainingUnconvertedValue = PlayerPrefs.GetInt("UnconvertedScore") - (IncomingCoins * CoinconvertValue);

            PlayerPrefs.SetInt("Coins",val + IncomingCoins);
            PlayerPrefs.SetInt("UnconvertedScore", RemainingUnconvertedValue);

        }
        else
        {
            int IncomingCoins = (PlayerPrefs.GetInt("UnconvertedScore") / CoinconvertValue);
            int RemainingUnconvertedValue = PlayerPrefs.GetInt("UnconvertedScore") - (IncomingCoins * CoinconvertValue);

            PlayerPrefs.SetInt("Coins", IncomingCoins);
            PlayerPrefs.SetInt("UnconvertedScore", RemainingUnconvertedValue);
        }

        return PlayerPrefs.GetInt("Coins");

    }
    public void SetScoreBeforeRevive(int score)
    {
        PlayerPrefs.SetInt("ScoreScoreBeforeRevive",score);
    }

    public void ResetScoreBeforeRevive()
    {
        PlayerPrefs.SetInt("ScoreScoreBeforeRevive", 0);
    }

    public int GetScoreBeforeRevive()
    {
        if(PlayerPrefs.HasKey("ScoreScoreBeforeRevive"))
        {
            return PlayerPrefs.GetInt("ScoreScoreBeforeRevive");
        }
        else
        {
            return -1;
        }
    }


    public int GetCurretMultiplier()
    {
        return multiplier;
    }
}
