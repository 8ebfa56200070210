/*
 * Holds the current run's statistics and the player's lasting totals, and feeds a per-frame record
 * to the challenge system. Each Update works out the run score from Distance, Souls and Bonus. It
 * then fills mChallangeData from the per-frame counters and state flags, passes it to
 * ChallengeController, and zeroes those counters. ClearSessionStats must run before a run so
 * ScoreMulti is set. ProcessSessionStats adds the run to the totals, reports achievements and
 * leaderboards, and saves. Totals live in PlayerPrefs: score and distance as plain ints, and souls
 * and gems through IntEnc string serialization.
 */
using UnityEngine;

[System.Serializable]


public	class Core_SesStatControlSc : MonoBehaviour {

	public	IntEnc	ScoreSum	= IntEnc.IntEncZero;
	public	float	Bonus	= 0.0f;

    public FloatEnc Distance = FloatEnc.FloatEncZero;
    public IntEnc Souls = IntEnc.IntEncZero;
    public IntEnc Gems = IntEnc.IntEncZero;

    public int Ressurections = 0;

    public IntEnc Cur_Score = IntEnc.IntEncZero;
    public IntEnc Cur_Distance = IntEnc.IntEncZero;
    public IntEnc Cur_Souls = IntEnc.IntEncZero;
    public IntEnc Cur_Gems = IntEnc.IntEncZero;
	

	public	int	Jumps	= 0 ;
	public	float	JumpDistance	= 0.0f;
	public	float	FormTime	= 0.0f;
	public	float	FormDistance	= 0.0f;
	public	float	FirstCoinAtDistance	= 0.0f;
	public	bool	ReachMountain	= false;
	public	bool	ReachLava	= false;
	public	bool	ReachSnow	= false;
	public	int MagnetSouls = 0;
    public int ShieldUse = 0;

    public int PickupsCollected = 0;


    public float[] startedObjectives = new float[3];
	
	/// <summary>
	/// ScoreMulti is 0 until ClearSessionStats runs, so the score stays 0 before the first cleared
	/// session.
	/// </summary>
	private	int	ScoreMulti;

	public	void	Start () {
        Distance = (FloatEnc)0;
        startedObjectives = new float[3];
        // ANReciver is only set here. GamePlayServiceProcess and ProcessSessionStats depend on
        // Start having run.
        ANReciver = (AndroidNativeReciverJs)GameObject.Find("InAppControl").GetComponent(typeof(AndroidNativeReciverJs));
	}

