/*
 * Fills the result texts for the last session and counts them up from zero. SetScores caches the
 * scene components, resets the animation, writes the multiplier and the level heading, and starts
 * one objective animation per task of the level after PlayerLevel, each from its startedObjectives
 * value. Update then lerps score, souls and distance toward their session values until
 * OverPanelManager reports a watched video.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverScore : MonoBehaviour
{
	private Core_SesStatControlSc SC;

	private Core_LevelControlSc LC;

	private Core_BoostDataSc BD;

	public Text[] TextRef;

	public OverTask[] ObjectiveDisplay;

	public Text multiText;

	private float Anim;

	public Transform[] sideElements;

	public void Awake()
	{
	}

	private void OnEnable()
	{
		Adunion4Unity.Instance.CloseBanner();
	}

	public void SetScores()
	{
		// Update reads SC, so SetScores must run before this object's first update.
		this.SC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
		this.LC = (Core_LevelControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
		this.BD = (Core_BoostDataSc)GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc));
		this.Anim = 0f;
		// PickUpData entry 5 supplies the multiplier, read with status true.
		this.multiText.text = "x" + this.BD.PickUpData[5].GetLevel(true).ToString();
		string progressLabel = Singleton<LocalizationController>.Instance.GetStr("PROGRESS_ID");
		string levelLabel = Singleton<LocalizationController>.Instance.GetStr("LEVEL_ID");
		this.TextRef[3].text = levelLabel + " " + this.LC.PlayerLevel.ToString() + " " + progressLabel + ":";
		for (int i = 0; i < this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks.Length; i++)
		{
			MainTask mainTask = this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks[i];
			base.StartCoroutine_Auto(this.ObjectiveDisplay[i].DisplayObjective_2(mainTask.GetMessage(), mainTask.counter, mainTask.limmit, i, this.SC.startedObjectives[i]));
		}
	}

	public void SetAfterVideo()
	{
		// Souls are rounded up before tripling, so 7.2 becomes 8 and shows 24.
		this.TextRef[1].text = (Mathf.CeilToInt(this.SC.lastSession_Souls) * 3).ToString();
	}

	public void Update()
	{
		if (!OverPanelManager.instance.isWatchVideo)
		{
			// Anim grows by half the frame time, so the totals reach their end values after about
			// two seconds; Lerp clamps its factor, so they stay there afterwards.
			this.Anim += Time.deltaTime * 0.5f;
			this.TextRef[0].text = Mathf.Lerp(0f, this.SC.lastSession_Score, this.Anim).ToString("n0");
			this.TextRef[1].text = Mathf.CeilToInt(Mathf.Lerp(0f, this.SC.lastSession_Souls, this.Anim)).ToString();
			this.TextRef[2].text = Mathf.Lerp(0f, this.SC.lastSession_Distance, this.Anim).ToString("n0") + " " + Singleton<LocalizationController>.Instance.GetStr("M_ID");
		}
	}
}
