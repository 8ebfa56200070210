/*
 * Builds, tracks and saves the set of three tasks (a challenge) that the player works on at each
 * difficulty level. LoadTasks fills the catalog of main tasks and sub-tasks, the reward table and
 * the hand-made challenges for fixed levels. BuildNextChallenge then returns a cached challenge,
 * adapts a predefined one, or rolls random tasks through MakeMainTasks, which steers away from
 * recent picks kept in prevTasks. During play, UpdateChallange routes each frame's checker data
 * through FillCheckerData into challengeData and the per-sub-task buckets of subHelper before each
 * task checks itself. Serrialize and DeSerialize keep the current challenge in player prefs;
 * DeSerialize needs LoadTasks to have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// One shared instance; other code reaches it through
/// Singleton&lt;ChallengeController&gt;.Instance, which DefaultRewardCallBack also uses to save.
/// </summary>
public class ChallengeController : Singleton<ChallengeController> {

	/// <summary>
	/// One entry of the recent-task history: the main task type, the sub-task type (TYPE_END when
	/// there was none) and the per-session flag. MakeMainTasks compares new picks against these
	/// entries, and Serrialize/DeSerialize store them.
	/// </summary>
	private struct PrevTaskInfo  {
		public MainTask.Type taskType;
		public SubTask.Type subType;
		public bool isPerSession;
		
		public PrevTaskInfo(MainTask.Type _taskType, SubTask.Type _subType, bool _isPerSession){
			taskType = _taskType;
			subType = _subType;
			isPerSession = _isPerSession;
		}
	};
	
	/// <summary>
	/// A hand-made challenge for one level, plus the limit and per-session flag to force onto each
	/// of its three slots. A slot whose template task is null is left for BuildNextChallenge to
	/// fill at random.
	/// </summary>
	private struct PredefChallange  {
		public Challenge challange;
		public int task1Limit;
		public int task2Limit;
		public int task3Limit;
		
		public bool isperSession1;
		public bool isperSession2;
		public bool isperSession3;
		
		public PredefChallange(Challenge challange, int task1Limit, int task2Limit, int task3Limit, bool isperSession1, bool isperSession2, bool isperSession3){
			this.challange = challange;
			this.task1Limit = task1Limit;
			this.task2Limit = task2Limit;
			this.task3Limit = task3Limit;
			
			this.isperSession1 = isperSession1;
			this.isperSession2 = isperSession2;
			this.isperSession3 = isperSession3;
		}
	};
	
	public DateTime dateToStartCheckBtn = new DateTime(2016, 3, 8);
	
	/// <summary>
	/// Reward sets indexed by the shifted difficulty used in BuildNextChallenge. LoadTasks appends
	/// the entries, and any difficulty at or past the list's count falls back to MakeReward's
	/// generated rewards or to BuildEmptyChallengeWithReward's single multiplier.
	/// </summary>
	public List<RewardInfo[]> rewardInfo = new List<RewardInfo[]>();
	/// <summary>
	/// Evaluated at diff divided by Challenge.LVL_TO_GROWFACTOR to give chanceToGetSubTask before
	/// each random challenge is rolled.
	/// </summary>
	public AnimationCurve subTaskChanceFactor;
	/// <summary>
	/// Evaluated the same way to give chanceToBeGlobalTask, the probability that a rolled task
	/// counts across sessions instead of within one.
	/// </summary>
	public AnimationCurve globalTaskChanceFactor;
	/// <summary>
	/// LoadTasks reads indices 0 to 5, so this array needs at least six curves, or LoadTasks
	/// throws. Index 5 is shared by the shard, jump and slide tasks.
	/// </summary>
	public AnimationCurve[] challengeGrovFactors;
	
	/// <summary>
	/// Catalog of main tasks that MakeMainTasks draws from. DeSerialize indexes it by the saved
	/// ri_listID, so the order of construction in LoadTasks has to stay stable across saves.
	/// </summary>
	List<MainTask>          tasks = new List<MainTask>();
	/// <summary>
	/// Catalog of sub-tasks, handed to every SubTask constructor in LoadTasks. DeSerialize indexes
	/// it by the saved ri_subID, so the construction order matters here too.
	/// </summary>
	List<SubTask>           subTasks = new List<SubTask>();
	/// <summary>
	/// For each main task index, the catalog sub-tasks whose type is not in that task's
	/// ignoredSubTask list. MakeSubTasksForMainTaks fills it once, and Dictionary.Add throws if an
	/// index is added twice.
	/// </summary>
	Dictionary<int, List<SubTask>> subTasksFormainTask = new Dictionary<int, List<SubTask>> ();
	
	/// <summary>
	/// Cache keyed by shifted difficulty, so repeated BuildNextChallenge calls for one level return
	/// the same object without rolling again. DeSerialize also fills it with reward-only
	/// placeholders for the levels below the restored one.
	/// </summary>
	Dictionary<int, Challenge>      savedChallenges = new Dictionary<int, Challenge> ();
	/// <summary>
	/// Sliding history of the last generated tasks, oldest at index 0 and capped at six entries by
	/// MakeMainTasks.
	/// </summary>
	List<PrevTaskInfo>		prevTasks = new List<PrevTaskInfo>();
	

	// обьект, отслежиывающий выполнение всех заданий
	public ChallengeCheckers.CheckerData challengeData;
	
	// хелпер для выборки определенных подзаданий
	// подзадания хранятся в Dictionary, с ключом TYPE 
	// и мы можем получить, например, все задания, выполненные в определенной локации
	public ChallengeCheckers.SubHelper subHelper = new ChallengeCheckers.SubHelper();
	
	 // обьект, содержащий текущий набор заданий
	public Challenge challenge { get; private set; }
	
	/// <summary>
	/// The three tutorial tasks; together they form predefined level 0.
	/// </summary>
	MainTask[] tutors = new MainTask[3];
	
	/// <summary>
	/// Hand-made challenges keyed by shifted difficulty. Levels 0 to 8 define all three slots; the
	/// higher keys define only the first slot.
	/// </summary>
	Dictionary<int, PredefChallange> predefChallenge = new Dictionary<int, PredefChallange> ();
	/// <summary>
	/// Flat curve with value 1 at both keys, given to the tutorial and special tasks in place of a
	/// challengeGrovFactors entry.
	/// </summary>
	AnimationCurve tutorCurve = new AnimationCurve();

	public int currentBiome = 1; //какой биом сейчас
	
	/// <summary>
	/// Slot of the task that DefaultRewardCallBack marks as done. Values outside 0..2 are clamped.
	/// </summary>
	public int currentChallengeSkipID;
	
	/// <summary>
	/// Indexed by land number in MakeRitchLandForm, so the valid numbers are 0 to 4. A null entry
	/// leaves the task's shortMessage unset; only index 3 holds a key.
	/// </summary>
	string[] landShorts = new string[]{null
									   ,null
									   ,null
									   ,"LAVA_SHORT"
									   ,null};
	
	// оценка шанса, получить задание с подзаданием
	float chanceToGetSubTask;

	// оценка шанса, получить задание на глобальный счетчик (например, подобрать монетки за всю сессию)
	float chanceToBeGlobalTask;
	
	/// <summary>
	/// Cached reference to the GameGui object, looked up by name the first time
	/// DefaultRewardCallBack needs it.
	/// </summary>
	GameObject TempPauseBtn;

	#region jump/slide
	/// <summary>
	/// Edge-detection state for FillCheckerData. It lets a held jump count once, and a held slide
	/// count once per 0.6 s.
	/// </summary>
	bool isJumping;
	bool isSliding;
	float slideTime;
	#endregion

	void OnGUI(){
		
	}
	
	/// <summary>
	/// Order matters here: LoadTasks must fill tasks and subTasks before DeSerialize indexes them.
	/// A saved challenge is restored only when the challengeSaved flag equals 1, which Serrialize
	/// sets.
	/// </summary>
	public override void AfterInitInstance()
	{
		challengeData = new ChallengeCheckers.CheckerData();
		LoadTasks ();
		if (SPlayerPrefs.GetInt ("challengeSaved", 0) == 1)
			DeSerialize ();
	}

	// Use this for initialization
	void Awake () 
	{
		InitInstance();
	}
	
	
	void Start()
	{
	}

	// полностью переитнициализировать ВСЕ
	// назначается при загрузке игры, после подтверждения аков
	public void RestartData(int difficulty)
	{
		// Empties the global counters and every sub-task bucket, then fetches or builds the
		// challenge for the level and saves it. Because BuildNextChallenge returns cached levels
		// as they are, an already-built level is not rolled again.
		challengeData = ChallengeCheckers.EmptyCheckerData;
		
		// Each dictionary value is an array, so writing array[i] clears the stored buckets in
		// place without touching the dictionary itself.
		foreach(var subSet in subHelper.subData)
		{
			ChallengeCheckers.CheckerData[] array = subSet.Value;

			for (int i = 0; i < array.Length; i++) {
				array[i] = ChallengeCheckers.EmptyCheckerData;
			}
		}

		// Takes the unshifted difficulty; BuildNextChallenge subtracts 2 on its own.
		BuildNextChallenge(difficulty);
		
		// Saves whatever challenge is current; BuildNextChallenge replaces it only with a harder
		// one.
		Serrialize();
	}

	public void DefaultRewardCallBack(bool isOk)
	{
		// On success, the slot's counter is set to its limit, the task is marked completed, its
		// skip flag is set to 1, GameGui is notified through SendMessage, and everything is saved.
		// A false result changes nothing.
		if(isOk)
		{
			int slot = Mathf.Clamp(currentChallengeSkipID, 0, 2);

			challenge.tasks[slot].counter	= challenge.tasks[slot].limmit;
			challenge.tasks[slot].isCompleted	= true;
			challenge.isSkiped[slot]				= 1;

			// Unity's overloaded bool test also treats a destroyed object as missing, so the name
			// lookup runs again after a scene change. An object named GameGui has to exist for the
			// SendMessage call below.
			if(!TempPauseBtn)
			{
							TempPauseBtn = GameObject.Find("GameGui");
			}
			
			TempPauseBtn.SendMessage("EndRewardedCallback");
			
			Singleton<ChallengeController>.Instance.Serrialize();
		}
	}
	
	/// <summary>
	/// Makes a challenge that carries only rewards, for levels that DeSerialize fills below the
	/// restored one. An existing cache entry is never replaced. Past the end of rewardInfo, the
	/// reward is one multiplier.
	/// </summary>
	Challenge BuildEmptyChallengeWithReward(int diff)
	{
		RewardInfo[] rI = diff < rewardInfo.Count ? rewardInfo[diff] : new RewardInfo[]{ new RewardInfo(RewardInfo.Type.REWARD_Multiplier, 1, 1) };

		Challenge chg = new Challenge(diff, rI);
		
		if(!savedChallenges.ContainsKey(diff))
			savedChallenges.Add(diff, chg);
		
		return chg;
	}
	
	public Challenge BuildNextChallenge(int diff)
	{
		// Callers pass a value 2 higher than the key used in the caches. For example, difficulty 3
		// becomes key 1, which is predefined level 1.
		diff -= 2;
		
		Challenge chg = null;
		
		// A cache hit returns the stored object without rolling, saving or touching prevTasks.
		if(savedChallenges.TryGetValue(diff, out chg))
		{
			return chg;
		}

		bool pref = false;

		MainTask mTask1 = null;
		MainTask mTask2 = null;
		MainTask mTask3 = null;
		
		PredefChallange pChallange;
		
		// For a predefined level, each non-null template task is rebuilt as a new MainTask with
		// its slot, forced limit and per-session flag. The difficulty is written onto the template
		// Challenge itself.
		if(predefChallenge.TryGetValue(diff, out pChallange))
		{

			chg = pChallange.challange;

			mTask1 = chg.task1 != null ? new MainTask(chg.task1) : null;
			mTask2 = chg.task2 != null ? new MainTask(chg.task2) : null;
			mTask3 = chg.task3 != null ? new MainTask(chg.task3) : null;

			chg.difficulty	= diff;

			if(mTask1 != null)
			{
				mTask1.ClearTmpData();
				mTask1.cell	= 0;
				mTask1.limmit	= pChallange.task1Limit;
				mTask1.isLimmitBuilded = true;
				mTask1.isPerSession = pChallange.isperSession1;
			}
			
			if(mTask2 != null)
			{
				mTask2.ClearTmpData();
				mTask2.cell	= 1;
				mTask2.limmit		= pChallange.task2Limit;
				mTask2.isLimmitBuilded = true;
				mTask2.isPerSession = pChallange.isperSession2;
			}
			
			if(mTask3 != null)
			{
				mTask3.ClearTmpData();
				mTask3.cell	= 2;
				mTask3.limmit		= pChallange.task3Limit;
				mTask3.isLimmitBuilded = true;
				mTask3.isPerSession = pChallange.isperSession3;
			}

			// The template challenge is used as is only when all three slots exist. Otherwise, as
			// at keys 14, 22, 27, 28, 39, 48, 69, 78 and 98, the filled slots are kept, the rest
			// are rolled, and a new Challenge gets MakeReward's rewards instead of the template's
			// rewards.
			if(mTask1 != null && mTask2 != null && mTask3 != null)
			{
				pref = true;
				
				chg.task1	= mTask1;
				chg.task2	= mTask2;
				chg.task3	= mTask3;
				chg.tasks	= new MainTask[]{mTask1, mTask2, mTask3};
			}
		}


		if(!pref)
		{
			// Both chances must be set before MakeMainTasks runs, because it reads these fields
			// rather than parameters.
			chanceToGetSubTask = subTaskChanceFactor.Evaluate( (diff / Challenge.LVL_TO_GROWFACTOR));
			
			chanceToBeGlobalTask = globalTaskChanceFactor.Evaluate( (diff / Challenge.LVL_TO_GROWFACTOR));

			if(mTask1 == null)
				mTask1 = MakeMainTasks(diff);

			if(mTask2 == null)
				mTask2 = MakeMainTasks(diff);

			if(mTask3 == null)
				mTask3 = MakeMainTasks(diff);
			
			RewardInfo[] reward = MakeReward( diff);
			
			chg = new Challenge(diff, mTask1, mTask2, mTask3, reward);
		}
			
		
		// Only a harder level replaces the current challenge and is saved. Building a lower level
		// just caches and returns it.
		if(challenge == null || challenge.difficulty < chg.difficulty)
		{
			challenge = chg;
			Serrialize ();
		}
	
		// The cache-hit return above guarantees the key is absent, so Add cannot throw here.
		savedChallenges.Add (diff, chg);
		
		return chg;
	}
	
	MainTask MakeMainTasks(int diff)
	{
		// Weighted pick: draw a threshold r, pick a random catalog task, and draw again up to
		// three times while that task's chance is below r. With r = 0.5, a task with chance 0.4
		// forces a redraw and one with chance 1 is kept; after three redraws the last pick stands.
		float chanceToGetNextTask = UnityEngine.Random.Range(0f, 1f);
		
		int listIndex = UnityEngine.Random.Range(0, tasks.Count);
		MainTask curMainTask = tasks[listIndex];
		
		int maxAttemps = 0;

		for (; maxAttemps < 3 && curMainTask.chance < chanceToGetNextTask; maxAttemps++) 
		{
			listIndex = UnityEngine.Random.Range(0, tasks.Count);
			curMainTask = tasks[listIndex];
		}

		maxAttemps = 0;
		bool isOk;
		// Rejects the types of the newest three history entries. On a match the candidate steps to
		// the next catalog entry, wrapping to 0, and later entries in the same scan compare
		// against that new candidate. After 10 failed passes the last candidate is kept.
		for (; maxAttemps < 10; maxAttemps++)
		{
			isOk = true;
			for(int i = prevTasks.Count - 1; i > prevTasks.Count - 1 - 3 && i >= 0; i--)
			{
				PrevTaskInfo prevInfo = prevTasks[i];
				if(curMainTask.type == prevInfo.taskType )
				{
					isOk = false;
					if(++listIndex >= tasks.Count)
						listIndex = 0;

					curMainTask = tasks[listIndex];
				}
			}

			if(isOk)
				break;
				
		}
		
		// Per-challenge fields are set on a new MainTask built from the catalog entry, not on the
		// catalog entry itself.
		curMainTask = new MainTask(curMainTask);

		List<SubTask> availableSubTask = subTasksFormainTask[curMainTask.index];
		
		// The range includes Count, and the value Count means no sub-task. With three available
		// sub-tasks, 0..2 pick one and 3 picks none.
		int subTaskListIndex = UnityEngine.Random.Range(0, availableSubTask.Count + 1);

		// A task flagged isAlwaysTotal is never per-session. Otherwise a roll at or below
		// chanceToBeGlobalTask makes it global. For example, with chance 0.3, a roll of 0.2 gives
		// false.
		curMainTask.isPerSession = !curMainTask.isAlwaysTotal && !(UnityEngine.Random.Range(0f, 1f) <= chanceToBeGlobalTask);

		// A sub-task is attached only with probability chanceToGetSubTask. It is then dropped if
		// diff is at or below its minDifficulty or at or above its maxDifficulty, where -1 means
		// no bound. For example, MONSTER_BAHIND (min 14) survives only from diff 15, and SIDE (max
		// 70) only below 70.
		if(UnityEngine.Random.Range(0f, 1f) <= chanceToGetSubTask)
		{
			if(availableSubTask.Count > 0)
				curMainTask.subTask = subTaskListIndex == availableSubTask.Count ? null : availableSubTask[subTaskListIndex];

			int minDiff  = -1;
			int maxDiff  = -1;
			
			if(curMainTask.subTask != null)
			{
				minDiff = curMainTask.subTask.minDifficulty;
				maxDiff = curMainTask.subTask.maxDifficulty;	
			}
			
			if(minDiff > -1 && diff <= minDiff)
			{
				curMainTask.subTask = null;
			}
			else  if(maxDiff > -1 && diff >= maxDiff)
			{
				curMainTask.subTask = null;
			}
		}

		maxAttemps = 0;

		// Second pass, run only when the history holds more than three entries; it scans indices 0
		// to Count-2. For each entry of the same type, a matching sub-task type or an out-of-range
		// sub-task moves subTaskListIndex cyclically through 0..Count. This can attach a sub-task
		// even when the roll above gave none.
		for (; maxAttemps < 10; maxAttemps++) 
		{
			isOk = true;

			for(int i = 0; i < prevTasks.Count - 1 && prevTasks.Count > 3; i++)
			{
				PrevTaskInfo prevInfo = prevTasks[i];

				if(curMainTask.type == prevInfo.taskType )
				{
					SubTask.Type subType = curMainTask.subTask == null ? SubTask.Type.TYPE_END : curMainTask.subTask.type;
					int minDiff  = -1;
					int maxDiff  = -1;
					
					if(curMainTask.subTask != null)
					{
						minDiff = curMainTask.subTask.minDifficulty;
						maxDiff = curMainTask.subTask.maxDifficulty;	
					}

					if((subType == prevInfo.subType  && availableSubTask.Count > 0)
					   || (minDiff > -1 && diff <= minDiff)
					   || (maxDiff > -1 && diff >= maxDiff))
					{
						isOk = false;

						if(++subTaskListIndex > availableSubTask.Count)
							subTaskListIndex = 0;
						
						curMainTask.subTask = subTaskListIndex == availableSubTask.Count ? null : availableSubTask[subTaskListIndex];
					}

					// When the per-session flag equals that entry's flag, it is flipped. The flip
					// happens with probability 0.5 when there is no sub-task, and always when
					// there is one, since a roll in 0..1 is always at most 1.
					if(UnityEngine.Random.Range(0f, 1f) <= (curMainTask.subTask == null ? 0.5f : 1) && curMainTask.isPerSession == prevInfo.isPerSession)
						curMainTask.isPerSession = !prevInfo.isPerSession;
				}
			}

			if(isOk)
				break;
		}

		// Repeats the isAlwaysTotal rule, because the flip above may have set the flag to true.
		if(curMainTask.isAlwaysTotal)
			curMainTask.isPerSession = false;
		
		// The sub-task's target value is rolled for this difficulty only once the final sub-task
		// is known.
		if(curMainTask.subTask != null)
		{
			curMainTask.subTask.MakeRandomValue(diff);
		}
		
		// Records the result for later picks, using TYPE_END for no sub-task. Entries past six
		// drop the oldest, so the history stays at most six long.
		prevTasks.Add(new PrevTaskInfo(curMainTask.type
			,	curMainTask.subTask == null ? SubTask.Type.TYPE_END : curMainTask.subTask.type,
			 curMainTask.isPerSession));

		if(prevTasks.Count > 6)
		{
			prevTasks.RemoveAt(0);
		}

		return curMainTask;
	}
	
	/// <summary>
	/// Uses the table entry when the difficulty has one. Past the table, odd levels above 25 get
	/// gems plus a multiplier and all others get a multiplier alone. For example, 27 gives (27+1)%2
	/// == 0, so gems plus multiplier; 28 gives a multiplier only.
	/// </summary>
	RewardInfo[] MakeReward(int diff)
	{
		if(diff < rewardInfo.Count)
			return rewardInfo[diff];

		if((diff + 1) % 2 == 0 && diff > 25)
		{
			return new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_Gems, 1, 1), new RewardInfo(RewardInfo.Type.REWARD_Multiplier, 1, 1)};
		}
		else
		{
			return new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_Multiplier, 1, 1)};
		}
	}
	
	public void UpdateChallange(ref ChallengeCheckers.CheckerData currentData, bool sessionInProgress)
	{
		// Does nothing without a current challenge. Otherwise it folds the frame's data in, lets
		// each of the three tasks check itself, and then resets the caller's struct through the
		// ref, so the same data is never added twice.
		if(challenge != null)
		{
			FillCheckerData(ref currentData, sessionInProgress);
			
			challenge.task1.CheckTask();
			challenge.task2.CheckTask();
			challenge.task3.CheckTask();
			
			currentData = ChallengeCheckers.EmptyCheckerData;
		}
	}

	public void UpdateAndClearData(int diff)
	{
		// Commits the challenge's temporary counters before RestartData clears all checker data.
		challenge.UpdateTmpData();
		RestartData(diff);
	}

	public void ClearTmpData()
	{
		// Also writes 0 to the GemBoosterPOP_after player pref.
		challenge.ClearTmpData();
		
		PlayerPrefs.SetInt("GemBoosterPOP_after", 0);
	}


	public void FillCheckerData(ref ChallengeCheckers.CheckerData currentData, bool sessionInProgress)
	{
		// Slots are reassigned on every call so that _setToSubData always writes to the bucket
		// index that matches each task's position.
		challenge.task1.cell	= 0;
		challenge.task2.cell	= 1;
		challenge.task3.cell	= 2;

		// обработка туторов
		// при совершении нужных действия, событие по сути отправляется только однажды
		// поэтому нужно сохранить и накапливать счетчик ( как и любого другого задания - при смерти не обнуляется)		
		challengeData.tutorTask1 += currentData.tutorTask1;
		challengeData.tutorTask2 += currentData.tutorTask2;
		challengeData.tutorTask3 += currentData.tutorTask3;
		// The animal form is overwritten, not summed, so challengeData keeps the latest frame's
		// form.
		challengeData.animalForm = currentData.animalForm;

		if(challenge != null)
		{	
			if(sessionInProgress)
			{
				// обработка и правильный переход при прыжках и слайдах
				// необходимо, чтобы после или во врема прыжка/слайда не было иных прыжков (пока только слайды)
				// и после смерти cooldown для прыгнувшего или сляйдившего состояни обнуляется
				if(!isJumping && currentData.isJump)
				{
					// Only the frame where isJump turns on adds a jump to the caller's struct,
					// before it is summed. For example, frames true, true, false, true add 2
					// jumps.
					isJumping = true;
					currentData.jumps++;
				}
				else if (!currentData.isJump)
				{
					isJumping = false;
				}
				
				if(isSliding)
				{
					// While a slide stays active past 0.6 s, isSliding clears, and the check below
					// counts it again in the same frame. A slide held for about 1.3 s therefore
					// counts 3 times.
					slideTime += Time.deltaTime;
					if(slideTime > 0.6f)
						isSliding = false;
				}
				
				if(!isSliding && currentData.isSlide)
				{
					slideTime = 0;
					isSliding = true;
					currentData.slides++;
				}
				else if (!currentData.isSlide)
				{
					isSliding = false;
				
				}
				// временая локация отрабатывает только во время нахождения на локации
				if(currentData.location >= 1)
				{
					currentData.spendTime +=Time.deltaTime;
				}
			}

			// Copies the souls collected so far into soulWhileDead on the death frame, for the
			// souls-at-death task.
			if(currentData.isDead)
				currentData.soulWhileDead = currentData.collectSouls;
			
			// Adds the frame into the global counters before the sub-task buckets.
			challengeData.Add(ref currentData);
			
			if(currentData.isRun)
			{
				// Condition-only buckets use index 0, shared by all three tasks. Value-matched
				// buckets go through _setToSubData and use each task's slot, so different targets
				// in different slots never mix.
				subHelper.subData[SubTask.Type.TYPE_SUB_RUN][0].Add(ref currentData);
			}
			
			if(currentData.isJump)
			{			
				subHelper.subData[SubTask.Type.TYPE_SUB_JUMP][0].Add(ref currentData);
			}
			
			if(currentData.isSlide)
			{		
				subHelper.subData[SubTask.Type.TYPE_SUB_SLIDE][0].Add(ref currentData);
			}
			
			if(currentData.isTurn)
			{	
				subHelper.subData[SubTask.Type.TYPE_SUB_TURN][0].Add(ref currentData);
			}
			
			if(currentData.animalForm > -1)
			{
				subHelper.subData[SubTask.Type.TYPE_SUB_ANY_ANIM_FORM][0].Add(ref currentData);
				
				_setToSubData(ref currentData, currentData.animalForm, challenge.task1, SubTask.Type.TYPE_SUB_ANIM_FORM);
				_setToSubData(ref currentData, currentData.animalForm, challenge.task2, SubTask.Type.TYPE_SUB_ANIM_FORM);
				_setToSubData(ref currentData, currentData.animalForm, challenge.task3, SubTask.Type.TYPE_SUB_ANIM_FORM);
			}
			
			if(currentData.characterType > -1)
			{
				_setToSubData(ref currentData, currentData.characterType, challenge.task1, SubTask.Type.TYPE_SUB_WHILE_CHARACTER);
				_setToSubData(ref currentData, currentData.characterType, challenge.task2, SubTask.Type.TYPE_SUB_WHILE_CHARACTER);
				_setToSubData(ref currentData, currentData.characterType, challenge.task3, SubTask.Type.TYPE_SUB_WHILE_CHARACTER);
			}
			
			if(currentData.location > -1)
			{
				_setToSubData(ref currentData, currentData.location, challenge.task1, SubTask.Type.TYPE_SUB_WHYLE_LOCATION);
				_setToSubData(ref currentData, currentData.location, challenge.task2, SubTask.Type.TYPE_SUB_WHYLE_LOCATION);
				_setToSubData(ref currentData, currentData.location, challenge.task3, SubTask.Type.TYPE_SUB_WHYLE_LOCATION);
			}
			
			// An active shield counts toward both the no-limit bucket and the shield bucket below.
			if(currentData.isRunNoLimit || currentData.isShild)
			{
				subHelper.subData[SubTask.Type.TYPE_SUB_WHILE_GEM_RUN_NO_LIMIT][0].Add(ref currentData);
			}
			if(currentData.isMagnet)
			{
				subHelper.subData[SubTask.Type.TYPE_SUB_WHILE_GEM_MAGNET][0].Add(ref currentData);
			}
			if(currentData.isShild)
			{
				subHelper.subData[SubTask.Type.TYPE_SUB_WHILE_GEM_SHILD][0].Add(ref currentData);
			}
			if(currentData.isMonsterBehinde)
			{
				subHelper.subData[SubTask.Type.TYPE_SUB_WHILE_MONSTER][0].Add(ref currentData);
			}
			// Zero means no side, so only a nonzero side is matched against the tasks' side
			// targets.
			if(currentData.runningSide != 0)
			{
				_setToSubData(ref currentData, currentData.runningSide, challenge.task1, SubTask.Type.TYPE_SUB_WHILE_RUN_BY_SIDE);
				_setToSubData(ref currentData, currentData.runningSide, challenge.task2, SubTask.Type.TYPE_SUB_WHILE_RUN_BY_SIDE);
				_setToSubData(ref currentData, currentData.runningSide, challenge.task3, SubTask.Type.TYPE_SUB_WHILE_RUN_BY_SIDE);
			}
		}
	}

	public void Serrialize()
	{
		// Nothing is written without a current challenge, and challengeSaved is left as it was.
		// The skip flags and history go to PlayerPrefs and the rest to SPlayerPrefs; DeSerialize
		// reads each key back from the same store.
		if (challenge != null) {

			Debug.Log ("ChallengeSerrialize");

			SPlayerPrefs.SetInt("challengeSaved", 1);
			SPlayerPrefs.SetInt("challengeDiff", challenge.difficulty);

			SPlayerPrefs.SetInt("ri_Size", challenge.rewards.Length);
			
			PlayerPrefs.SetInt("isSkip0", challenge.isSkiped[0]);
			PlayerPrefs.SetInt("isSkip1", challenge.isSkiped[1]);
			PlayerPrefs.SetInt("isSkip2", challenge.isSkiped[2]);
			
			int index = 0;

			foreach(RewardInfo rI in challenge.rewards)
			{
				SPlayerPrefs.SetInt("ri_type"  + index, (int)rI.type);
				SPlayerPrefs.SetInt("ri_power" + index, rI.power);
				SPlayerPrefs.SetInt("ri_value" + index, rI.value);
				index++;
			}
					
			index = 0;
			foreach(MainTask mTask in challenge.tasks)
			{
				// Tasks are stored by catalog index and sub-tasks by index and value, with -1 for
				// none. For predefined slots, DeSerialize ignores the saved index and rebuilds the
				// task from the template.
				SPlayerPrefs.SetInt("ri_listID"		+ index, mTask.index);
				SPlayerPrefs.SetFloat("ri_counter"	+ index, mTask.counter);
				SPlayerPrefs.SetFloat("ri_limmit"	+ index, mTask.limmit);
				SPlayerPrefs.SetInt("ri_completed"	+ index, mTask.isCompleted ? 1 : 0);
				SPlayerPrefs.SetInt("ri_isperSession"	+ index, mTask.isPerSession ? 1 : 0);
				SPlayerPrefs.SetFloat("ri_globTmp"	+ index, mTask.globTmpCounter);
				SPlayerPrefs.SetInt("ri_subID"		+ index, mTask.subTask == null ? -1 : mTask.subTask.index);
				SPlayerPrefs.SetInt("ri_subValue"	+ index, mTask.subTask == null ? -1 : mTask.subTask.value);
				index++;
			}
			
			index = 0;
			// The count is written first so that DeSerialize knows how many prevTask_* entries to
			// read.
			PlayerPrefs.SetInt("prevTasks", prevTasks.Count);
			
			foreach(PrevTaskInfo prevInfo in prevTasks)
			{
			   PlayerPrefs.SetInt("prevTask_ps"		+ index, prevInfo.isPerSession ? 1 : 0);
			   PlayerPrefs.SetInt("prevTask_tt"		+ index, (int)prevInfo.taskType);
			   PlayerPrefs.SetInt("prevTask_st"		+ index, (int)prevInfo.subType);
			   index++;
			}
		}
	}

	
	public void DeSerialize()
	{
		// A missing key gives difficulty 0, the tutorial level. GetPreDefTasks returns the
		// template tasks for that level, or nulls for the slots that are rolled.
		int diff = SPlayerPrefs.GetInt("challengeDiff", 0);
		
		MainTask[] preDefTasks = GetPreDefTasks(diff);
		
		RewardInfo[] rInfo = new RewardInfo[SPlayerPrefs.GetInt("ri_Size", 0)];
		
		// Rebuilds each saved reward from its ri_type, ri_value and ri_power keys.
		for (int i = 0; i < rInfo.Length; i++) {

			rInfo[i] = new RewardInfo((RewardInfo.Type)SPlayerPrefs.GetInt("ri_type"	+ i, 0),
			                          SPlayerPrefs.GetInt("ri_value" + i, 0),
			                                     SPlayerPrefs.GetInt("ri_power" + i, 0));
		}
		
		MainTask[] mTasks = new MainTask[3];
		
		for(int i = 0; i < 3; i++)
		{
			int id = SPlayerPrefs.GetInt("ri_listID" + i, 0);

			// A predefined slot uses its rebuilt template, and other slots use the catalog entry
			// at the saved index. Both then take the saved counter, limit, flags and global
			// counter.
			MainTask mTask = mTasks[i] = preDefTasks[i] == null ? new MainTask(tasks[id]) : preDefTasks[i];

			mTask.counter = SPlayerPrefs.GetFloat("ri_counter" + i);
			mTask.limmit  = SPlayerPrefs.GetFloat("ri_limmit"  + i);
			mTask.isPerSession  = SPlayerPrefs.GetInt("ri_isperSession"  + i, 0) == 1;
			mTask.isCompleted  = SPlayerPrefs.GetInt("ri_completed"  + i, 0) == 1;
			mTask.globTmpCounter  = SPlayerPrefs.GetFloat("ri_globTmp" + i);
			mTask.cell = i;
			
			// Only rolled slots restore a sub-task; predefined slots keep the one their template
			// defines. A saved -1 means none. A missing key reads as 0, which selects subTasks[0].
			if(preDefTasks[i] == null)
			{
				int subID = SPlayerPrefs.GetInt("ri_subID" + i, 0);

				if(subID >= 0)
				{
					SubTask subTask   = subTasks[subID];
					subTask.value     = SPlayerPrefs.GetInt("ri_subValue" + i, 0);
					mTask.subTask   = subTask;
				}
				else
					mTask.subTask   = null;
			}
		}

		// Entries are appended to whatever prevTasks already holds, oldest first, as Serrialize
		// wrote them.
		int prevSize = PlayerPrefs.GetInt("prevTasks");

		for(int i = 0; i < prevSize; i++)
		{
			PrevTaskInfo prevInfo = new PrevTaskInfo((MainTask.Type)PlayerPrefs.GetInt("prevTask_tt" + i),
			                                         (SubTask.Type)PlayerPrefs.GetInt("prevTask_st" + i),
													 PlayerPrefs.GetInt("prevTask_ps"  + i) == 1);

			prevTasks.Add(prevInfo);
		}

		challenge = new Challenge(diff, rInfo);

		challenge.task1 = mTasks[0];
		challenge.task2 = mTasks[1];
		challenge.task3 = mTasks[2];

		challenge.tasks = new MainTask[]{challenge.task1, challenge.task2, challenge.task3};
		
		// Caches reward-only placeholders for keys 1 to diff-1, so BuildNextChallenge returns them
		// instead of rolling earlier levels. For example, diff 4 fills 1, 2 and 3; key 0 is never
		// filled here.
		for(int i = 1; i < diff; i++)
		{
			BuildEmptyChallengeWithReward(i);
		}
		
		if (savedChallenges.ContainsKey(diff))
			savedChallenges[diff] = challenge;
		else
			savedChallenges.Add(diff, challenge);

		// The skip flags are restored after the challenge exists, since they live on it.
		challenge.isSkiped[0]	= PlayerPrefs.GetInt ("isSkip0", 0);
		challenge.isSkiped[1]	= PlayerPrefs.GetInt ("isSkip1", 0);
		challenge.isSkiped[2]	= PlayerPrefs.GetInt ("isSkip2", 0);
	}

	void _setToSubData(ref ChallengeCheckers.CheckerData currentData, int value, MainTask task, SubTask.Type type)
	{
		// Adds the frame to the bucket of the given type at the task's slot only when that task's
		// sub-task has that type and its target value equals the observed one. For example, if
		// task2 targets location 3 and the player is in location 3, the frame goes to
		// subData[TYPE_SUB_WHYLE_LOCATION][1].
		if(task.subTask != null && task.subTask.type == type && value == task.subTask.value)
		{
			subHelper.subData[type][task.cell].Add(ref currentData);
		}
	}

	void MakeSubTasksForMainTaks()
	{
		// For every catalog task, keeps the catalog sub-tasks whose type is absent from its
		// ignoredSubTask list; an empty list keeps all of them. In LoadTasks it runs after the
		// catalog sub-tasks are created and before the predefined challenges are built.
		foreach (MainTask it in tasks) 
		{
			List<SubTask> availableSubTask = new List<SubTask>();
			
			foreach(SubTask subs_it in subTasks)
			{
				int ignoredIndex = it.ignoredSubTask.FindIndex(x => x == subs_it.type);

				if(ignoredIndex < 0)
				{					
					availableSubTask.Add(subs_it);
				}
			}
			
			subTasksFormainTask.Add(it.index, availableSubTask);
		}
	}
	
	MainTask[] GetPreDefTasks(int diff)
	{
		// Mirrors the predefined branch of BuildNextChallenge without setting slots or assembling
		// a challenge. It returns three entries, each null when the level has no template or the
		// slot is empty.
		Challenge chg = null;
		MainTask mTask1 = null;
		MainTask mTask2 = null;
		MainTask mTask3 = null;
		
		PredefChallange pChallange;
		
		
		if(predefChallenge.TryGetValue(diff, out pChallange))
		{

			chg = pChallange.challange;
			
			mTask1 = chg.task1 != null ? new MainTask(chg.task1) : null;
			mTask2 = chg.task2 != null ? new MainTask(chg.task2) : null;
			mTask3 = chg.task3 != null ? new MainTask(chg.task3) : null;
			
			chg.difficulty	= diff;
			
			if(mTask1 != null)
			{
				mTask1.ClearTmpData();
				
				mTask1.limmit	= pChallange.task1Limit;
				mTask1.isLimmitBuilded = true;
				mTask1.isPerSession = pChallange.isperSession1;
			}
			
			if(mTask2 != null)
			{
				mTask2.ClearTmpData();
				
				mTask2.limmit		= pChallange.task2Limit;
				mTask2.isLimmitBuilded = true;
				mTask2.isPerSession = pChallange.isperSession2;
			}
			
			if(mTask3 != null)
			{
				mTask3.ClearTmpData();
				
				mTask3.limmit		= pChallange.task3Limit;
				mTask3.isLimmitBuilded = true;
				mTask3.isPerSession = pChallange.isperSession3;
			}
		}
		return new MainTask[]{mTask1, mTask2, mTask3};
	}

	public void LoadTasks()
	{
		// Creates the flat curve first, because the tutorial and special tasks built below take it
		// as their growth curve.
		tutorCurve.AddKey(new Keyframe(0, 1));
		tutorCurve.AddKey(new Keyframe(1, 1));

		MainTask SCORE_MORE			= new MainTask(tasks, "ScoreMore",  Singleton<LocalizationController>.Instance.GetStr("Score {0} Points"), 
		                                           16000,       challengeGrovFactors[0],
		                   										1,	ChallengeCheckers.CompareType.COMPARE_GREATER,
		                   										MainTask.Type.TASK_SCORE,
																new SubTask.Type[]{SubTask.Type.TYPE_SUB_RUN, SubTask.Type.TYPE_SUB_TURN});

		MainTask DISTANCE_MORE		= new MainTask(tasks, "DistanceMore",  Singleton<LocalizationController>.Instance.GetStr("Run {0} Meters"), 
		                                           4500,   challengeGrovFactors[1],
		                   										1,	ChallengeCheckers.CompareType.COMPARE_GREATER,
		                   										MainTask.Type.TASK_DISTANCE,
																new SubTask.Type[]{SubTask.Type.TYPE_SUB_RUN, SubTask.Type.TYPE_SUB_SLIDE,
																					SubTask.Type.TYPE_SUB_JUMP, SubTask.Type.TYPE_SUB_TURN});

		MainTask FEATURE_MORE		= new MainTask(tasks, "SoulMore",  Singleton<LocalizationController>.Instance.GetStr("Collect {0} Souls"), 
		                                           2800,   challengeGrovFactors[2],
		                   										1,	ChallengeCheckers.CompareType.COMPARE_GREATER,
		                   										MainTask.Type.TASK_SOUL,
															    new SubTask.Type[]{SubTask.Type.TYPE_SUB_RUN, SubTask.Type.TYPE_SUB_TURN});

		MainTask PICK_UP_MORE		= new MainTask(tasks, "PickUpMore",  Singleton<LocalizationController>.Instance.GetStr("Gather {0} Pick-ups"), 
		                                           15,     challengeGrovFactors[3],
		                   										0.4f,	ChallengeCheckers.CompareType.COMPARE_GREATER,
		                   										MainTask.Type.TASK_PICK_UP,
															    new SubTask.Type[]{SubTask.Type.TYPE_SUB_RUN, SubTask.Type.TYPE_SUB_JUMP, SubTask.Type.TYPE_SUB_SLIDE,
																					SubTask.Type.TYPE_SUB_TURN, SubTask.Type.TYPE_SUB_WHILE_RUN_BY_SIDE});

		MainTask SPEND_SOUL			= new MainTask(tasks, "SpendSoulMore",  Singleton<LocalizationController>.Instance.GetStr("Spend {0} Souls on Boost"), 
		                                           6000,   challengeGrovFactors[4],
		                   										0.6f,	ChallengeCheckers.CompareType.COMPARE_GREATER,
		                   										MainTask.Type.TASK_SPEND_SOUL,
															    new SubTask.Type[]{
																			SubTask.Type.TYPE_SUB_RUN, SubTask.Type.TYPE_SUB_JUMP
																		,	SubTask.Type.TYPE_SUB_SLIDE, SubTask.Type.TYPE_SUB_TURN
																		,	SubTask.Type.TYPE_SUB_WHILE_GEM_MAGNET, SubTask.Type.TYPE_SUB_WHILE_GEM_SHILD 
																		,	SubTask.Type.TYPE_SUB_WHILE_GEM_RUN_NO_LIMIT, SubTask.Type.TYPE_SUB_WHILE_MONSTER
																		,	SubTask.Type.TYPE_SUB_WHILE_RUN_BY_SIDE
																		,	SubTask.Type.TYPE_SUB_WHYLE_LOCATION
																		,	SubTask.Type.TYPE_SUB_WHILE_CHARACTER
																		,	SubTask.Type.TYPE_SUB_ANIM_FORM
				});

		MainTask SHARDS_UP			= new MainTask(tasks, "ShardMore",  Singleton<LocalizationController>.Instance.GetStr("Pick Up {0} Shards"), 
		                                           20,   challengeGrovFactors[5],
		                   										1,	ChallengeCheckers.CompareType.COMPARE_GREATER,
		                   										MainTask.Type.TASK_SHARDS,
															    new SubTask.Type[]{
																			SubTask.Type.TYPE_SUB_RUN, SubTask.Type.TYPE_SUB_JUMP
																		   ,SubTask.Type.TYPE_SUB_SLIDE, SubTask.Type.TYPE_SUB_TURN
																		   ,SubTask.Type.TYPE_SUB_WHILE_RUN_BY_SIDE
				});

		MainTask JUMP_UP			= new MainTask(tasks, "JumpMore",  Singleton<LocalizationController>.Instance.GetStr("Jump {0} Times"), 
		                                           150,   challengeGrovFactors[5],
		                 									1,	ChallengeCheckers.CompareType.COMPARE_GREATER,
		                   									MainTask.Type.TASK_JUMP,
															new SubTask.Type[]{
																			SubTask.Type.TYPE_SUB_RUN, SubTask.Type.TYPE_SUB_JUMP
																		   ,SubTask.Type.TYPE_SUB_SLIDE, SubTask.Type.TYPE_SUB_TURN
																		   ,SubTask.Type.TYPE_SUB_WHILE_RUN_BY_SIDE
																		   ,SubTask.Type.TYPE_SUB_WHILE_CHARACTER
				});
		                                                                                                                              
		MainTask SLIDE_UP			= new MainTask(tasks, "SlideMore",  Singleton<LocalizationController>.Instance.GetStr("Slide {0} Times"), 
		                                           200,   challengeGrovFactors[5],
		                   										1,	ChallengeCheckers.CompareType.COMPARE_GREATER,
		                   										MainTask.Type.TASK_SLIDE,
															    new SubTask.Type[]{
																			SubTask.Type.TYPE_SUB_RUN, SubTask.Type.TYPE_SUB_JUMP
																		   ,SubTask.Type.TYPE_SUB_SLIDE, SubTask.Type.TYPE_SUB_TURN
																		   ,SubTask.Type.TYPE_SUB_WHILE_RUN_BY_SIDE
																		   ,SubTask.Type.TYPE_SUB_ANIM_FORM
				});
		                                                                                                                              
		// These two tasks are never per-session when rolled.
		PICK_UP_MORE.isAlwaysTotal = true;
		SPEND_SOUL.isAlwaysTotal = true;

		SHARDS_UP.subTaskFactor = 0.15f;
		PICK_UP_MORE.subTaskFactor = 0.15f;
		SCORE_MORE.isGrowByMultiplier = true;

		tutors[0]   = new MainTask(null, "Tutor1", Singleton<LocalizationController>.Instance.GetStr("Learn dodge moves"), 1, tutorCurve, 1,
		                           ChallengeCheckers.CompareType.COMPARE_GREATER,
		                           MainTask.Type.TASK_TUTOR1,
		                           new SubTask.Type[]{});
		
		tutors[1] = new MainTask(null, "Tutor2", Singleton<LocalizationController>.Instance.GetStr("Learn how to collect souls"), 1, tutorCurve, 1,
		                         ChallengeCheckers.CompareType.COMPARE_GREATER,
		                         MainTask.Type.TASK_TUTOR2,
		                         new SubTask.Type[]{});

		
		tutors[2] = new MainTask(null, "Tutor3", Singleton<LocalizationController>.Instance.GetStr("Release your inner beast"), 1, tutorCurve, 1,
		                         ChallengeCheckers.CompareType.COMPARE_GREATER,
		                         MainTask.Type.TASK_TUTOR3,
		                         new SubTask.Type[]{});

		tutors[0].isAlwaysTotal = true;
		tutors[1].isAlwaysTotal = true;
		tutors[2].isAlwaysTotal = true;

		
		SubTask RUN					= new SubTask(subTasks, "RunSubTask",  Singleton<LocalizationController>.Instance.GetStr("while running"), SubTask.Type.TYPE_SUB_RUN, 1, false, 0);
		SubTask JUMP				= new SubTask(subTasks, "JumpSubTask", Singleton<LocalizationController>.Instance.GetStr("while jumping"), SubTask.Type.TYPE_SUB_JUMP, 0.1f, false, 0);
		SubTask SLIDE				= new SubTask(subTasks, "SlideSubTask", Singleton<LocalizationController>.Instance.GetStr("while sliding"), SubTask.Type.TYPE_SUB_SLIDE, 0.35f, false, 0);
		SubTask TURN				= new SubTask(subTasks, "TurnSubTask", Singleton<LocalizationController>.Instance.GetStr("while turn"), SubTask.Type.TYPE_SUB_TURN, 1, false, 0);
		SubTask MAGNET				= new SubTask(subTasks, "MagnetSubTask", Singleton<LocalizationController>.Instance.GetStr("with magnet active"), SubTask.Type.TYPE_SUB_WHILE_GEM_MAGNET, 0.1f, false, 0);
		SubTask SHILD				= new SubTask(subTasks, "ShildSubTask", Singleton<LocalizationController>.Instance.GetStr("with shield active"), SubTask.Type.TYPE_SUB_WHILE_GEM_SHILD, 0.1f, false, 0);
		SubTask RUN_NOLIMIT			= new SubTask(subTasks, "RunNoLimitSubTask", Singleton<LocalizationController>.Instance.GetStr("being immortal"), SubTask.Type.TYPE_SUB_WHILE_GEM_RUN_NO_LIMIT, 0.2f, false, 0);
		SubTask MONSTER_BAHIND		= new SubTask(subTasks, "MonsterSubTask", Singleton<LocalizationController>.Instance.GetStr("with monster behind"), SubTask.Type.TYPE_SUB_WHILE_MONSTER, 0.1f, false, 0);
		SubTaskWhileSide SIDE		= new SubTaskWhileSide(subTasks, "SideSubTask", Singleton<LocalizationController>.Instance.GetStr("close to {0} side"), SubTask.Type.TYPE_SUB_WHILE_RUN_BY_SIDE, 0.2f, true, 0);
		SubTaskLand LOCATION		= new SubTaskLand(subTasks, "LocationSubTask",  Singleton<LocalizationController>.Instance.GetStr("being on {0} land"), SubTask.Type.TYPE_SUB_WHYLE_LOCATION, 0.2f, true, 0);
		SubTaskCharacter CHARACTER	= new SubTaskCharacter(subTasks, "CharacterSubTask",  Singleton<LocalizationController>.Instance.GetStr("with character {0}"), SubTask.Type.TYPE_SUB_WHILE_CHARACTER, 1, true, 0);
		SubTaskAnimal ANIMAL_FORM	= new SubTaskAnimal(subTasks, "AnimFormSubTask",  Singleton<LocalizationController>.Instance.GetStr("in {0} beast form"), SubTask.Type.TYPE_SUB_ANIM_FORM, 0.25f, true, 0);

		// These bounds are checked against the shifted difficulty in MakeMainTasks. For example,
		// JUMP (min 25) can attach only from difficulty 26.
		MONSTER_BAHIND.minDifficulty = 14;
		JUMP.minDifficulty = 25;
		CHARACTER.minDifficulty = 15;
		SIDE.maxDifficulty = 70;

		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_Gems, 1, 5)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_PickUp, 4, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_BoostLevel, 1, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_CollectedSoulValue, 1, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_BoostLevel, 1, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_Multiplier, 1, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_PickUp, 2, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_Multiplier, 1, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_BoostLevel, 1, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_PickUp, 1, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_PickUp, 3, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_Multiplier, 1, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_PickUp, 4, 1)
			});
		
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_BoostLevel, 1, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_PickUp, 2, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_BoostLevel, 1, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_PickUp, 1, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_Multiplier, 1, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_CollectedSoulValue, 1, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_BoostLevel, 1, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_PickUp, 3, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_PickUp, 2, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_PickUp, 4, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_CollectedSoulValue, 1, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_Multiplier, 1, 1)
			});

		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_PickUp, 1, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_Multiplier, 1, 1)
			});


		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_PickUp, 3, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_CollectedSoulValue, 1, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_PickUp, 2, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_Multiplier, 1, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_PickUp, 4, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_PickUp, 1, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_PickUp, 3, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_Multiplier, 1, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_PickUp, 2, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_Multiplier, 1, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_PickUp, 1, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_Multiplier, 1, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_PickUp, 4, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_Multiplier, 1, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_PickUp, 3, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_CollectedSoulValue, 1, 1)
										,new RewardInfo(RewardInfo.Type.REWARD_Multiplier, 1, 1)
			});
		

		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_Gems, 1, 1)
			});
		
		rewardInfo.Add(new RewardInfo[]{new RewardInfo(RewardInfo.Type.REWARD_Multiplier, 1, 1)
			});


		// Must follow all catalog sub-task constructors, since it snapshots subTasks into the
		// per-task lists.
		MakeSubTasksForMainTaks();

		// Predefined keys match the shifted difficulty. The limits and flags passed here override
		// the template tasks' own values when BuildNextChallenge or GetPreDefTasks rebuild them.
		predefChallenge[0] = new PredefChallange( new Challenge(0, tutors[0], tutors[1], tutors[2], rewardInfo[0]), 1, 1, 1, false, false, false);

		predefChallenge[1] = new PredefChallange( new Challenge(1, MakeRitchLandForm("REACH_MOUNT", 2), SCORE_MORE, FEATURE_MORE, rewardInfo[1]), 1, 6000, 100, false, false, false);

		predefChallenge[2] = new PredefChallange( new Challenge(2, SHARDS_UP, FEATURE_MORE, DISTANCE_MORE, rewardInfo[2]), 5, 500, 1000, false, false, false);

		predefChallenge[3] = new PredefChallange( new Challenge(3, SPEND_SOUL, SCORE_MORE, FEATURE_MORE, rewardInfo[3]), 500, 60000, 350, false, false, true);

		predefChallenge[4] = new PredefChallange( new Challenge(4, MakeKeepAnimForm(20, true), DISTANCE_MORE, SCORE_MORE, rewardInfo[4]), 20, 800, 40000, true, true, true);

		predefChallenge[5] = new PredefChallange( new Challenge(5, SPEND_SOUL, FEATURE_MORE, DISTANCE_MORE, rewardInfo[5]), 500, 750, 1000, false, false, false);

		predefChallenge[6] = new PredefChallange( new Challenge(6, SHARDS_UP, SCORE_MORE, FEATURE_MORE, rewardInfo[6]), 7, 75000, 400, false, false, true);

		predefChallenge[7] = new PredefChallange( new Challenge(7, SPEND_SOUL, MakeRitchLandForm("REACH_LAVA", 3), FEATURE_MORE, rewardInfo[7]), 750, 1, 900, false, false, false);

		predefChallenge[8] = new PredefChallange( new Challenge(8, MakeKeepAnimForm(40, true), DISTANCE_MORE, MakeRitchLandForm("REACH_SNOW", 4), rewardInfo[8]), 40, 1500, 1, false, true, false);

		// Single-slot levels: only the first task is fixed, and the other two are rolled with
		// MakeReward's rewards.
		predefChallenge[14]  = new PredefChallange(new Challenge(14, MakeSoulWhileDead(), null, null, rewardInfo[0]), 10, 0, 0, false, false, false);
		predefChallenge[22]  = new PredefChallange(new Challenge(22, MakeSoulWhileDead(), null, null, rewardInfo[0]), 10, 0, 0, true, true, true);
		predefChallenge[39]  = new PredefChallange(new Challenge(39, MakeSoulWhileDead(), null, null, rewardInfo[0]), 200, 0, 0, false, false, false);

		predefChallenge[69]  = new PredefChallange(new Challenge(69, MakeSoulWhileDead(SubTask.Type.TYPE_SUB_WHILE_MONSTER), null, null, rewardInfo[0]), 50, 0, 0, false, false, false);

		predefChallenge[27]  = new PredefChallange(new Challenge(27, MakeKeepAnimForm(30, true), null, null, rewardInfo[0]), 30, 0, 0, true, false, false);

		predefChallenge[28]  = new PredefChallange(new Challenge(28, MakeGemsUsed(), null, null, rewardInfo[0]), 3, 0, 0, false, false, false);
		predefChallenge[48]  = new PredefChallange(new Challenge(48, MakeGemsUsed(), null, null, rewardInfo[0]), 3, 0, 0, true, true, true);
		predefChallenge[78]  = new PredefChallange(new Challenge(78, MakeGemsUsed(), null, null, rewardInfo[0]), 6, 0, 0, false, false, false);
		predefChallenge[98]  = new PredefChallange(new Challenge(98, MakeGemsUsed(), null, null, rewardInfo[0]), 6, 0, 0, true, true, true);
	}

	
	MainTask MakeKeepAnimForm(int time, bool isPerSession)
	{
		// Builds a timed task whose sub-task accepts any animal form, with value 0.
		// FillCheckerData feeds that type's bucket at index 0 whenever animalForm is above -1.
		MainTask mainTask = new MainTask(null, "DistanceMore",  Singleton<LocalizationController>.Instance.GetStr("Keep animal form {0}s"), 
		                                           time, tutorCurve,
		                 1,	ChallengeCheckers.CompareType.COMPARE_GREATER,
		                   								MainTask.Type.TASK_WHILE_TIME);

		SubTask subTask = new SubTask(subTasks, "TMP_LocationSubTask",  string.Empty, SubTask.Type.TYPE_SUB_ANY_ANIM_FORM,  
		                              1, true, 0);

		subTask.value = 0;
		mainTask.isPerSession = isPerSession;
		mainTask.subTask = subTask;
		return mainTask;
	}

	MainTask MakeRitchLandForm(string landStr, int land)
	{
		// Builds a distance task with limit 1 and a location sub-task whose value is the land
		// number, so only frames in that land match through _setToSubData. It is always total.
		MainTask mainTask = new MainTask(null, "RichMore",  Singleton<LocalizationController>.Instance.GetStr(landStr), 
		                                          1, tutorCurve,
		 1,	ChallengeCheckers.CompareType.COMPARE_GREATER,
		   MainTask.Type.TASK_DISTANCE);

		SubTask subTask = new SubTask(subTasks, "TMP_LocationSubTask",  string.Empty, SubTask.Type.TYPE_SUB_WHYLE_LOCATION,  
		                              1, true, 0);
		
		// With land 3, the short message comes from landShorts[3]; other lands keep the default.
		if(landShorts[land] != null)
		{
			mainTask.shortMessage = Singleton<LocalizationController>.Instance.GetStr(landShorts[land]);
		}
		
		subTask.value = land;
		mainTask.isAlwaysTotal = true;
		mainTask.subTask = subTask;

		return mainTask;
	}

	MainTask MakeGemsUsed()
	{
		// Builds the gem-use task as a MainTaskGemsUsed with limit 1 and the flat curve.
		return new MainTaskGemsUsed(null, "GemsUseMore",  Singleton<LocalizationController>.Instance.GetStr("Boost your beast with {0} gems"), 
		                                   1, tutorCurve,
		                         1,	ChallengeCheckers.CompareType.COMPARE_GREATER,
		                           MainTask.Type.TASK_GEMS_USE,
							               	new SubTask.Type[]{
											SubTask.Type.TYPE_SUB_RUN, SubTask.Type.TYPE_SUB_JUMP
											,	SubTask.Type.TYPE_SUB_SLIDE, SubTask.Type.TYPE_SUB_TURN
											,	SubTask.Type.TYPE_SUB_WHILE_GEM_MAGNET, SubTask.Type.TYPE_SUB_WHILE_GEM_SHILD 
											,	SubTask.Type.TYPE_SUB_WHILE_GEM_RUN_NO_LIMIT, SubTask.Type.TYPE_SUB_WHILE_MONSTER
											,	SubTask.Type.TYPE_SUB_WHILE_RUN_BY_SIDE
											,	SubTask.Type.TYPE_SUB_WHYLE_LOCATION
											,	SubTask.Type.TYPE_SUB_WHILE_CHARACTER
											,	SubTask.Type.TYPE_SUB_ANIM_FORM
			});		
	}
	
	MainTask MakeSoulWhileDead(SubTask.Type subTaskType = SubTask.Type.TYPE_END)
	{
		// Builds the souls-at-death task. By default, or when no catalog sub-task has the
		// requested type, it returns with no sub-task. Otherwise it attaches the first catalog
		// sub-task of that type, without checking its difficulty bounds.
		MainTask mainTask = new MainTask(null, "SoulWhileDeadMore",  Singleton<LocalizationController>.Instance.GetStr("Collect {0} souls at the time of death"), 
		                                 1, tutorCurve,
		                 1,	ChallengeCheckers.CompareType.COMPARE_GREATER,
		                   								MainTask.Type.TASK_SOUL_WHILE_FALL,
		                                 				new SubTask.Type[]{SubTask.Type.TYPE_SUB_RUN, SubTask.Type.TYPE_SUB_JUMP, SubTask.Type.TYPE_SUB_SLIDE
											,	SubTask.Type.TYPE_SUB_TURN
											,	SubTask.Type.TYPE_SUB_WHILE_GEM_MAGNET, SubTask.Type.TYPE_SUB_WHILE_GEM_SHILD 
											,	SubTask.Type.TYPE_SUB_WHILE_GEM_RUN_NO_LIMIT, SubTask.Type.TYPE_SUB_WHILE_MONSTER
											,	SubTask.Type.TYPE_SUB_WHILE_RUN_BY_SIDE
											,	SubTask.Type.TYPE_SUB_WHYLE_LOCATION
											,	SubTask.Type.TYPE_SUB_WHILE_CHARACTER
											,	SubTask.Type.TYPE_SUB_ANIM_FORM
				});
		
		if(subTaskType != SubTask.Type.TYPE_END)
		{
			foreach(SubTask subs_it in subTasks)
			{
				if(subs_it.type == subTaskType)
				{
					mainTask.subTask = subs_it;

					return mainTask;
				}
			}
			
			return mainTask;
		}
		
		return mainTask;
	}

}