    /// <summary>
    /// On success this adds freeSoulForVideo to the souls, saves it, opens popup 12 and writes its
    /// text 0.1 seconds later, once the popup instance exists.
    /// </summary>
    public void FreePopUpVireoCallBack(bool isOk) {
        if (isOk) {
            Cur_Souls += freeSoulForVideo;
            Cur_Souls.SerializeStr("Player_Souls");
            ((PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc))).CallPopUp(12);
            Invoke("_AddText", 0.1f);
            PlayerPrefs.Save();
        }
    }

    public void _AddText() {
        if (GameObject.Find("PopUpMesh_RecivedGiftSoul(Clone)")) {
            ((TextMesh)GameObject.Find("PopUpMesh_RecivedGiftSoul(Clone)").transform.FindChild("Pop_Text2").GetComponent(typeof(TextMesh))).text = freeSoulForVideo.ToString() + " " + Singleton<LocalizationController>.Instance.GetStr("SOULS_ID_IN_RECIVE_POPUP");
        }
    }

    public bool isSliding;
    public bool isJumping;
    public bool isTurn;
    public bool inForm;

    public int ActiveCharacter;
    public int CurrentBiome;

    public bool SlipStatus;
    public bool isMagnet;
    public bool isShild;
    public bool isRunNoLimit;
    public float CharacterZPos;

    /// <summary>
    /// These frame counters are zeroed at the end of every Update, so each holds only what was
    /// added since the previous frame.
    /// </summary>
    public float DistanceFrame;
    public int SoulFrame;
    public int BonusFrame;

    public int GemBoostEnchanter;

    public Core_CharacterControllerSc CC;
    public bool addGems = false;

    //for challanges   
    public ChallengeCheckers.CheckerData mChallangeData;

    Core_ObjectiveTrackerSc OT;
    Core_LevelControlSc LC;
    Core_BoostDataSc BD;

    /// <summary>
    /// This is the soul reward for the video callback, 500 unless changed in the inspector.
    /// </summary>
    public int freeSoulForVideo = 500;

    public void	Update(){
		// ============ POINT SCORE ============
        if (!LC) {
            LC = (Core_LevelControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
        }
        if (!CC) {
            CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
        }
		// For example, ScoreMulti 2, Distance 100, Souls 10 and Bonus 0 give 2*(50+50) = 200.
		ScoreSum = Mathf.FloorToInt(ScoreMulti*((Distance.GetValue()*0.5f)+(Souls.GetValue()*5)+Bonus));




        // The same formula is applied to this frame's increments only, giving the per-frame score
        // for challenges.
        mChallangeData.score        = (ScoreMulti * ((DistanceFrame * 0.5f) + (SoulFrame * 5) + BonusFrame));
        mChallangeData.distance     = DistanceFrame;
        mChallangeData.collectSouls = SoulFrame;
        mChallangeData.collectPickUps = PickupsCollected;
        // "Obj SoulShards" is raised by shard pickups and reset below every frame, so it counts
        // shards gathered in this frame.
        mChallangeData.gatherShards = PlayerPrefs.GetInt("Obj SoulShards");

        mChallangeData.isSlide = isSliding;
        mChallangeData.isTurn = isTurn;
        mChallangeData.isJump = isJumping;
        mChallangeData.isRun = (!isSliding && !isJumping);
        mChallangeData.animalForm = inForm ? ActiveCharacter : -1;
        mChallangeData.characterType = ActiveCharacter;
        mChallangeData.location = CurrentBiome;
        mChallangeData.isMagnet = isMagnet;
        mChallangeData.isShild = isShild;
        mChallangeData.isRunNoLimit = isRunNoLimit;

        // A location of -1 tells challenges that no run is active.
        if (!GameInfo.SessionInProgress) {
            mChallangeData.location = -1;
        }

        mChallangeData.spendSouls = PlayerPrefs.GetInt("Obj BoostSpent");


        // The gem bonus is reported once per session, on the first in-session frame. Pay clears
        // addGems, so the next in-session frame reports again, and all other frames send 0.
        if (GameInfo.SessionInProgress && !addGems) {
            addGems = true;
            mChallangeData.gems = GemBoostEnchanter;
            GemBoostEnchanter = 0;
        } else {
            mChallangeData.gems = 0;
        }

        mChallangeData.isMonsterBehinde = SlipStatus;

        // The ±0.08 dead zone is read as centre. For example, a Z of -0.2 gives side 1 and a Z of
        // 0.2 gives side -1.
        if (CharacterZPos < -0.08f) {
            mChallangeData.runningSide = 1;
        } else if (CharacterZPos > 0.08f) {
            mChallangeData.runningSide = -1;
        } else {
            mChallangeData.runningSide = 0;
        }

        // Tutorial tasks are only marked at player level 1 or below. They are set to 1 here and
        // never cleared.
        if (LC.PlayerLevel <= 1) {
            if (PlayerPrefs.GetInt("Tut_1") == 1) {
                mChallangeData.tutorTask1 = 1;
            }
            if (PlayerPrefs.GetInt("Tut_2") == 1) {
                mChallangeData.tutorTask2 = 1;
            }
            if (PlayerPrefs.GetInt("Tut_3") == 1) {
                mChallangeData.tutorTask3 = 1;
            }
        }

        mChallangeData.isDead = CC.Dead;

        Singleton<ChallengeController>.Instance.currentBiome = CurrentBiome;
        Singleton<ChallengeController>.Instance.UpdateChallange(ref mChallangeData, GameInfo.SessionInProgress);
    
        // The reset comes after UpdateChallange so that each frame's data is sent exactly once.
        DistanceFrame = 0.0f;
        SoulFrame = 0;
        BonusFrame = 0;
        PlayerPrefs.SetInt("Obj SoulShards", 0);
        PlayerPrefs.SetInt("Obj BoostSpent", 0);
        PickupsCollected = 0;
        isTurn = false;
        isShild = false;
        isRunNoLimit = false;
        isMagnet = false;
    }
	
	
	
	// ==================== TOTAL STATS CONTROLS ================

    public void Pay(int Souls, int Gems) {
        addGems = false;
        Cur_Souls -= Souls;
        Cur_Gems -= Gems;
        SaveCurrentStats();
    }

    public void AddCurrency(int Souls, int Gems) {
        Cur_Souls += Souls;
        Cur_Gems += Gems;
        SaveCurrentStats();
    }

	public	void	UpdateCurrentStats(){
        UpdateCurrentStats(false);
	}


    public void AddGemsFromfaceBookLike(int count) {
        Cur_Gems += count;
        SaveCurrentStats();
    }

    /// <summary>
    /// With notUpdateGems set, the gems in memory are kept instead of being reloaded from storage.
    /// </summary>
    public void UpdateCurrentStats(bool notUpdateGems) {
        Cur_Score = PlayerPrefs.GetInt("Global Score");
        Cur_Distance = PlayerPrefs.GetInt("Global Distance");
        Cur_Souls = IntEnc.DeSerializeFromStr("Player_Souls", 0);
        if (!notUpdateGems) {
            Cur_Gems = IntEnc.DeSerializeFromStr("Player_Gems", 0);
        }
    }


    public void SaveCurrentStats() {
        PlayerPrefs.SetInt("Global Score", Cur_Score.GetValue());
        PlayerPrefs.SetInt("Global Distance", Cur_Distance.GetValue());

        Cur_Souls.SerializeStr("Player_Souls");
        Cur_Gems.SerializeStr("Player_Gems");



        PlayerPrefs.Save();
    }


    AndroidNativeReciverJs ANReciver;
    /// <summary>
    /// Every threshold the level has reached is reported on each call, not just the newest. For
    /// example, level 12 reports levels 2, 5 and 10.
    /// </summary>
    public void	GamePlayServiceProcess(){

        if (!LC) {
            LC = (Core_LevelControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
        }
        if (LC.PlayerLevel >= 2) {           
			ANReciver.ReportAchivement("ACHIEVEMENT_ID_LEVEL_2");
		}
		if (LC.PlayerLevel >= 5) {
			ANReciver.ReportAchivement("ACHIEVEMENT_ID_LEVEL_5");
		}
		if (LC.PlayerLevel >= 10) {
			ANReciver.ReportAchivement("ACHIEVEMENT_ID_LEVEL_10");
		}
		if (LC.PlayerLevel >= 15) {
			ANReciver.ReportAchivement("ACHIEVEMENT_ID_LEVEL_15");
		}
		if (LC.PlayerLevel >= 25) {
			ANReciver.ReportAchivement("ACHIEVEMENT_ID_LEVEL_25");
		}
		if (LC.PlayerLevel >= 50) {
			ANReciver.ReportAchivement("ACHIEVEMENT_ID_LEVEL_50");
		}
		if (LC.PlayerLevel >= 75) {
			ANReciver.ReportAchivement("ACHIEVEMENT_ID_LEVEL_75");
		}
		if (LC.PlayerLevel >= 100) {
			ANReciver.ReportAchivement("ACHIEVEMENT_ID_LEVEL_100");
		}
		if (ReachMountain) {
			ANReciver.ReportAchivement("ACHIEVEMENT_ID_REACH_MOUNTAIN");
		}
		if (ReachLava) {
			ANReciver.ReportAchivement("ACHIEVEMENT_ID_REACH_LAVA");
		}
		if (ReachSnow) {
			ANReciver.ReportAchivement("ACHIEVEMENT_ID_REACH_SNOW");
		}
		
	}


    
    public int lastSession_Score = 0;
    public float lastSession_Distance = 0.0f;
    public int lastSession_Souls = 0;
    
    public	void	ProcessSessionStats(){
        // Totals are reloaded first, except gems, so the run is added to the stored values and not
        // to stale in-memory ones.
        UpdateCurrentStats(true);

        Cur_Score += ScoreSum.GetValue();
        Cur_Distance += Distance.GetValue();
        Cur_Souls += Souls.GetValue();

        int CurrentPlayerLevel = ((Core_LevelControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc))).PlayerLevel;

        // Leaderboards get data only when the game service is signed in. Distance is floored to an
        // int, for example 123.9 becomes 123.
        if (ANReciver.gameServiceSigned) {
            ANReciver.CommitScoreTo_ScoreBoard(ScoreSum.GetValue());
            ANReciver.CommitDistanceTo_DistanceBoard(Mathf.FloorToInt(Distance.GetValue()));
        }
		
		GamePlayServiceProcess();


        // The last run's results are kept for later display, since ClearSessionStats zeroes the
        // run values at the next start.
        lastSession_Score =     ScoreSum.GetValue();
        lastSession_Souls =     Souls.GetValue();
        lastSession_Distance =  Distance.GetValue();


        SaveCurrentStats();
	}	
	
	/// <summary>
	/// Resets the stored objective counters for a new level, then clears the session like a normal
	/// run start.
	/// </summary>
	public	void	LevelUpClear(){
		PlayerPrefs.SetInt("Obj BoostSpent", 0);
		PlayerPrefs.SetInt("Obj SoulShards", 0);
		PlayerPrefs.SetInt("Obj Reached Magma", 0);
		PlayerPrefs.SetFloat("Obj Form", 0.0f);
		PlayerPrefs.SetInt("Obj MagmaRitual", 0);
		PlayerPrefs.SetInt("Obj RunWithBoughtCharacter", 0);
		PlayerPrefs.SetInt("Obj_1", 0);
		PlayerPrefs.SetInt("Obj_2", 0);
		PlayerPrefs.SetInt("Obj_3", 0);
		
		ClearSessionStats();
	}
	
	public	void	ClearSessionStats(){

        if (!BD) {
            BD = (Core_BoostDataSc)GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc));
        }
        // The score multiplier is read from boost data slot 5 at each session start, so a boost
        // bought between runs takes effect on the next run.
        ScoreMulti = BD.GetPickUpPower(5);
		
		ScoreSum	= (IntEnc)0;
		Bonus	= 0.0f;
		Distance	= (FloatEnc)0;
		Souls	= (IntEnc)0;
		Gems	= (IntEnc)0;
		Jumps	= 0;
		JumpDistance	= 0.0f;
		FormTime	= 0.0f;
		FormDistance	= 0.0f;
		FirstCoinAtDistance	= 0.0f;
		MagnetSouls = 0;
        ShieldUse = 0;

        Ressurections = 0;
        PickupsCollected = 0;
		
		ReachMountain	= false;
		ReachLava	= false;
		ReachSnow	= false;

        if (!OT) {
            OT = (Core_ObjectiveTrackerSc)GameObject.Find("ObjectivesTracker").GetComponent(typeof(Core_ObjectiveTrackerSc));
        }
        if (!LC) {
            LC = (Core_LevelControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
        }
	}


    public void Main() { }
}
