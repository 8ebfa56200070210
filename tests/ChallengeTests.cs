// Issue 4: a MainTask's limit, counting and completion through ChallengeController, and the saved challenge across a reboot.
using UnityEngine;
using Xunit;

public class ChallengeTests
{
	static ChallengeController Boot(string dir = null)
	{
		Harness.Boot(dir);
		Harness.Run(0.5f);
		return Singleton<ChallengeController>.Instance;
	}

	// the limit MakeTaskLimmit builds before its rounding (at most 5 % off), jitter (3 % past the curve's end) and truncation
	static float RawLimit(MainTask t, int diff)
	{
		float factor = (t.subTask != null ? t.subTask.difficulty * t.subTaskFactor : 1f) * (t.isPerSession ? 1f : Challenge.GLOBAL_TASK_FACTOR);
		float raw = t.limmitFactor * factor * (diff <= 100 ? t.growCurve.Evaluate(diff / 100f) : t.growCurve.Evaluate(1f) * (1f + 0.005f * (diff - 100)));
		if (t.isGrowByMultiplier) raw *= diff < 10 ? diff + 10 : diff < 20 ? diff + 15 : diff + 20;
		return Mathf.Max(raw, 1f);
	}

	static void AssertLimitFromCurve(MainTask t, int diff)
	{
		float raw = RawLimit(t, diff), slack = diff <= 100 ? 0.05f : 0.085f;
		Assert.True(t.limmit >= 1 && t.limmit == (int)t.limmit);
		Assert.InRange(t.limmit, raw * (1 - slack) - 1, raw * (1 + slack) + 1);
	}

	[Fact]
	public void RolledTasksTakeTheirLimitFromTheGrowthCurveAndFactors()
	{
		ChallengeController cc = Boot();
		bool total = false, sub = false;
		foreach (int level in new[] { 40, 62, 110 })
		{
			cc.RestartData(level);
			Challenge chg = cc.challenge;
			Assert.Equal(level - 2, chg.difficulty);
			for (int i = 0; i < 3; i++)
			{
				MainTask t = chg.tasks[i];
				AssertLimitFromCurve(t, level - 2);
				total |= !t.isPerSession;
				sub |= t.subTask != null;
			}
		}
		// the rolls met the total-task and sub-task factors
		Assert.True(total && sub);
	}

	[Fact]
	public void ScriptedLevelsKeepTheirFixedLimitsAndAPartialSetRollsTheRest()
	{
		ChallengeController cc = Boot();
		cc.RestartData(3);
		MainTask[] t = cc.challenge.tasks;
		Assert.Equal(new float[] { 1, 6000, 100 }, new[] { t[0].limmit, t[1].limmit, t[2].limmit });
		Assert.Equal(MainTask.Type.TASK_DISTANCE, t[0].type);
		Assert.Equal(2, t[0].GetLocation());

		// level 16 scripts its first slot only (10 souls at the time of death); the other two are rolled
		cc.RestartData(16);
		t = cc.challenge.tasks;
		Assert.Equal(MainTask.Type.TASK_SOUL_WHILE_FALL, t[0].type);
		Assert.Equal(10f, t[0].limmit);
		for (int i = 1; i < 3; i++)
			AssertLimitFromCurve(t[i], 14);
	}

	[Fact]
	public void PerSessionTasksCountEachSessionAloneWhileTotalTasksAddUpAcrossSessions()
	{
		ChallengeController cc = Boot();
		cc.RestartData(5);
		MainTask spend = cc.challenge.tasks[0], souls = cc.challenge.tasks[2];
		Assert.False(spend.isPerSession); // 500 souls spent in total
		Assert.True(souls.isPerSession);  // 350 souls collected in one run

		ChallengeCheckers.CheckerData frame = new ChallengeCheckers.CheckerData { spendSouls = 300, collectSouls = 200 };
		cc.UpdateChallange(ref frame, true);
		Assert.Equal(0, frame.collectSouls); // the frame's data is used up
		Assert.Equal(0.6f, spend.GetTaskProgress(), 3);
		Assert.Equal(200f / 350f, souls.GetTaskProgress(), 3);

		cc.UpdateAndClearData(5);
		frame = new ChallengeCheckers.CheckerData { spendSouls = 300, collectSouls = 200 };
		cc.UpdateChallange(ref frame, true);
		Assert.True(spend.counter == 600 && spend.isCompleted && spend.GetTaskProgress() == 1f);
		Assert.Equal(200f, souls.counter);
		Assert.False(souls.isCompleted);

		frame = new ChallengeCheckers.CheckerData { collectSouls = 150 };
		cc.UpdateChallange(ref frame, true);
		Assert.True(souls.isCompleted);

		// a completed task stays completed when the next run starts from nothing
		cc.UpdateAndClearData(5);
		frame = new ChallengeCheckers.CheckerData();
		cc.UpdateChallange(ref frame, true);
		Assert.True(souls.isCompleted && spend.isCompleted);
		Assert.False(cc.challenge.tasks[1].isCompleted);
	}

	static string Saved(MainTask t)
	{
		return t.type + " limit " + t.limmit + " counter " + t.counter + " total " + t.globTmpCounter + " perSession " + t.isPerSession
			+ " done " + t.isCompleted + " sub " + (t.subTask == null ? "none" : t.subTask.type + "=" + t.subTask.value);
	}

	[Fact]
	public void SavedChallengeIsRestoredWithItsTasksAfterARebootInTheSameDataFolder()
	{
		string dir = Harness.NewDataDir();
		ChallengeController cc = Boot(dir);
		cc.RestartData(62);
		ChallengeCheckers.CheckerData frame = new ChallengeCheckers.CheckerData { score = 900, jumps = 4, slides = 5 };
		cc.UpdateChallange(ref frame, true);
		cc.UpdateAndClearData(62);
		PlayerPrefs.Save();
		MainTask[] before = cc.challenge.tasks;
		Assert.Contains(before, t => !t.isPerSession && t.globTmpCounter > 0);
		Assert.Equal(1, SPlayerPrefs.GetInt("challengeSaved", 0));
		Assert.Equal(before[2].limmit, SPlayerPrefs.GetFloat("ri_limmit2"));

		// read as the new scene wakes, before a frame recounts the per-session tasks from the new run's data
		Harness.Boot(dir);
		ChallengeController again = Singleton<ChallengeController>.Instance;
		Assert.NotSame(cc, again);
		Assert.Equal(60, again.challenge.difficulty);
		for (int i = 0; i < 3; i++)
			Assert.Equal(Saved(before[i]), Saved(again.challenge.tasks[i]));
	}
}
