/*
 * Counts a number of seconds down once a second and writes it to this object's TextMesh as
 * localized days, hours, minutes and seconds.
 */
using UnityEngine;
using System;

public class TuesdayTimeLeft : MonoBehaviour {

    int timeLeft;
    TextMesh timeLeftTxt;
    string dayLabel = "d";
    string hourLabel = "h";
    string minuteLabel = "m";
    string secondLabel = "s";
    bool error;

    void Start()
    {
        timeLeftTxt = GetComponent<TextMesh>();
        dayLabel = LanguageManager.Instance.getString("day_label");
        hourLabel = LanguageManager.Instance.getString("hour_label");
        minuteLabel = LanguageManager.Instance.getString("minute_label");
        secondLabel = LanguageManager.Instance.getString("second_label");
        // The first tick runs at once, then every second; the count itself comes from setTimeLeft.
        InvokeRepeating("updateTime", 0 , 1);
    }

    /// <summary>
    /// True once the count has dropped below zero, one tick after zero was shown, unless error is
    /// set.
    /// </summary>
    public bool mustRecallTimer()
    {
        return timeLeft < 0 && !error;
    }

    public void setTimeLeft(int pTimeLeft)
    {
        timeLeft = pTimeLeft;
    }

    public int getDayLeft()
    {
        // Zero is reported as -1; otherwise whole days, e.g. 90000 seconds gives 1.
        if( timeLeft == 0)
        {
            return -1;
        }
        return TimeSpan.FromSeconds(timeLeft).Days;
    }

    /// <summary>
    /// Shows zero, then stops below it; for example 3661 seconds shows 0d 1h 1m 1s, then becomes
    /// 3660.
    /// </summary>
    public void updateTime()
    {
        if (timeLeft >= 0)
        {
            TimeSpan ts = TimeSpan.FromSeconds(timeLeft);
            timeLeftTxt.text = Mathf.Floor(ts.Days) + dayLabel + " " + Mathf.Floor(ts.Hours) + hourLabel + " " + Mathf.Floor(ts.Minutes) + minuteLabel + " " + Mathf.Floor(ts.Seconds) + secondLabel;
            --timeLeft;
          
        }

    }
}
