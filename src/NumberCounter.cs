/*
 * Animates the number in a Text from its current value toward a target, one step per delay. Update
 * starts the Counter coroutine whenever none is running, so ticks arrive every countdelay seconds.
 * AddValue and SetValue choose the start value, the step size and the delay. Only the SetValue
 * mode starts and stops the score-count audio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NumberCounter : MonoBehaviour
{
    public Text TextObj;
    int currentValue;
    bool isCountingOn;
    int targetValue;
    /// <summary>
    /// Guard that keeps at most one Counter coroutine running. It is cleared only after the delay.
    /// </summary>
    bool countOn = false;
    float countdelay = 0.05f;
    int incrementor = 1;

    int ActiveCounterType = 1;

    // Start is called before the first frame update
    void Start()
    {
        // Convert.ToInt32 throws if the text is not a whole number, so TextObj must start with
        // numeric text.
        currentValue = System.Convert.ToInt32(TextObj.text);
        
    }

    // Update is called once per frame
    void Update()
    {
        //checks if countter is already counting
        if (!countOn)
            StartCoroutine(Counter());
    }

    IEnumerator Counter()
    {
        countOn = true;
        if (isCountingOn)
        {
            // The last step is cut short at targetValue. With incrementor 7 and target 20, the
            // display shows 0, 7, 14 and 20.
            if (targetValue >= currentValue)
            {
                TextObj.text = (currentValue).ToString();
                // Once currentValue equals targetValue, the step still adds incrementor, so the
                // next tick finds the value past the target and ends counting. The target is
                // therefore displayed exactly once.
                currentValue = (currentValue < targetValue) ? Mathf.Min(currentValue + incrementor, targetValue) : currentValue + incrementor;
            }
            else
            {
                isCountingOn = false;
                if(ActiveCounterType == 2)
                {
                    GameObject.Find("ScoreCounterAudio").GetComponent<AudioSource>().Stop();
                }
            }
               
        }
        yield return new WaitForSeconds(countdelay);
        countOn = false;
    }

    public void AddValue(int val)
    {
        ActiveCounterType = 1;
        targetValue = val;
        // Counting resumes from whatever number is displayed. A target below it stops on the first
        // tick without changing the text.
        currentValue = System.Convert.ToInt32(TextObj.text);
        isCountingOn = true;
        countdelay = 0.05f;
        incrementor = 1;
    }

    public void SetValue(int val)
    {
        GameObject.Find("ScoreCounterAudio").GetComponent<AudioSource>().Play();
        
        ActiveCounterType = 2;
        targetValue = val;
        currentValue = 0;
        isCountingOn = true;
        countdelay = 0.1f;
        // The step is about a tenth of the target, so the count takes roughly ten ticks. For
        // example, 95 steps by 9: 0, 9, … 90, then 95. Targets under 10 step by 1.
        if ((val / 10) > 0)
        {
            incrementor = val / 10;
        }
        else
            incrementor = 1;
    }
}
