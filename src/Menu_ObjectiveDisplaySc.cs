/*
 * Shows one objective row: its description and count, a progress display, and a lit or unlit star,
 * optionally animating from an earlier progress value. Progress is drawn either as a scaled bar
 * with end caps or as five on/off segments. Callers start the DisplayObjective coroutine, which
 * reads completion from Core_ObjectiveTrackerSc and text sizing from Menu_GuiRessurectSc, both
 * found by object name. Start also creates the skip button when none is assigned. Update shows or
 * hides that button from the current challenge's state and, on a press, records the task index and
 * opens a skip popup.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Menu_ObjectiveDisplaySc : MonoBehaviour
{
    /// <summary>
    /// Caps[0] is shown once progress is above zero and Caps[1] once it is above 0.99, on the
    /// scaled-bar path.
    /// </summary>
    public Transform[] Caps;

    public Transform Bar;

    public TextMesh DescriptionText;

    /// <summary>
    /// Stars[0] is the lit star and Stars[1] the unlit one; both are hidden when DisplayStars is
    /// false.
    /// </summary>
    public Transform[] Stars;

    public bool DisplayStars;

    /// <summary>
    /// When true, progress is drawn with the five Bar2_on/Bar2_off pairs instead of scaling Bar.
    /// </summary>
    public bool barFormat;

    public GameObject[] bars;

    public GameObject[] Bar2_on;

    public GameObject[] Bar2_off;

    /// <summary>
    /// Sets the skip button's visibility when no task of the current challenge has been skipped.
    /// </summary>
    public bool isShowSkip;

    private PopUpControlSc PU;

    private Core_ObjectiveTrackerSc OT;

    private Menu_GuiRessurectSc GuiRess;

    private ParticleSystem myParticle;

    public GameObject SkipBtn;

    private Menu_BtnSc SkipBtnMenuSc;

    /// <summary>
    /// Index into the challenge's tasks; Start sets it from the last character of the object's name
    /// only when it creates the skip button.
    /// </summary>
    public int taskIDRef;

    public SkipBtn skipBtnPopUp;

    /// <summary>
    /// Holds the last progress drawn by the instant path.
    /// </summary>
    public float CurrentProgresssss;

    public Menu_ObjectiveDisplaySc()
    {
    }

    public void ApplayOptions()
    {
        if (!this.DisplayStars && this.Stars.Length < 2)
        {
            this.DisplayStars = false;
        }
        if (!this.DisplayStars)
        {
            this.Stars[0].gameObject.SetActive(false);
            this.Stars[1].gameObject.SetActive(false);
        }
        // Both entries of bars are hidden on every call, whatever the options.
        this.bars[0].SetActive(false);
        this.bars[1].SetActive(false);
    }

    /// <summary>
    /// Passes -1000 as animateValue, which is below -1, so the coroutine takes the instant path and
    /// finishes without waiting a frame.
    /// </summary>
    public void DisplayObjective(string Description, float Value, float MaxValue, int Index)
    {
        this.StartCoroutine_Auto(this.DisplayObjective(Description, Value, MaxValue, Index, -1000f));
    }


    public IEnumerator DisplayObjective(string Description, float Value, float MaxValue, int Index, float animateValue)
    {
        this.ApplayOptions();
        float CurrentProgress = 0f;
        // A zero Value skips the division, so Value 0 with MaxValue 0 gives 0 instead of NaN;
        // otherwise 3 of 10 gives 0.3.
        if (Value != 0f)
        {
            CurrentProgress = Mathf.Clamp01(Value / MaxValue);
        }
        else
        {
            CurrentProgress = 0f;
        }
        float InitialProgress = 0f;
        // An animateValue above -1 is the earlier counter to animate from, turned into a fraction
        // of MaxValue like Value. Anything else sets InitialProgress to 1, which makes the loop
        // below jump straight to CurrentProgress.
        if (animateValue > -1f)
        {
            if (animateValue != 0f)
            {
                InitialProgress = Mathf.Clamp01(animateValue / MaxValue);
            }
            else
            {
                InitialProgress = 0f;
            }
        }
        else
        {
            InitialProgress = 1f;
        }
        if (this.OT == null)
        {
            this.OT = (Core_ObjectiveTrackerSc)GameObject.Find("ObjectivesTracker").GetComponent(typeof(Core_ObjectiveTrackerSc));
        }
        if (animateValue > -1f)
        {
            // A completed objective whose earlier value was already full is forced to 1 and
            // switched to the instant path by setting animateValue to -100.
            if (this.OT.GetObjectiveStatus(Index) && InitialProgress > 0.9999f)
            {
                CurrentProgress = 1f;
                animateValue = -100f;
            }
        }
        else if (this.OT.GetObjectiveStatus(Index))
        {
            CurrentProgress = 1f;
        }
        if (CurrentProgress > 0.99999f)
        {
            this.SetStarOn();
        }
        else
        {
            this.SetStarOff();
        }
        if (this.GuiRess == null)
        {
            this.GuiRess = (Menu_GuiRessurectSc)GameObject.Find("Gui_RessurectWindow").GetComponent(typeof(Menu_GuiRessurectSc));
        }
        this.DescriptionText.anchor = TextAnchor.MiddleLeft;
        // The counter is clamped to MaxValue, so Value 12 of 10 shows 10 / 10 in the reached
        // colour; a MaxValue of 1 or less shows the description alone.
        int vInt = ((Value <= MaxValue) ? ((int)Value) : ((int)MaxValue));
        int vMaxInt = (int)MaxValue;
        string strColor = ((vInt >= vMaxInt) ? "<color=#ffa500ff>" : "<color=#ff7427>");
        string strTmp = this.GuiRess.ResolveTextSize(Description, 30) + ((vMaxInt <= 1) ? string.Empty : string.Concat(new object[]
        {
            "\n <b>",
            strColor,
            vInt,
            "</color><color=#ffa500ff> / ",
            vMaxInt,
            "</color> </b>"
        }));
        this.DescriptionText.text = strTmp;
        Vector3 posTmp = this.DescriptionText.transform.localPosition;
        posTmp.z = 0.021f;
        posTmp.x = 0f;
        this.DescriptionText.transform.localPosition = posTmp;
        // Instant path: draws the final state once and ends the coroutine.
        if (animateValue < -1f)
        {
            if (!this.barFormat)
            {
                if (CurrentProgress > 0f)
                {
                    this.Caps[0].renderer.enabled = true;
                }
                else
                {
                    this.Caps[0].renderer.enabled = false;
                }
                if (CurrentProgress > 0.99f)
                {
                    this.Caps[1].renderer.enabled = true;
                }
                else
                {
                    this.Caps[1].renderer.enabled = false;
                }
                // Lerp from 0 to 1 returns CurrentProgress itself, so the bar's x scale equals the
                // progress.
                float barScale = Mathf.Lerp(0f, 1f, CurrentProgress);
                Vector3 localScale = this.Bar.localScale;
                localScale.x = barScale;
                this.Bar.localScale = localScale;
            }
            this.CurrentProgresssss = CurrentProgress;
            if (this.barFormat)
            {
                for (int i = 0; i < 5; i++)
                {
                    // Segment i lights when progress reaches (i + 1) × 0.19999, and the first
                    // segment lights for any progress above zero. For example, 0.45 lights
                    // segments 0 and 1, and 1.0 lights all five since 5 × 0.19999 = 0.99995.
                    if (((i + 1) * 0.19999f <= CurrentProgress) || (i == 0 && CurrentProgress > 0f))
                    {
                        this.Bar2_on[i].SetActive(true);
                        this.Bar2_off[i].SetActive(false);
                    }
                    else
                    {
                        this.Bar2_on[i].SetActive(false);
                        this.Bar2_off[i].SetActive(true);
                    }
                }
            }
            yield break;
        }
        if (this.OT == null)
        {
            this.OT = (Core_ObjectiveTrackerSc)GameObject.Find("ObjectivesTracker").GetComponent(typeof(Core_ObjectiveTrackerSc));
        }
        float anim = 0f;
        // anim grows by one per second, so the animation lasts about a second with one step per
        // frame.
        while (anim < 1f)
        {
            anim += Time.deltaTime * 1f;
            float AnimatedProgerss;
            // When progress has not increased, it jumps to the final value and the loop ends after
            // this frame.
            if (InitialProgress < CurrentProgress)
            {
                AnimatedProgerss = Mathf.Lerp(InitialProgress, CurrentProgress, anim);
            }
            else
            {
                AnimatedProgerss = CurrentProgress;
                anim = 1f;
            }
            if (this.barFormat)
            {
                for (int b = 0; b < 5; b++)
                {
                    // The first segment tests CurrentProgress, not the animated value, so it is
                    // lit from the first frame whenever the final progress is above zero.
                    if (((b + 1) * 0.19999f <= AnimatedProgerss) || (b == 0 && CurrentProgress > 0f))
                    {
                        this.Bar2_on[b].SetActive(true);
                        this.Bar2_off[b].SetActive(false);
                    }
                    else
                    {
                        this.Bar2_on[b].SetActive(false);
                        this.Bar2_off[b].SetActive(true);
                    }
                }
            }
            // Each animated frame whose progress is full lights the star and emits six particles.
            if (AnimatedProgerss > 0.99999f)
            {
                this.SetStarOn();
                this.myParticle.Emit(6);
            }
            else
            {
                this.SetStarOff();
            }
            yield return null;
        }
    }

    public void Main()
    {
    }

    /// <summary>
    /// Has no effect when DisplayStars is false; SetStarOn below follows the same rule.
    /// </summary>
    public void SetStarOff()
    {
        if (this.DisplayStars)
        {
            this.Stars[0].gameObject.SetActive(false);
            this.Stars[1].gameObject.SetActive(true);
        }
    }

    public void SetStarOn()
    {
        if (this.DisplayStars)
        {
            this.Stars[0].gameObject.SetActive(true);
            this.Stars[1].gameObject.SetActive(false);
        }
    }

    public void Start()
    {
        // GuiRess must be found before the skip button is created, since the button's prefab comes
        // from Menu_GuiRessurectSc.
        this.PU = (PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc));
        this.OT = (Core_ObjectiveTrackerSc)GameObject.Find("ObjectivesTracker").GetComponent(typeof(Core_ObjectiveTrackerSc));
        this.GuiRess = (Menu_GuiRessurectSc)GameObject.Find("Gui_RessurectWindow").GetComponent(typeof(Menu_GuiRessurectSc));
        this.myParticle = (ParticleSystem)base.transform.FindChild("Level_StarParticle").GetComponent(typeof(ParticleSystem));
        this.ApplayOptions();
        if (this.SkipBtn == null)
        {
            this.SkipBtn = (GameObject)UnityEngine.Object.Instantiate(this.GuiRess.skipBtnPref);
            this.SkipBtn.transform.SetParent(base.transform);
            this.SkipBtn.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            this.SkipBtn.transform.localPosition = new Vector3(0.536f, -0.001f, -0.021f);
            this.SkipBtn.transform.localScale = Vector3.one;
            this.SkipBtnMenuSc = this.SkipBtn.GetComponentInChildren<Menu_BtnSc>();
            // Children of the new button are moved to its local origin.
            foreach (Transform child in this.SkipBtn.transform)
            {
                child.localPosition = new Vector3(0f, 0f, 0f);
            }
            // Parses the last character of the object's name as a digit, so a name ending in 2
            // gives task index 1; a non-digit makes int.Parse throw.
            string lastChar = base.name.Substring(base.name.Length - 1, 1);
            this.taskIDRef = int.Parse(lastChar) - 1;
        }
        else
        {
            // An assigned button keeps taskIDRef as already set.
            this.SkipBtnMenuSc = this.SkipBtn.GetComponentInChildren<Menu_BtnSc>();
        }
    }

    /// <summary>
    /// Visibility rules run in order and later ones win. Any skipped task hides the button;
    /// otherwise isShowSkip decides. A task whose progress is exactly 1, or a challenge with
    /// difficulty 0, then hides it.
    /// </summary>
    public void Update()
    {
        if (Singleton<ChallengeController>.Instance.challenge != null)
        {
            bool firstSkipped = Singleton<ChallengeController>.Instance.challenge.isSkiped[0] == 1;
            bool secondSkipped = Singleton<ChallengeController>.Instance.challenge.isSkiped[1] == 1;
            bool thirdSkipped = Singleton<ChallengeController>.Instance.challenge.isSkiped[2] == 1;
            if (firstSkipped || secondSkipped || thirdSkipped)
            {
                if (this.SkipBtn != null)
                {
                    this.SkipBtn.SetActive(false);
                }
            }
            else if (this.SkipBtn != null)
            {
                this.SkipBtn.SetActive(this.isShowSkip);
            }
            if (Singleton<ChallengeController>.Instance.challenge.tasks[this.taskIDRef].GetTaskProgress() == 1f && this.SkipBtn != null)
            {
                this.SkipBtn.SetActive(false);
            }
            if (Singleton<ChallengeController>.Instance.challenge.difficulty == 0)
            {
                this.SkipBtn.SetActive(false);
            }
        }
        // A press is handled once because Active is cleared. It then calls settime(false), stores
        // taskIDRef as the challenge's skip target, and shows skipBtnPopUp if assigned or popup 22
        // otherwise.
        if (this.SkipBtnMenuSc.Active)
        {
            this.SkipBtnMenuSc.Active = false;
            ((TempPauseBtn)UnityEngine.GameObject.Find("GameGui").GetComponent(typeof(TempPauseBtn))).settime(false);
            Singleton<ChallengeController>.Instance.currentChallengeSkipID = this.taskIDRef;
            if (this.skipBtnPopUp != null)
            {
                this.skipBtnPopUp.gameObject.SetActive(true);
            }
            else
            {
                this.PU.CallPopUp(22);
            }
            Debug.Log("currentChallengeSkipID= " + this.taskIDRef);
        }
    }
}
