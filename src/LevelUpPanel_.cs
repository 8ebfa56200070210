/*
 * Plays the level-up sequence in 3D. AnimateLevelUp finds the scene controllers once, then writes
 * the old and new level numbers. It starts two coroutines: one fills the new level's objectives,
 * and one builds reward tickets from that level's reward list and lays out a prefab per ticket
 * across the camera width. After a delay it opens the confirmation panel in LevelUpPanelManager.
 * Update calls AnimateRewards every frame, which fades and scales the entries in RewardsAnim over
 * time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelUpPanel_ : MonoBehaviour {

	/// <summary>
	/// These references are filled lazily by CheckInitialize and are null until AnimateLevelUp
	/// runs.
	/// </summary>
	Core_LevelControlSc LC ;
	Core_BoostDataSc BD;
	Core_CharacteReaderSc CR;
	Core_ObjectiveTrackerSc OT;
	
	public OverTask[] ObjectiveDisplay;

	PopUpControlSc PC;
	public UnityEngine.UI.Text CurLevel;
	public UnityEngine.UI.Text NextLevel;
	public UnityEngine.UI.Text[] LevelRewardText ;

	public GameObject RewardObj;
	/// <summary>
	/// Spawned reward prefabs; UpdateRewards destroys them before it builds new ones.
	/// </summary>
	List<Transform> RewardObjects = new List<Transform>();
	List<AnimatedRewardObject> RewardsAnim = new List<AnimatedRewardObject>();

	public AnimationCurve scaleAnim ;

	Camera MenuCam ; 
	public int TrgDots = 0 ;
	int CurrentDots = 0;
	float DorAnimTimer=0;
	
	public void Start () {

	}

	public void Update () {
		AnimateRewards();
	}
	
	/// <summary>
	/// Initialization must come first, because every later step reads LC. The objectives and
	/// rewards coroutines run alongside the delays below.
	/// </summary>
	public IEnumerator AnimateLevelUp () {
		CheckInitialize();
		UpdateLevelStatus();
		StartCoroutine(UpdateObjectives());
		CurrentDots = 0;

		StartCoroutine(UpdateRewards());
		yield return new WaitForSeconds(0.5f);
		
		CallPopUp();
		yield return new WaitForSeconds(0.5f);

		TrgDots =14;
		yield return null;
		}
	
	public void CallPopUp(){	//角色升级界面显示
		
		
		// Only player levels 2 to 6 open the confirmation, using description index PlayerLevel-2.
		// For example, level 4 uses index 2.
		if(LC.PlayerLevel >= 2 && LC.PlayerLevel <= 6)
			LevelUpPanelManager.instance.SetSureLvupPanel(true,LC.PlayerLevel -2);
		
		}

	public void UpdateLevelStatus () {
		string LV = Singleton<LocalizationController>.Instance.GetStr("LV_ID") + " ";
		string LEVEL = Singleton<LocalizationController>.Instance.GetStr("LEVEL_ID") + " ";
		string RituLv = " " + Singleton<LocalizationController>.Instance.GetStr("RITUALS_ID") + ":";
		string RewLv = " " + Singleton<LocalizationController>.Instance.GetStr("REWARDS_ID") + ":";

		// PlayerLevel is the level just reached, so the previous level is shown as one less.
		CurLevel.text = (LC.PlayerLevel - 1).ToString();		
		NextLevel.text = LC.PlayerLevel.ToString();

		LevelRewardText[0].text = LC.PlayerLevel.ToString();
		LevelRewardText[1].text = string.Empty + LC.PlayerLevel.ToString();

		}

	public IEnumerator UpdateObjectives () {
		// ObjectiveDisplay needs at least as many entries as the level has tasks. The first pass
		// shows each task with zero progress.
		for(int i = 0; i < LC.GetLevelData(LC.PlayerLevel).LevelChallange.tasks.Length; i++){
			MainTask task = LC.GetLevelData(LC.PlayerLevel).LevelChallange.tasks[i];
			ObjectiveDisplay[i].DisplayObjective_1(task.GetMessage(), 0, task.limmit , i);
		}

		yield return new WaitForSeconds(0.5f);

		// After half a second, each task's second display step starts 0.7 seconds after the one
		// before.
		for(int i = 0; i < LC.GetLevelData(LC.PlayerLevel).LevelChallange.tasks.Length; i++){
			MainTask task = LC.GetLevelData(LC.PlayerLevel).LevelChallange.tasks[i];
			StartCoroutine(ObjectiveDisplay[i].DisplayObjective_2(task.GetMessage(), 10000000000f, task.limmit ,i, 1.2f));
			yield return new WaitForSeconds(0.7f);
			}

		yield return null;
		}

	public void CheckInitialize(){
		// Lookups by name happen once. They need objects named SceneControl, BoostData,
		// CharacterReader, ObjectivesTracker and Menu Camera in the scene.
		if(!LC){
			LC = (Core_LevelControlSc) GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
			BD = (Core_BoostDataSc) GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc));
			CR = (Core_CharacteReaderSc) GameObject.Find("CharacterReader").GetComponent(typeof(Core_CharacteReaderSc));
			OT = (Core_ObjectiveTrackerSc) GameObject.Find("ObjectivesTracker").GetComponent(typeof(Core_ObjectiveTrackerSc));
			MenuCam = GameObject.Find("Menu Camera").camera;
			}
		}

	public IEnumerator UpdateRewards () {//播放升级界面上的各种图标
		// Clears the rewards from any earlier level-up, so repeated calls never stack objects.
		for(int i = 0; i < RewardObjects.Count; i++) {GameObject.Destroy(RewardObjects[i].gameObject); }
		RewardObjects.Clear();
		if(RewardsAnim != null ) RewardsAnim.Clear();
		yield return new WaitForSeconds(1.0f);
		
		List<RevardTicket> Rewards = new List<RevardTicket>();
		for(int i = 0; i < LC.GetLevelData(LC.PlayerLevel).LevelReward.Length; i++){
			LevelRewardObject iLevelReward = (LevelRewardObject) LC.GetLevelData(LC.PlayerLevel).LevelReward[i];
			
			//Boosts
			if(iLevelReward.Type == LevelRewardObject.ObjectType.BoostLevel){
				// Each boost returned for the previous boost level becomes its own ticket. Level 0
				// keeps its count badge hidden.
				List<BoostData> NewBoostArr = BD.GetNextLevelBoost(LC.Boostlevel - 1);
				for(int nb=0; nb < NewBoostArr.Count; nb++){
					RevardTicket NewBoostReward = new RevardTicket();
					NewBoostReward.TextureS = NewBoostArr[nb].BoostTexture;
					NewBoostReward.Description = NewBoostArr[nb].RewardDiscrition;
					NewBoostReward.Level = 0;
					Rewards.Add(NewBoostReward);
				}
			}
			
			//Pickups
			if(iLevelReward.Type == LevelRewardObject.ObjectType.PickUp) {
				RevardTicket NewPickUpReward = new RevardTicket();
				LevelRewardPickUp iPickUpCast = (LevelRewardPickUp)iLevelReward;
				PickUpData TrgPickUp = BD.GetPickUpData(iPickUpCast.PickupType);
				NewPickUpReward.TextureS = TrgPickUp.GetTexture();
				// CurrentLevel must be a valid index into LevelDiscr.
				NewPickUpReward.Description = TrgPickUp.LevelDiscr[TrgPickUp.CurrentLevel];
				NewPickUpReward.Level = TrgPickUp.GetLevel();
				Rewards.Add(NewPickUpReward);
			}
			
			//Multipler
			if(iLevelReward.Type == LevelRewardObject.ObjectType.Multiplier) {
				RevardTicket NewMultiplierReward = new RevardTicket();
				PickUpData TrgMultiplierData = BD.GetMultiplierData();
				NewMultiplierReward.TextureS = TrgMultiplierData.GetTexture();	 
				// CurrentLevel is lowered only for the two reads below and restored afterwards.
				// With CurrentLevel 3, the description uses index clamp(3) and the level is
				// GetLevel() at 2, plus one. CurrentLevel ends at 3 again.
				TrgMultiplierData.CurrentLevel--;
				NewMultiplierReward.Description = TrgMultiplierData.LevelDiscr[Mathf.Clamp(TrgMultiplierData.CurrentLevel + 1, 0, TrgMultiplierData.LevelDiscr.Length - 1)] ;
				NewMultiplierReward.Level = TrgMultiplierData.GetLevel() +1;
				TrgMultiplierData.CurrentLevel++;
				Rewards.Add(NewMultiplierReward);
			}
			
			
			//SoulLevelReward
			if(iLevelReward.Type == LevelRewardObject.ObjectType.CollectedSoulValue) {
				RevardTicket NewCoinLevelReward = new RevardTicket();
				PickUpData TrgCoinLevelData = BD.GetCoinLevelData();
				NewCoinLevelReward.TextureS = TrgCoinLevelData.GetTexture();	 
				NewCoinLevelReward.Description = TrgCoinLevelData.LevelDiscr[TrgCoinLevelData.CurrentLevel];
				NewCoinLevelReward.Level = TrgCoinLevelData.GetLevel();
				Rewards.Add(NewCoinLevelReward);
			}
			
			//Gems
			if(iLevelReward.Type == LevelRewardObject.ObjectType.Gems) {
				LevelRewardGems levelRewardCast = (LevelRewardGems) iLevelReward;
				RevardTicket NewGemsReward = new RevardTicket();
				PickUpData TrgGemRewardData = BD.GetGemRewardData();
				NewGemsReward.TextureS = TrgGemRewardData.GetTexture();	 
				// The gem count is embedded in the text with rich-text size tags, after the
				// localized label.
				NewGemsReward.Description = Singleton<LocalizationController>.Instance.GetStr("GEMS_REWARD") + "\n<size=40>x" + levelRewardCast.Value + "</size>" ;
				NewGemsReward.Level = TrgGemRewardData.GetLevel();
				Rewards.Add(NewGemsReward);
				}
			
			}

		// PosW is the camera's right edge in this object's local x, so the slots span -PosW to
		// +PosW.
		Vector3 ScrP = transform.InverseTransformPoint(MenuCam.ViewportToWorldPoint(new Vector3(1,0,0)));
		float PosW = ScrP.x;
		// Splits the width into count+1 gaps. With 3 rewards and PosW 2, PartW is 1, giving x =
		// -1, 0 and 1.
		float PartW = PosW * 2 / (1 + Rewards.Count);
		for(int i = 0; i < Rewards.Count; i++){
			Transform NewRO = ((GameObject) Instantiate(RewardObj)).transform;
			NewRO.gameObject.SetActive(false);
			RewardObjects.Add(NewRO);
			NewRO.parent = transform;
			NewRO.localPosition = new Vector3(PartW * (i+1) - PosW, 0.1f , -0.188f);
			
			// Slots away from the centre move 0.1 further out. In the example, -1 and 1 become
			// -1.1 and 1.1, and 0 stays put.
			if(NewRO.localPosition.x > 0.1f){
				Vector3 shiftedRightPos = NewRO.localPosition ;
				shiftedRightPos.x += 0.1f;
				NewRO.localPosition = shiftedRightPos;
				}else if(NewRO.localPosition.x < -0.1f){
				Vector3 shiftedLeftPos = NewRO.localPosition ;
				shiftedLeftPos.x -= 0.1f;
				NewRO.localPosition = shiftedLeftPos;
			}
			
			
			// If the texture is missing, the slot material keeps its current texture.
			Texture2D Trgtex = (Texture2D)Resources.Load("Menu/BoostIcons/" + Rewards[i].TextureS ,typeof(Texture2D));
			if(Trgtex) NewRO.FindChild("RewardSlotRoot").renderer.material.SetTexture("_MainTex", Trgtex);
			((TextMesh)NewRO.FindChild("ObjectiveText").GetComponent(typeof(TextMesh))).text = Singleton<LocalizationController>.Instance.GetStr(Rewards[i].Description);
			((TextMesh)NewRO.FindChild("ObjectiveTextShadow").GetComponent(typeof(TextMesh))).text = Singleton<LocalizationController>.Instance.GetStr(Rewards[i].Description);
			
			AnimatedRewardObject newAnimatedReward = new AnimatedRewardObject();
			newAnimatedReward.DiscrText = (TextMesh)NewRO.FindChild("ObjectiveText").GetComponent(typeof(TextMesh));
			newAnimatedReward.DiscrTextShadow = (TextMesh)NewRO.FindChild("ObjectiveTextShadow").GetComponent(typeof(TextMesh));
			newAnimatedReward.Root = NewRO.FindChild("RewardSlotRoot");
			newAnimatedReward.LevelText = (TextMesh)newAnimatedReward.Root.FindChild("LevelText").GetComponent(typeof(TextMesh));
			
			newAnimatedReward.levelBackPlate = newAnimatedReward.Root.FindChild("LevelPlane").renderer.material;
			newAnimatedReward.RewardTex = newAnimatedReward.Root.renderer.material;
			// Anim2 counts up by frame time in AnimateRewards, and nothing happens until it passes
			// zero. Starting at -i therefore delays reward i by i seconds.
			newAnimatedReward.Anim2 = -1 * i;
			
			// As with the UI slots, the level badge shows only for levels above 1.
			if(Rewards[i].Level > 1){
				newAnimatedReward.Root.FindChild("LevelPlane").renderer.enabled = true;
				newAnimatedReward.LevelText.renderer.enabled = true;
				newAnimatedReward.LevelText.text = Rewards[i].Level.ToString();
			}else{
				newAnimatedReward.Root.FindChild("LevelPlane").renderer.enabled = false;
				newAnimatedReward.LevelText.renderer.enabled  = false;
			}
		}
		

		yield return null;
		}

	public void AnimateRewards () {
		foreach(AnimatedRewardObject ao in RewardsAnim){
			ao.Anim2 += Time.deltaTime ;
			if(ao.Anim2 > 0 ){
				// Anim eases toward 1 at a rate set by frame time. It drives the alpha of the text
				// and the material blend, and the shadow fades in at half strength.
				ao.Anim = Mathf.Lerp(ao.Anim, 1.0f, Time.deltaTime * 2.0f);
				Color DiscFade = ao.DiscrText.color;
				DiscFade.a = ao.Anim;
				ao.DiscrText.color = DiscFade;
				
				Color DiscFadeShadow = ao.DiscrTextShadow.color;
				DiscFadeShadow.a = ao.Anim * 0.5f;
				ao.DiscrTextShadow.color = DiscFadeShadow;
				
				Color DiscFade2 = ao.LevelText.color;
				DiscFade2.a = ao.Anim;
				ao.LevelText.color = DiscFade2;
				
				ao.levelBackPlate.SetFloat("_Blend", ao.Anim);
				ao.RewardTex.SetFloat("_Blend", ao.Anim);
				
				// Scale follows elapsed time (Anim2) through the curve, not the eased Anim value.
				float ScaleValue = scaleAnim.Evaluate(ao.Anim2);
				ao.Root.localScale = new Vector3(ScaleValue,ScaleValue,ScaleValue);
				
				// The flag fires particles only once, after 1.5 seconds of visible time.
				if(!ao.ParticlesSpawned && ao.Anim2 > 1.5f){
					ao.ParticlesSpawned = true;
					ao.Partcles.Emit(10);
				}
			}
		}

		}

	public void DeactivateMenu () {

		}

	}
