/*
 * Tracks the player's stored level and works out the upgrades that level has unlocked. PlayerLevel
 * reads an encoded value from storage. GetLevelData asks ChallengeController for a level's
 * challenge and converts that challenge's rewards into LevelRewardObject entries.
 * UpdatePlayerStatus replays the rewards of every level already reached into the boost data.
 * NextLevel pays the target level's gems, stores the raised level and then replays the status
 * again, with objective flags and gems kept in PlayerPrefs.
 */
using UnityEngine;
using System;

[Serializable]
public class Core_LevelControlSc : MonoBehaviour
{
    public int PlayerLevel
    {
        get
        {
            // Reads key "Player_Level" with 1 as the default. A value equal to (IntEnc)0 is
            // replaced by 1 and written back, so a stored zero reads as level 1.
            var tmp = IntEnc.DeSerializeFromStr("Player_Level", 1);
            if((IntEnc)0 == tmp)
            {
                tmp = 1;
                tmp.SerializeStr("Player_Level");
            }
            return tmp.GetValue();
        }
    }
    public LevelData GetLevelData(int iTargetLevel)
    {
        // A new LevelData is built on every call and nothing is cached here, so callers that call
        // this once per loop step repeat the whole build each time.
        var tmp = new LevelData();

        if(tmp.LevelChallange == null)
        {
            tmp.LevelChallange = Singleton<ChallengeController>.Instance.BuildNextChallenge(iTargetLevel);
            if(tmp.LevelReward == null)
            {
                // One converted reward per challenge reward, kept in the same order.
                tmp.LevelReward = new LevelRewardObject[tmp.LevelChallange.rewards.Length];
                for(int i = 0; i < tmp.LevelChallange.rewards.Length; i++)
                {
                    tmp.LevelReward[i] = Converter.RewardToLvlRewardObject(tmp.LevelChallange.rewards[i]);
                }
            }
        }
        return tmp;
    }

	public int CoinLevel;
    public int Multiplier;
    public int Boostlevel;
    /// <summary>
    /// Once NextLevel sets this, later NextLevel calls on this instance skip the level increment;
    /// nothing in this class clears it.
    /// </summary>
    public bool NextLevelFix;

    private Core_BoostDataSc BoostData;
    private PredefinedLevelData[] PredefinedLevelList;

    public bool isTmpRewardFilled = false;
    /// <summary>
    /// Builds the cache on the first call only, where entry i gets level i+1 and rewardInfo[i].
    /// Later calls do a linear search and return null when no entry has the requested level.
    /// </summary>
    public PredefinedLevelData CheckPredefinedLevelData(int iTargetLevel)
    {
        if(!isTmpRewardFilled)
        {
            isTmpRewardFilled = true;
            PredefinedLevelList = new PredefinedLevelData[Singleton<ChallengeController>.Instance.rewardInfo.Count];
            for(int i = 0; i < PredefinedLevelList.Length; i++)
            {
                var newReward = new PredefinedLevelData(i + 1,Converter.RewardToLvlRewardObject(Singleton<ChallengeController>.Instance.rewardInfo[i]));
                PredefinedLevelList[i] = newReward;
            }
        }
        PredefinedLevelData tmpResult = null;
        foreach(var item in PredefinedLevelList)
        {
            if(item.Level == iTargetLevel)
            {
                tmpResult = item;
                break;
            }
        }
        return tmpResult;
    }


    public void CalculateLevel()
    {
		UpdatePlayerStatus();
    }

    public void UpdateLevel()
    {
		UpdatePlayerStatus();	
    }
	
    public void UpdatePlayerStatus()
    {
		// Looked up by name on first use and reused after that.
		if(!BoostData)
		{
        	BoostData = GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc)) as Core_BoostDataSc;
		}
        // Every upgrade counter is zeroed and rebuilt from scratch, so repeated calls do not count
        // rewards twice.
        for (int i = 0; i < BoostData.PickUpData.Length; i++)
        {
            BoostData.PickUpData[i].CurrentLevel = 0;
        }
        CoinLevel = 0;
        Multiplier = 0;
        Boostlevel = 1;
        // Level 1 grants nothing. Rewards of levels 2 through PlayerLevel are replayed, so with
        // PlayerLevel 3 the rewards of levels 2 and 3 are applied on top of the base Boostlevel of
        // 1.
        for (int i = 2; i <= PlayerLevel; i++)
        {
            for (int j = 0; j < GetLevelData(i).LevelReward.Length; j++)
            {
                LevelRewardObject levelRewardObject = GetLevelData(i).LevelReward[j];
                if (levelRewardObject.Type == LevelRewardObject.ObjectType.BoostLevel)
                {
                    Boostlevel++;	
                }
                else if (levelRewardObject.Type == LevelRewardObject.ObjectType.PickUp)
                {
                    // The cast relies on every PickUp-typed reward being a LevelRewardPickUp.
                    LevelRewardPickUp levelRewardPickUp = (LevelRewardPickUp)levelRewardObject;
                    BoostData.GetPickUpData(levelRewardPickUp.PickupType).CurrentLevel++;
                }
                else if (levelRewardObject.Type == LevelRewardObject.ObjectType.Multiplier)
                {
                    Multiplier++;
                    BoostData.GetMultiplierData().CurrentLevel++;
                }
                else if (levelRewardObject.Type == LevelRewardObject.ObjectType.CollectedSoulValue)
                {
                    CoinLevel++;
                    BoostData.GetCoinLevelData().CurrentLevel++;
                }
            }
        }
    }

    public void NextLevel()
    {
        // Clears the per-level objective flags that Core_ObjectiveTrackerSc sets when a task is
        // completed.
        PlayerPrefs.SetInt("Obj_1", 0);
        PlayerPrefs.SetInt("Obj_2", 0);
        PlayerPrefs.SetInt("Obj_3", 0);
        PlayerPrefs.SetInt("Obj Score", 0);
        PlayerPrefs.SetInt("Obj Distance", 0);
        PlayerPrefs.SetInt("Obj Souls", 0);

        // Runs before the level is raised, because it pays the gems of PlayerLevel+1, the level
        // just completed.
        ProcessGemRewad();
        if (!NextLevelFix)
        {
            NextLevelFix = true;
            IntEnc tmp=null;
            // After this save PlayerLevel reads the new value. With a stored level of 4, this
            // writes 5 and RestartData receives 6.
            tmp = PlayerLevel+1;
            tmp.SerializeStr("Player_Level");
            Singleton<ChallengeController>.Instance.RestartData(PlayerLevel + 1);
        }
            PlayerPrefs.Save();
        (GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc)) as
        Core_SesStatControlSc).LevelUpClear();
        // Recomputes the upgrades so that the new level's rewards apply.
        UpdatePlayerStatus();
    }

    public void ProcessGemRewad()
    {
        // Only Gems rewards of the target level are handled here, each added to "Player_Gems"
        // (default 0); UpdatePlayerStatus handles the other reward types.
        for (int j = 0; j < GetLevelData(PlayerLevel + 1).LevelReward.Length; j++)
        {
            LevelRewardObject levelRewardObject = GetLevelData(PlayerLevel + 1).LevelReward[j];
            if (levelRewardObject.Type == LevelRewardObject.ObjectType.Gems)
            {
                LevelRewardGems rewardGems = (LevelRewardGems)levelRewardObject;
                IntEnc tmp;
                tmp = IntEnc.DeSerializeFromStr("Player_Gems", 0);
                tmp += rewardGems.Value;
                tmp.SerializeStr("Player_Gems");
            }
        }
        PlayerPrefs.Save();
    }

    public void Main()
    {
        
    }
}
