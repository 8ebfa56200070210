/*
 * Counts down a 48-hour window for the special in-app offer and shows it as HH:MM:SS on a TextMesh
 * and on the gift-pack panel while the offer is available. The end time is saved as a string under
 * EndTimeSU_1, and EndDateSetted_1 marks whether a window has been set. When the countdown reaches
 * zero or goes negative, the flag and isstart are cleared, so the next read starts a fresh window.
 */
using System;
using UnityEngine;
public class TimeMangager : MonoBehaviour
{
    public static TimeMangager instance;
    public TextMesh timings;
    public bool isstart;
    public System.DateTime endtime;
    private string text;
    private Core_InAppControlSc IPC;

    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        IPC = ((Core_InAppControlSc)GameObject.Find("InAppControl").GetComponent(typeof(Core_InAppControlSc)));
    }

    void Update()
    {
        if (IPC.IsSpecialInApp())
        {
            object tmp_Time = GetRemainTime();
            // The value is always a string here; a non-string would be converted to one.
            text = tmp_Time is string ? (string)tmp_Time : (string)global::Boo.Lang.Runtime.RuntimeServices.Coerce(tmp_Time, typeof(string));
            if (text == "00:00:00")
            {
                SPlayerPrefs.SetInt("EndDateSetted_1", 0);
                isstart = false;
            }

            timings.text = text;
            GiftPackPanelManager.instance.SetCountTime(text);
        }
    }

    public object GetRemainTime()
    {
        if (!isstart)
        {
            LoadRemainTime();
        }
        object Output = null;
        System.DateTime timeNow = System.DateTime.Now;
        System.TimeSpan timeResult = endtime - timeNow;

        // TotalHours is cut toward zero, so 47.9 hours shows as 47. An end 48 or more hours away
        // calls ResetTime, though this call still formats the old span.
        int hour = (int)timeResult.TotalHours;
        if (hour >= 48)
            ResetTime();

        // Each part is padded to two digits, so 5 h 3 m 7 s shows as 05:03:07.
        string hourStr = (hour > 9 ? "" : "0") + hour;

        string minStr = "" + timeResult.Minutes;
        if (minStr.Length <= 1)
            minStr = "0" + minStr;
        string secStr = "" + timeResult.Seconds;

        if (secStr.Length <= 1)
            secStr = "0" + secStr;

        Output = hourStr + ":" + minStr + ":" + secStr;
        // Just past the end, for example at -30 s, the result is 00:00:-30. Any leading minus
        // clears the flag so the next call loads a new window.
        if (hourStr[0] == '-' || minStr[0] == '-' || secStr[0] == '-')
        {
            SPlayerPrefs.SetInt("EndDateSetted_1", 0);
            isstart = false;

        }
        return Output;
    }

    public void LoadRemainTime()
    {
        if (!isstart)
        {
            isstart = true;
            System.DateTime timeWork = System.DateTime.Now;
            if (SPlayerPrefs.GetInt("EndDateSetted_1", 0) == 0)
            {
                SPlayerPrefs.SetInt("EndDateSetted_1", 1);
                string tmpStr = SPlayerPrefs.GetString("EndTimeSU_1", timeWork.ToString());
                // A new window ends 48 hours after the stored EndTimeSU_1, or 48 hours after now
                // if nothing is stored. Dates are written with DateTime.ToString and read with
                // Convert.ToDateTime, both using the current culture.
                endtime = Convert.ToDateTime(tmpStr).AddHours(48);

                SPlayerPrefs.SetString("EndTimeSU_1", endtime.ToString());
                PlayerPrefs.Save();
            }
            else
            {
                string tmpStr = SPlayerPrefs.GetString("EndTimeSU_1", timeWork.ToString());
                endtime = Convert.ToDateTime(tmpStr);
            }
        }
    }
    public void ResetTime()
    {
        System.DateTime timeWork = System.DateTime.Now;

        endtime = timeWork.AddHours(48);

        SPlayerPrefs.SetString("EndTimeSU_1", endtime.ToString());
        PlayerPrefs.Save();
    }
}
