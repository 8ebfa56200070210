/*
 * Runs the end-of-session score panel. SetScores looks up session stats, level data and boost data
 * by object name, then places the side elements. It writes the multiplier and level labels and
 * starts one objective animation per task of the next level's challenge. Update then counts score,
 * souls and distance up from zero and handles the video button, which credits the session's souls
 * when the ad completes. Update reads SC, so SetScores has to run before the panel first updates.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Menu_ScoreIndiSc : MonoBehaviour
{
    private Core_SesStatControlSc SC;

    private Core_LevelControlSc LC;

    private Core_BoostDataSc BD;

    private Camera mCamera;

    public TextMesh[] TextRef;

    public Menu_ObjectiveDisplaySc[] ObjectiveDisplay;

    public TextMesh multiText;

    /// <summary>
    /// Count-up fraction, rising 0.5 per second so the totals reach their values after two seconds;
    /// Lerp holds them there afterwards.
    /// </summary>
    private float Anim;

    public Transform[] sideElements;

    public Menu_BtnSc Video_double;

    public Menu_ScoreIndiSc()
    {
    }

    public void Awake()
    {
        // Swaps each of the five text meshes to the font LocalizationController returns for it.
        this.TextRef[0].font = Singleton<LocalizationController>.Instance.GetLocalFont(this.TextRef[0].font);
        this.TextRef[1].font = Singleton<LocalizationController>.Instance.GetLocalFont(this.TextRef[1].font);
        this.TextRef[2].font = Singleton<LocalizationController>.Instance.GetLocalFont(this.TextRef[2].font);
        this.TextRef[3].font = Singleton<LocalizationController>.Instance.GetLocalFont(this.TextRef[3].font);
        this.TextRef[4].font = Singleton<LocalizationController>.Instance.GetLocalFont(this.TextRef[4].font);
    }

    /// <summary>
    /// The video button reappears each time the panel is enabled, since a completed ad hides it.
    /// </summary>
    private void OnEnable()
    {
        this.Video_double.gameObject.SetActive(true);
    }

    public void SetScores()
    {
        this.SC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
        this.LC = (Core_LevelControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
        this.BD = (Core_BoostDataSc)GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc));
        this.mCamera = GameObject.Find("Menu Camera").camera;
        this.SetScale();
        this.Anim = 0f;
        this.multiText.text = "x" + this.BD.PickUpData[5].GetLevel(true);
        string progressLabel = Singleton<LocalizationController>.Instance.GetStr("PROGRESS_ID");
        string levelLabel = Singleton<LocalizationController>.Instance.GetStr("LEVEL_ID");
        TextRef[3].text = levelLabel + " " + this.LC.PlayerLevel + " " + progressLabel + ":";    
        TextRef[4].text = levelLabel + " " + this.LC.PlayerLevel + " " + progressLabel + ":";
        // Tasks come from the challenge of level PlayerLevel + 1. Each display animates from
        // startedObjectives[i] to the task's counter, so ObjectiveDisplay needs an entry per task.
        for (int i = 0; i < this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks.Length; i++)
        {
            MainTask mainTask = this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks[i];
            this.StartCoroutine_Auto(this.ObjectiveDisplay[i].DisplayObjective(mainTask.GetMessage(), mainTask.counter, mainTask.limmit, i, this.SC.startedObjectives[i]));
        }
    }

    public void Update()
    {
        this.Anim += Time.deltaTime * 0.5f;
        this.TextRef[0].text = Mathf.Lerp(0f, this.SC.lastSession_Score, this.Anim).ToString("n0");
        // Souls are rounded up, so a partial count shows the next whole number; score and distance
        // use the n0 format, which groups thousands and drops decimals.
        this.TextRef[1].text = Mathf.CeilToInt(Mathf.Lerp(0f, this.SC.lastSession_Souls, this.Anim)).ToString();
        this.TextRef[2].text = Mathf.Lerp(0f, this.SC.lastSession_Distance, this.Anim).ToString("n0") + " " + Singleton<LocalizationController>.Instance.GetStr("M_ID");
        this.updatebtn();
    }

    public void updatebtn()
    {
        // Active is cleared so one press requests one ad. The callback adds lastSession_Souls to
        // the Player_Souls value stored through IntEnc, saves PlayerPrefs, refreshes the current
        // stats and hides the button.
        if (this.Video_double.Active)
        {
            this.Video_double.Active = false;
            AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd04, delegate
		    {
			    (IntEnc.DeSerializeFromStr("Player_Souls", 0) + (IntEnc)this.SC.lastSession_Souls).SerializeStr("Player_Souls");
			    PlayerPrefs.Save();
			    AdMangager.Instance.InAppControl.Core_SesStatControlSc.UpdateCurrentStats();
			    this.Video_double.gameObject.SetActive(false);
		    }, null);
        }
    }

    public void SetScale()
    {
        Vector3 position = this.sideElements[0].position;
        // Side elements sit 0.11 in from the left and right viewport edges. Their local x is then
        // clamped so the left one stays at 0.26 or more and the right one at -0.26 or less; a left
        // local x of 0.2 becomes 0.26.
        position.x = this.mCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f)).x + 0.11f;
        this.sideElements[0].position = position;
        position = this.sideElements[1].position;
        position.x = this.mCamera.ViewportToWorldPoint(new Vector3(1f, 0f, 0f)).x - 0.11f;
        this.sideElements[1].position = position;
        Vector3 localPosition = this.sideElements[0].localPosition;
        if (localPosition.x < 0.26f)
        {
            localPosition.x = 0.26f;
            this.sideElements[0].localPosition = localPosition;
        }
        localPosition = this.sideElements[1].localPosition;
        if (localPosition.x > -0.26f)
        {
            localPosition.x = -0.26f;
            this.sideElements[1].localPosition = localPosition;
        }
    }

    public void Main()
    {
    }
}
