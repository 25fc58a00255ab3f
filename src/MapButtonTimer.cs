/*
 * Runs a per-button cooldown on the map and keeps its end time and a reward-ready flag in
 * PlayerPrefs, keyed by the object's name. Awake restores a pending reward, or resumes or finishes
 * a saved wait by comparing it with the clock; Start begins a new wait when neither exists. CTimer
 * counts down each second and then calls TimerFinished, which clears the saved end time, marks the
 * reward ready and enables the button. CollectReward pays coins and starts the next wait later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapButtonTimer : MonoBehaviour
{
    public Animator timerFinishedAnimator;
    [Space(5)]
    public int hoursToWait;
    public int minutesToWait;
    public int secondsToWait;
    public Text timerText;
    private DateTime currentTime;
    private DateTime endTime;
    private TimeSpan timeToWait;
    private TimeSpan timeDifference;
    TimeSpan timerTick = new TimeSpan(0, 0, 1);
    TimeSpan rewardTick = new TimeSpan(0, 30, 0);
    WaitForSeconds waitForSec = new WaitForSeconds(1f);
    private Coroutine rewardCoinsCoroutine;
    private string prefsTempTime;
    private string tempTimeDifString;
    private int notifTimer;
    private bool rewardReady;

    private void Awake()
    {
        Debug.Log("Timer Awake");
        
        // The extra second pairs with CTimer stopping at one second left. A 10-second setting
        // starts at 11, shows 00:00:10 down to 00:00:01, then finishes.
        timeToWait = new TimeSpan(hoursToWait, minutesToWait, secondsToWait + 1);
        notifTimer = secondsToWait + 60 * minutesToWait + 3600 * hoursToWait;

        // Both keys end in the GameObject name, so each button needs a distinct name to keep its
        // own state.
        if (PlayerPrefs.HasKey("MapButtonReward" + name))
        {
            if(PlayerPrefs.GetInt("MapButtonReward" + name) == 0)
            {
                rewardReady = false;
            }
            else
            {
                timerFinishedAnimator.Play("ChestReady");
                transform.GetChild(0).gameObject.SetActive(false);
                rewardReady = true;
            }
        }

        if (PlayerPrefs.HasKey("MapButtonTimer" + name) && rewardReady == false)
        {
            GetComponent<Button>().enabled = false;

            prefsTempTime = PlayerPrefs.GetString("MapButtonTimer" + name);
            // The result of TryParse is not checked. On failure endTime stays at the DateTime
            // default, the difference is negative and the wait ends at once.
            DateTime.TryParse(prefsTempTime, out endTime);

            currentTime = DateTime.Now;
            timeDifference = endTime.Subtract(currentTime);

            if (timeDifference < TimeSpan.Zero)
            {
                TimerFinished();
            }
            else
            {
                StartCoroutine("CTimer");
            }
        }
    }

    private void Start()
    {
        StartButtonTimer();
    }

    public void StartButtonTimer()
    {
        Debug.Log("Timer Start" + rewardReady);

        if ((PlayerPrefs.HasKey("MapButtonTimer" + name) == false) && (rewardReady == false))
        {
            timerText.text = string.Empty;
            transform.GetChild(0).gameObject.SetActive(true);
            GetComponent<Button>().enabled = false;


            currentTime = DateTime.Now;
            endTime = currentTime + timeToWait;
            // Written with ToString and read back in Awake with TryParse, both under the current
            // culture.
            PlayerPrefs.SetString("MapButtonTimer" + name, endTime.ToString());
            PlayerPrefs.Save();
            timeDifference = endTime.Subtract(currentTime);

            StartCoroutine("CTimer");
        }
    }

    public void RewardTime()
    {
        // Only a running wait has its end time saved.
        if (!PlayerPrefs.HasKey("MapButtonTimer" + name))
        {
            return;
        }

        // Takes rewardTick off the running wait; CTimer shows the shorter wait from its next tick.
        endTime = endTime.Subtract(rewardTick);
        // currentTime is the coroutine's stepped clock, so this agrees with the countdown. With 45
        // minutes left the wait drops to 15 minutes; with 20 minutes left it ends.
        timeDifference = endTime.Subtract(currentTime);

        if (timeDifference <= TimeSpan.Zero)
        {
            TimerFinished();
        }
        else
        {
            PlayerPrefs.SetString("MapButtonTimer" + name, endTime.ToString());
            PlayerPrefs.Save();
        }
    }

    void TimerFinished()
    {
        Debug.Log("CTimer finished");

        StopCoroutine("CTimer");

        if (PlayerPrefs.HasKey("MapButtonTimer" + name))
        {
            PlayerPrefs.DeleteKey("MapButtonTimer" + name);
            PlayerPrefs.Save();
        }


        transform.GetChild(0).gameObject.SetActive(false);
        PlayerPrefs.SetInt("MapButtonReward" + name, 1);
        rewardReady = true;
        GetComponent<Button>().enabled = true;


        timerFinishedAnimator.Play("ChestReady");
    }

    IEnumerator CTimer()
    {
        Debug.Log("CTimer started");

        // The clock advances a fixed second per loop instead of rereading DateTime.Now; the saved
        // end time meets the real clock again only in Awake.
        while (timeDifference > timerTick)
        {
            currentTime = currentTime.Add(timerTick);
            timeDifference = endTime.Subtract(currentTime);

            tempTimeDifString = timeDifference.ToString();
            // The TimeSpan text is hh:mm:ss, followed by fractions after a resumed wait; cutting
            // at 8 characters turns 00:09:59.1234567 into 00:09:59.
            if(tempTimeDifString.Length > 8)
            {
                tempTimeDifString = tempTimeDifString.Remove(8);
            }

            timerText.text = tempTimeDifString;

            yield return waitForSec;
        }

        TimerFinished();

    }

    public void CollectReward()
    {
        if(rewardReady == true)
        {
            timerFinishedAnimator.Play("ChestOpen");
            GameObject.Find("Canvas/UIButtonsHolder/CoinsBg/AnimationHolder").GetComponent<Animator>().Play("GetCoinsCounter");
            // Written without Save here; the Save in StartButtonTimer, invoked four seconds later,
            // stores it.
            PlayerPrefs.SetInt("MapButtonReward" + name, 0);
            rewardReady = false;
            if (rewardCoinsCoroutine == null)
            {
                rewardCoinsCoroutine = StartCoroutine(CRewardCoins());
            }

            // The four-second delay outlasts the coin payout, which ends 2.45 seconds after the
            // collect.
            Invoke("StartButtonTimer", 4);
        }
    }

    IEnumerator CRewardCoins()
    {
        yield return new WaitForSeconds(2.15f);
        GlobalVariables.ChangeCoins(1);
        yield return new WaitForSeconds(0.2f);
        GlobalVariables.ChangeCoins(1);
        yield return new WaitForSeconds(0.1f);
        GlobalVariables.ChangeCoins(1);
        rewardCoinsCoroutine = null;
    }
}
