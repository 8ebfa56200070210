/*
 * Answers objective queries for the level the player is working toward, which is PlayerLevel + 1.
 * Each query fetches that level's challenge through Core_LevelControlSc and reads tasks 0 to 2, so
 * a challenge is expected to hold at least three tasks. UpdateProgress ties this together: it
 * counts the finished tasks, records them in PlayerPrefs and advances the level when all three are
 * done. References to the scene controllers are found lazily on the "SceneControl" object.
 */
using UnityEngine;

public class Core_ObjectiveTrackerSc : MonoBehaviour
{
	private Core_SesStatControlSc SSC;
	private Core_LevelControlSc LC;

    public void LoadCurrentObjectives()
    {

    }

   public bool GetSoulShardsMod()
   {
		if(!SSC)
		{
			SSC = GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc)) as Core_SesStatControlSc;
		}
		if(!LC)
		{
			LC = GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc)) as Core_LevelControlSc;
		}
       // Picks the first of tasks 0, 1 and 2 whose type is TASK_SHARDS. Returns true only while
       // that task's counter is below its limmit, and false when no shards task exists.
       MainTask shardsTask = null;
       if(LC.GetLevelData(LC.PlayerLevel + 1 ).LevelChallange.tasks[0].type == MainTask.Type.TASK_SHARDS)
       {
            shardsTask = LC.GetLevelData(LC.PlayerLevel + 1 ).LevelChallange.tasks[0];
       }
       else if(LC.GetLevelData(LC.PlayerLevel + 1 ).LevelChallange.tasks[1].type == MainTask.Type.TASK_SHARDS)
       {
            shardsTask = LC.GetLevelData(LC.PlayerLevel + 1 ).LevelChallange.tasks[1];
       }
       else if(LC.GetLevelData(LC.PlayerLevel + 1 ).LevelChallange.tasks[2].type == MainTask.Type.TASK_SHARDS)
       {
            shardsTask = LC.GetLevelData(LC.PlayerLevel + 1 ).LevelChallange.tasks[2];
       }

        return (shardsTask != null && shardsTask.limmit > shardsTask.counter ) ? true : false;
   }

    public MainTask GetCurrentObjective(int index)
    {
		if(!LC)
		{
			LC = GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc)) as Core_LevelControlSc;
		}
        return LC.GetLevelData(LC.PlayerLevel + 1).LevelChallange.tasks[index];
    }
    public bool GetObjectiveStatus(int index)
    {
		if(!LC)
		{
			LC = GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc)) as Core_LevelControlSc;
		}
        float progress = LC.GetLevelData(LC.PlayerLevel + 1).LevelChallange.tasks[index].GetTaskProgress();
        // A task counts as done once its progress reaches 1 or more.
        return  (progress < 1) ? false : true; 
    }
    public bool GetObjectiveAlreadyCompleted(int index)
    {
		if(!LC)
		{
			LC = GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc)) as Core_LevelControlSc;
		}
       MainTask task = LC.GetLevelData(LC.PlayerLevel + 1).LevelChallange.tasks[index];
       // Unlike GetObjectiveStatus, this needs progress exactly equal to 1.
       return (task.GetTaskProgress() != 1) ? false : true;
    }
    public int GetProgress()
    {
		if(!SSC)
		{
			SSC = GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc)) as Core_SesStatControlSc;
		}
		if(!LC)
		{
			LC = GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc)) as Core_LevelControlSc;
		}
        int completed = 0;
        // Only completed tasks set their flag. Flags of unfinished tasks stay as they are until
        // NextLevel resets them to 0.
        if (GetObjectiveStatus(0))
        {
            PlayerPrefs.SetInt("Obj_1", 1);
            completed = completed + 1;
            Debug.Log("Objective 1 is Completed");
        }
        if (GetObjectiveStatus(1))
        {
            PlayerPrefs.SetInt("Obj_2", 1);
            completed = completed + 1;
            Debug.Log("Objective 2 is Completed");

        }
        if (GetObjectiveStatus(2))
        {
            PlayerPrefs.SetInt("Obj_3", 1);
            completed = completed + 1;
            Debug.Log("Objective 3 is Completed");

        }
        return completed;
    }
    public void UpdateProgress()
    {
        // GetProgress runs first and also resolves LC, which the next line needs.
        int completed = GetProgress();
		// Uses the current target level before NextLevel can raise it.
		Singleton<ChallengeController>.Instance.UpdateAndClearData(LC.PlayerLevel+1);
        if (completed == 3)
        {
            LC.NextLevel();
            Singleton<ChallengeController>.Instance.ClearTmpData();
        }
    }
    public void AddNextChallenge()
    {
    }

    public void Main()
    {

    }
	
}
