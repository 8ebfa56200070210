/*
 * Shows the special in-app offer's remaining time on a TextMesh each frame and turns off its own
 * GameObject as soon as the offer is not available.
 */
using System;
using UnityEngine;

[Serializable]
public class TimerStartUp : MonoBehaviour
{
    public TextMesh timer;
    public Core_InAppControlSc CoreInApp;

    public TimerStartUp()
    {
    }

    public void Start()
    {
        CoreInApp = (Core_InAppControlSc)GameObject.Find("InAppControl").GetComponent(typeof(Core_InAppControlSc));
        // Runs once in Start so the text is set or the object hidden before the first Update.
        Update();
    }

    public void Update()
    {
        if (CoreInApp.IsSpecialInApp())
        {
            object tmp_Timer = CoreInApp.GetSpecialTime();
            string Time = tmp_Timer is string ? (string)tmp_Timer : (string)global::Boo.Lang.Runtime.RuntimeServices.Coerce(tmp_Timer, typeof(string));
            timer.text = Time;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void Main()
    {
    }
}
