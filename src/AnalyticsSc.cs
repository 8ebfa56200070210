using UnityEngine;
using UnityGardeFen;

/// <summary>
/// Starts the bundled A/B kit (SFManager) with the ids below and reports run goals to the
/// experiments named below. When the backend failed or the user has no variation, nothing is
/// reported.
/// </summary>
public class AnalyticsSc : MonoBehaviour
{
	public string AppId = "";
	public string AppKey = "";

	// Reported at the start of each run.
	public string ExperimentName = "";
	public string ExperimentGoal = "RunStarted";

	// Reported when a run starts with the gem boost bought.
	public string GemExperimentName = "";
	public string GemExperimentGoal = "GemBoostUsed";

	void Start()
	{
		Core_InAppControlSc IPC = (Core_InAppControlSc)GameObject.Find("InAppControl").GetComponent(typeof(Core_InAppControlSc));
		// Set before Init, as the backend may answer at once.
		SFManager.Instance.initCallback = IPC.GardefenInitialised;
		SFManager.Init(AppId, AppKey);
	}

	public void ReportExperiment()
	{
		Report(ExperimentName, ExperimentGoal);
	}

	public void ReportGemExperiment()
	{
		Report(GemExperimentName, GemExperimentGoal);
	}

	void Report(string experiment, string goal)
	{
		if (string.IsNullOrEmpty(experiment))
			return;

		// The running variation if there is one; otherwise the experiment is started for this user.
		SFVariation variation = SFManager.Instance.getExperiment(experiment);
		if (variation == null)
			variation = SFManager.Instance.initExperiment(experiment);

		if (variation != null)
			variation.trackGoal(goal);
	}
}
