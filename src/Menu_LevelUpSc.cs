/*
 * Drives the level-up screen. AnimateLevelUp shows the back plate, looks up the scene controllers
 * once through CheckInitialize and writes the level labels. It then starts the objective and
 * reward coroutines, raises a level-specific popup after half a second, and after another half
 * second sets the dot target to 14. Each frame, Update steps the dot row toward TrgDots, lights
 * the three stars as the dot count passes 5, 7 and 9, and fades and scales every reward slot on
 * its own staggered clock. Any method that reads LC, BD or MenuCam needs CheckInitialize to have
 * run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class Menu_LevelUpSc : MonoBehaviour
{
	public Transform BackPlate;
	/// <summary>
	/// Scene controllers are found by object name in CheckInitialize and stay null until then; LC
	/// also serves as the check that the lookup has already happened.
	/// </summary>
	private Core_LevelControlSc LC;
	private Core_BoostDataSc  BD;
	private  Core_CharacteReaderSc CR;
	private Core_ObjectiveTrackerSc OT;
	
	public Menu_ObjectiveDisplaySc[] ObjectiveDisplay;
	
	private PopUpControlSc PC;
	
	public TextMesh[] CurLevel;
	public TextMesh[] NextLevel;
	
	public TextMesh[] LevelRewardText;
	
	
	public GameObject RewardObj;
	
	/// <summary>
	/// Instantiated reward slots are kept here so the next UpdateRewards call can destroy them
	/// before building new ones.
	/// </summary>
	private List<Transform> RewardObjects;
	private Camera MenuCam;
	
	public Transform rewardParticle;
	
	
	/// <summary>
	/// Per-slot animation state, read by AnimateRewards every frame.
	/// </summary>
	private  List<AnimatedRewardObject> RewardsAnim;
	
	public AnimationCurve scaleAnim;
	
	
	/// <summary>
	/// CurrentDots climbs one step per 0.065 s toward TrgDots, but drops to it at once when the
	/// target is lower.
	/// </summary>
	public int TrgDots = 0;
	private int CurrentDots = 0;
	
	private float DorAnimTimer;
	
	public MeshFilter[] Dots;
	public Mesh[] DotM;
	
	
	/// <summary>
	/// Records which stars are lit, so each star's particles play only when its threshold is
	/// crossed upward.
	/// </summary>
	public bool[] StarStatus = new bool[3];
	
	public MeshFilter[] Stars;
	public Mesh[] StarsM;
	
	/// <summary>
	/// The lists are created here so that AnimateRewards, called from Update, can loop over an
	/// empty list before any rewards exist.
	/// </summary>
	public  Menu_LevelUpSc()
	{
		RewardObjects = new List<Transform>();
		RewardsAnim = new List<AnimatedRewardObject>();
	}
	
	public void  Start (){
	}
	
	public void  Update (){
		UpdateDots();
		UpdateStars();
		AnimateRewards();
	}
	
	public  IEnumerator  AnimateLevelUp (){
		BackPlate.gameObject.SetActive(true);
		
		CheckInitialize();
		
		UpdateLevelStatus();
		
		//update ritual objectives
		StartCoroutine(UpdateObjectives());
		
		
		// Resetting both counts empties the dot row, and through UpdateStars unlights the stars,
		// so the fill replays from zero.
		CurrentDots = 0;
		TrgDots = 0;
		
		
		//Update Reward screen
		StartCoroutine(UpdateRewards());
		
		
		yield return new WaitForSeconds(0.5f); 


		
		CallPopUp();
		
		
		//wait for a small delay for letting the menu animate
		yield return new WaitForSeconds(0.5f); 
		
		
		// With 0.065 s per step, 14 dots take about 0.91 s to fill and pass the 5, 7 and 9
		// thresholds, lighting all three stars in turn.
		TrgDots = 14;
		
	}
	
	/// <summary>
	/// The popup controller is looked up on first use. Player levels 2 to 7 map to fixed popup ids,
	/// and any other level shows no popup. LC must already be set.
	/// </summary>
	public void  CallPopUp (){
		if(!PC) PC = (PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc));
		
		if(LC.PlayerLevel == 2)	PC.CallPopUp(1);
		if(LC.PlayerLevel == 3)	PC.CallPopUp(2);
		if(LC.PlayerLevel == 4)	PC.CallPopUp(3);
		if(LC.PlayerLevel == 5)	PC.CallPopUp(8);
		if(LC.PlayerLevel == 6)	PC.CallPopUp(7);
		if(LC.PlayerLevel == 7)	PC.CallPopUp(16);
	}
	
	/// <summary>
	/// Shows the level just left (PlayerLevel-1) next to the new one; for example, PlayerLevel 4
	/// writes the localized prefix plus 3 and plus 4. Both entries of each label pair get the same
	/// text.
	/// </summary>
	public void  UpdateLevelStatus (){
		string LV = Singleton<LocalizationController>.Instance.GetStr("LV_ID") + " ";
		string LEVEL = Singleton<LocalizationController>.Instance.GetStr("LEVEL_ID") + " ";
		string RITUALS = " "+Singleton<LocalizationController>.Instance.GetStr("RITUALS_ID")+":";
		string REWARDS = " "+Singleton<LocalizationController>.Instance.GetStr("REWARDS_ID")+":";
		
		CurLevel[0].text = LV + (LC.PlayerLevel-1);
		CurLevel[1].text = LV + (LC.PlayerLevel-1);
		NextLevel[0].text = LV + (LC.PlayerLevel);
		NextLevel[1].text = LV + (LC.PlayerLevel);
		
		LevelRewardText[0].text = LEVEL + (LC.PlayerLevel-1) + RITUALS;
		LevelRewardText[1].text = LEVEL + (LC.PlayerLevel-1) + RITUALS;
		
		LevelRewardText[2].text = LEVEL + (LC.PlayerLevel) + REWARDS;
		LevelRewardText[3].text = LEVEL + (LC.PlayerLevel) + REWARDS;
		
		LevelRewardText[4].text = Singleton<LocalizationController>.Instance.GetStr("YOU_REACHED_LEVEL") + " " + LC.PlayerLevel;
		
	}

	/// <summary>
	/// In the first pass every task of the new level's challenge is shown at once with progress 0.
	/// After 0.5 s, a display coroutine starts for each task, 0.7 s apart. ObjectiveDisplay needs
	/// at least as many entries as there are tasks.
	/// </summary>
	public  IEnumerator  UpdateObjectives (){
		for(int i =0;i<LC.GetLevelData(LC.PlayerLevel).LevelChallange.tasks.Length;i++)
		{
			MainTask task = LC.GetLevelData(LC.PlayerLevel).LevelChallange.tasks[i];
			ObjectiveDisplay[i].DisplayObjective(task.GetMessage(),0,task.limmit,i);
		}
		
		
		yield return new WaitForSeconds(0.5f); 
		
		for(int i =0;i<LC.GetLevelData(LC.PlayerLevel).LevelChallange.tasks.Length;i++)
		{
			MainTask task = LC.GetLevelData(LC.PlayerLevel).LevelChallange.tasks[i];
			StartCoroutine(ObjectiveDisplay[i].DisplayObjective(task.GetMessage(),10000000000f,task.limmit,i,1.2f));
			yield return new WaitForSeconds(0.7f); 
		}
		
	}
	
	/// <summary>
	/// All lookups are skipped once LC is set, so repeated level-ups reuse the first references.
	/// </summary>
	public void  CheckInitialize (){
		if(!LC)
		{
			LC = (Core_LevelControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
			BD = (Core_BoostDataSc)GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc));
			CR = (Core_CharacteReaderSc)GameObject.Find("CharacterReader").GetComponent(typeof(Core_CharacteReaderSc));
			OT = (Core_ObjectiveTrackerSc)GameObject.Find("ObjectivesTracker").GetComponent(typeof(Core_ObjectiveTrackerSc));
			
			MenuCam = GameObject.Find("Menu Camera").camera;
			
		}
	}
	
	/// <summary>
	/// Destroys the previous slots and then waits 1 s. It turns each LevelReward entry of the new
	/// level into a RevardTicket, then lays out one slot per ticket across the menu width and
	/// queues its animation.
	/// </summary>
	public  IEnumerator  UpdateRewards (){
		
		//Clear previous rewards
		for(int i =0;i<RewardObjects.Count;i++)
		{
			Destroy(RewardObjects[i].gameObject);
		}
		RewardObjects.Clear();
		//clear import from previous rewards
		if(RewardsAnim != null)
		{
			RewardsAnim.Clear();
		}
		
		
		yield return new WaitForSeconds(1); 
		
		//get level Reward range by index+1
		var Rewards = new List<RevardTicket>();
		for(int i =0;i<LC.GetLevelData(LC.PlayerLevel).LevelReward.Length;i++)
		{
			LevelRewardObject iLevelReward = LC.GetLevelData(LC.PlayerLevel).LevelReward[i];
			if(iLevelReward.Type == LevelRewardObject.ObjectType.BoostLevel)
			{
				// A single BoostLevel entry expands into one ticket per boost returned for
				// Boostlevel-1. Level 0 keeps the level badge hidden.
				List<BoostData> NewBoostArr = BD.GetNextLevelBoost(LC.Boostlevel-1);
				for(int nb =0;nb<NewBoostArr.Count;nb++)
				{
					var NewBoostReward = new RevardTicket();
					NewBoostReward.TextureS = NewBoostArr[nb].BoostTexture;
					NewBoostReward.Description = NewBoostArr[nb].RewardDiscrition;
					NewBoostReward.Level = 0;
					Rewards.Add(NewBoostReward);
				}
			}
			else if(iLevelReward.Type == LevelRewardObject.ObjectType.PickUp)
			{
				var NewPickUpReward = new RevardTicket();
				LevelRewardPickUp iPickUpCast = (LevelRewardPickUp)iLevelReward;
				PickUpData TrgPickUp = BD.GetPickUpData(iPickUpCast.PickupType);
				NewPickUpReward.TextureS = TrgPickUp.GetTexture();
				NewPickUpReward.Description = TrgPickUp.LevelDiscr[TrgPickUp.CurrentLevel];
				NewPickUpReward.Level = TrgPickUp.GetLevel();
				Rewards.Add(NewPickUpReward);
			}
			else if(iLevelReward.Type == LevelRewardObject.ObjectType.Multiplier)
			{
				var NewMultiplierReward = new RevardTicket();
				PickUpData TrgMultiplierData = BD.GetMultiplierData();
				NewMultiplierReward.TextureS = TrgMultiplierData.GetTexture();
				// CurrentLevel is lowered for the GetLevel call and restored afterwards, so its
				// net value is unchanged. The description index is the unlowered level clamped to
				// the array: for example, level 3 reads entry 3, and a 3-entry array clamps it to
				// 2.
				TrgMultiplierData.CurrentLevel --;
				NewMultiplierReward.Description = TrgMultiplierData.LevelDiscr[Mathf.Clamp(TrgMultiplierData.CurrentLevel+1,0,TrgMultiplierData.LevelDiscr.Length-1)];
				NewMultiplierReward.Level = TrgMultiplierData.GetLevel()+1;
				TrgMultiplierData.CurrentLevel ++;
				Rewards.Add(NewMultiplierReward);
			}
			else if(iLevelReward.Type == LevelRewardObject.ObjectType.CollectedSoulValue)
			{
				var NewCoinLevelReward = new RevardTicket();
				PickUpData TrgCoinLevelData = BD.GetCoinLevelData();
				NewCoinLevelReward.TextureS = TrgCoinLevelData.GetTexture();
				NewCoinLevelReward.Description = TrgCoinLevelData.LevelDiscr[TrgCoinLevelData.CurrentLevel];
				NewCoinLevelReward.Level =TrgCoinLevelData.GetLevel();
				Rewards.Add(NewCoinLevelReward);
			}
			else if(iLevelReward.Type == LevelRewardObject.ObjectType.Gems)
			{
				LevelRewardGems levelRewardCast = (LevelRewardGems)iLevelReward;

				var NewGemsReward = new RevardTicket();
				PickUpData TrgGemRewardData = BD.GetGemRewardData();
				NewGemsReward.TextureS = TrgGemRewardData.GetTexture();
			
				NewGemsReward.Description = Singleton<LocalizationController>.Instance.GetStr("GEMS_REWARD") + "\n<size=40>x" + levelRewardCast.Value + "</size>";

				NewGemsReward.Level =TrgGemRewardData.GetLevel();
				Rewards.Add(NewGemsReward);
			}
		}
		
		
		// pos.x is the viewport's right edge in this transform's local space. Slots are spaced
		// over n+1 equal gaps from -PosW to PosW. For example, PosW 3 with 2 rewards gives PartW 2
		// and x of -1 and 1.
		Vector3 pos = transform.InverseTransformPoint(MenuCam.ViewportToWorldPoint(new Vector3(1,0,0)));
		
		
		var PosW = pos.x;
		var PartW = (PosW*2)/(1+Rewards.Count);
		
		
		for(int i=0;i<Rewards.Count;i++)
		{
			LevelUpPanelManager.instance.SetNextRewards(Rewards.Count);
			
			// Icon positions: with 3 rewards they fill slots 0 to 2; with 2 they take the outer
			// slots 0 and 2; a single reward goes to the middle slot 1. Other counts set no icon.
			if(Rewards.Count == 3)
			{
			LevelUpPanelManager.instance.SetNextRewardIcon(i, Rewards[i]);
			}
			else if(Rewards.Count == 2)
			{
				if(i == 1) LevelUpPanelManager.instance.SetNextRewardIcon(2, Rewards[i]);
				else LevelUpPanelManager.instance.SetNextRewardIcon(0, Rewards[i]);
			}
			else if(Rewards.Count == 1)
			{
				LevelUpPanelManager.instance.SetNextRewardIcon(1, Rewards[i]);
			}
			
			var NewRO = ((GameObject)Instantiate(RewardObj)).transform;
			RewardObjects.Add(NewRO);
			NewRO.parent = transform;
			
			NewRO.gameObject.SetActive(false);
			//set proper position
			NewRO.localPosition = new Vector3(PartW*(i+1) - PosW,0.1f,-0.05f);
			// Slots off centre are pushed 0.1 further outward, so the -1 and 1 from the example
			// become -1.1 and 1.1, while a centred slot stays at 0.
			if(NewRO.localPosition.x > 0.1f)
				NewRO.localPosition = new Vector3(NewRO.localPosition.x + 0.1f,NewRO.localPosition.y, NewRO.localPosition.z);
			if(NewRO.localPosition.x < -0.1f)
				NewRO.localPosition = new Vector3(NewRO.localPosition.x - 0.1f,NewRO.localPosition.y, NewRO.localPosition.z);
			
			//set proper texture
			Texture2D Trgtex =(Texture2D)Resources.Load("Menu/BoostIcons/" + Rewards[i].TextureS, typeof(Texture2D));
			// When the texture is missing under Menu/BoostIcons, the prefab's own material texture
			// is kept.
			if(Trgtex)
			{
				NewRO.FindChild("RewardSlotRoot").renderer.material.SetTexture("_MainTex", Trgtex); //set to proper texture
			}
			
			//set description text

			((TextMesh)NewRO.FindChild("ObjectiveText").GetComponent(typeof(TextMesh))).text = Singleton<LocalizationController>.Instance.GetStr(Rewards[i].Description);
			((TextMesh)NewRO.FindChild("ObjectiveTextShadow").GetComponent(typeof(TextMesh))).text = Singleton<LocalizationController>.Instance.GetStr(Rewards[i].Description);
			
			
			//Add animated reward instance
			var newAnimatedReward = new AnimatedRewardObject();
			newAnimatedReward.DiscrText =(TextMesh)NewRO.FindChild("ObjectiveText").GetComponent(typeof(TextMesh));
			newAnimatedReward.DiscrTextShadow =(TextMesh)NewRO.FindChild("ObjectiveTextShadow").GetComponent(typeof(TextMesh));
			
			newAnimatedReward.Root = NewRO.FindChild("RewardSlotRoot");
				
				
			newAnimatedReward.LevelText =(TextMesh)newAnimatedReward.Root.FindChild("LevelText").GetComponent(typeof(TextMesh));
				
			newAnimatedReward.levelBackPlate = newAnimatedReward.Root.FindChild("LevelPlane").renderer.material;
			newAnimatedReward.RewardTex = newAnimatedReward.Root.renderer.material;
			
			
			
				
			// A negative start delays each slot by its index in seconds. AnimateRewards only
			// animates a slot once the value passes 0, so slot 2 begins after 2 s.
			newAnimatedReward.Anim2 = -1*i;
			
			
			//set reward leve;
			if(Rewards[i].Level > 1)
			{
				// The level badge appears only when Level is above 1, so boost tickets, which have
				// Level 0, never show it.
				newAnimatedReward.Root.FindChild("LevelPlane").renderer.enabled = true;
				newAnimatedReward.LevelText.renderer.enabled = true;
				newAnimatedReward.LevelText.text =  Rewards[i].Level.ToString();
			}
			else
			{
				newAnimatedReward.Root.FindChild("LevelPlane").renderer.enabled = false;
				newAnimatedReward.LevelText.renderer.enabled = false;
			}
			
			
			// The particle instance sits at the slot root's origin and is emitted once, from
			// AnimateRewards.
			var newrewardPart = ((Transform)Instantiate(rewardParticle)).transform;
			newrewardPart.parent = newAnimatedReward.Root;
			newrewardPart.localPosition = new Vector3(0,0,0);
			
			newAnimatedReward.Partcles = (ParticleSystem)newrewardPart.GetComponent(typeof(ParticleSystem));
				
				
			RewardsAnim.Add(newAnimatedReward);
				
			
			
		}
		
	}
	
	
	
	
	/// <summary>
	/// Anim eases toward 1 with a Lerp factor of deltaTime*2, approaching but not reaching 1. It
	/// drives text alpha (the shadow at half), level text alpha and the materials' _Blend. Scale
	/// follows scaleAnim at the slot's elapsed seconds, and 10 particles are emitted once after 1.5
	/// s.
	/// </summary>
	public void  AnimateRewards (){
		for(int i =0;i<RewardsAnim.Count;i++)
		{
			AnimatedRewardObject iA = RewardsAnim[i];
			iA.Anim2 += Time.deltaTime;
			
			if(iA.Anim2 > 0)
			{
				iA.Anim = Mathf.Lerp(iA.Anim, 1,Time.deltaTime * 2);
				
				var cO = iA.DiscrText.color;
				cO.a = iA.Anim;
				iA.DiscrText.color = cO;
				
				var cO2 = iA.DiscrTextShadow.color;
				cO2.a = iA.Anim*0.5f;
				iA.DiscrTextShadow.color = cO2;
				
				
				
				var cO3 = iA.LevelText.color;
				cO3.a = iA.Anim;
				iA.LevelText.color = cO3;
				
				iA.levelBackPlate.SetFloat("_Blend",iA.Anim);
				
				iA.RewardTex.SetFloat("_Blend",iA.Anim);
				
				float scale = scaleAnim.Evaluate(iA.Anim2);
				iA.Root.localScale = new Vector3(scale,scale,scale);
				
				if(!iA.ParticlesSpawned && iA.Anim2 > 1.5f)
				{
					iA.ParticlesSpawned = true;
					
					iA.Partcles.Emit(10);
				}
				
				
			}
			
		}
		
	}
	
	/// <summary>
	/// Only the back plate is hidden; slots, dots and stars keep their state until the next
	/// AnimateLevelUp.
	/// </summary>
	public void  DeactivateMenu (){
		BackPlate.gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// Without braces, the timer check applies only while CurrentDots is below the target. Dots
	/// with an index below CurrentDots get DotM[1], and the rest get DotM[0].
	/// </summary>
	public void  UpdateDots (){
		if(CurrentDots < TrgDots)
		if(DorAnimTimer < Time.time)
		{
			DorAnimTimer = Time.time + 0.065f;
			
			if(TrgDots > CurrentDots)
			{
				CurrentDots ++;
			}
			for(int i =0;i<Dots.Length;i++)
			{
				if(i<CurrentDots)
				{
					Dots[i].mesh = DotM[1];
				}
				else
				{
					Dots[i].mesh = DotM[0];
				}
			}
		}
		// A lowered target is applied in one step, with no timer.
		if(CurrentDots > TrgDots)
		{
			CurrentDots = TrgDots;
			for(int i =0;i<Dots.Length;i++)
			{
				if(i<CurrentDots)
				{
					Dots[i].mesh = DotM[1];
				}
				else
				{
					Dots[i].mesh = DotM[0];
				}
			}
		}
	}
	
	/// <summary>
	/// Each star switches on its own threshold, 5, 7 or 9 dots. Particles play only on the upward
	/// switch, and falling below the threshold restores the unlit mesh silently.
	/// </summary>
	public void  UpdateStars (){
		if(CurrentDots >= 5 && !StarStatus[0])
		{
			StarStatus[0] = true;
			Stars[0].mesh = StarsM[1];
			((ParticleSystem)Stars[0].transform.FindChild("Level_StarParticle").GetComponent(typeof(ParticleSystem))).Play();
		}
		if(CurrentDots < 5 && StarStatus[0])
		{
			StarStatus[0] = false;
			Stars[0].mesh = StarsM[0];
		}
		
		if(CurrentDots >= 7 && !StarStatus[1])
		{
			StarStatus[1] = true;
			Stars[1].mesh = StarsM[1];
			((ParticleSystem)Stars[1].transform.FindChild("Level_StarParticle").GetComponent(typeof(ParticleSystem))).Play();
		}
		if(CurrentDots < 7 && StarStatus[1])
		{
			StarStatus[1] = false;
			Stars[1].mesh = StarsM[0];
		}
		
		if(CurrentDots >= 9 && !StarStatus[2])
		{
			StarStatus[2] = true;
			Stars[2].mesh = StarsM[1];
			((ParticleSystem)Stars[2].transform.FindChild("Level_StarParticle").GetComponent(typeof(ParticleSystem))).Play();
		}
		if(CurrentDots < 9 && StarStatus[2])
		{
			StarStatus[2] = false;
			Stars[2].mesh = StarsM[0];
		}
	}
}
