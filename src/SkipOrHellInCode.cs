/*
 * Slides a tutorial skip button in and out along its local z axis. While the tutorial is active,
 * the button eases toward -0.567 until showUpTimer passes 9 seconds, then eases back to the hidden
 * -0.786, and after 15 seconds the script disables itself. PressSkip ends the tutorial, marks all
 * three tutorial steps as done and jumps the timer to 9 so the button slides away.
 */
using System;
using UnityEngine;

[Serializable]
public class SkipOrHellInCode : MonoBehaviour
{
    public Menu_BtnSc btn;
    public Core_TutorialControlSc tut;
    public TempPauseBtn tmpMenu;
    public bool showUp;
    public float showUpTimer;

    public SkipOrHellInCode()
    {
    }

    public void Start()
    {
        this.showUpTimer = 0.0f;
        this.showUp = false;
        // Snaps to the hidden z.
        Vector3 newPosition = this.transform.localPosition;
        newPosition.z = -0.786f;
        this.transform.localPosition = newPosition;
    }

    public void Restart()
    {
        this.enabled = true;
        this.Start();
        // Restart re-enables the script and resets it, but hides the object entirely when the last
        // tutorial step is already stored as done.
        if (PlayerPrefs.GetInt("Tut_3", 0) == 1)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void PressSkip()
    {
        if (this.tut.TutorialActive)
        {
            this.showUpTimer = 9f;
            this.tut.DeactivateTutorial();
            PlayerPrefs.SetInt("Tut_1", 1);
            PlayerPrefs.SetInt("Tut_2", 1);
            PlayerPrefs.SetInt("Tut_3", 1);
            this.tmpMenu.PauseRelease();
        }
    }

    public void Update()
    {
        if (this.tut.TutorialActive)
        {
            this.showUp = true;
        }
        else if (PlayerPrefs.GetInt("Tut_3", 0) == 1 && this.showUpTimer < 9f)
        {
            this.showUpTimer = 9f;
        }

        if (this.showUp)
        {
            this.showUpTimer += Time.deltaTime;
            if (this.showUpTimer > 9f)
            {
                Vector3 newPosition = this.transform.localPosition;
                // A fixed step of 7.5 percent per frame makes the easing speed depend on the frame
                // rate.
                newPosition.z = Mathf.Lerp(newPosition.z, -0.786f, 0.075f);
                this.transform.localPosition = newPosition;
            }
            else
            {
                Vector3 newPosition = this.transform.localPosition;
                newPosition.z = Mathf.Lerp(newPosition.z, -0.567f, 0.075f);
                this.transform.localPosition = newPosition;
            }

            if (this.showUpTimer > 15f)
            {
                this.enabled = false;
            }
        }
    }
}
