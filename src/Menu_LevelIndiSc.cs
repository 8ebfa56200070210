/*
 * Drives a level-progress menu panel that switches between two submenus, shows objective progress
 * as a row of dots and three stars, labels the current and next level, and builds reward tiles for
 * the next level. Scene services are looked up once by name in CheckInitialize, and every path
 * that reads them (Start, Ini via ChangeMenus, UpdatePickUpStatus) runs it first. Each frame
 * Update snaps the dots to their target, lights stars by dot count and polls the two buttons.
 * UpdateLevelStatus sets the dot target and labels, then rebuilds the reward tiles and pick-up
 * status. The reward tiles are spread across the camera width and also mirrored to
 * MessagePanelManager.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Menu_LevelIndiSc : MonoBehaviour
{
	/// <summary>
	/// Dot meshes; in UpdateDots each dot with index below CurrentDots gets DotM[1] and the rest
	/// get DotM[0].
	/// </summary>
	public MeshFilter[] Dots;
	public Mesh[] DotM;
	
	/// <summary>
	/// Records which stars currently show the lit mesh, so UpdateStars only swaps a mesh when a
	/// star's state changes.
	/// </summary>
	public bool[] StarStatus = new bool[3];
	public MeshFilter[] Stars;
	public Mesh[] StarsM;
	
	/// <summary>
	/// Both entries of CurLevel and of NextLevel receive identical text in UpdateLevelStatus.
	/// </summary>
	public TextMesh[] CurLevel;
	public TextMesh[] NextLevel;
	
	/// <summary>
	/// Needs at least four entries; the parent of entry 3 must have Level_Max and Level_MaxShadow
	/// children.
	/// </summary>
	public TextMesh[] LevelRewardText;
	
	//Anim
	public int TrgDots;
	/// <summary>
	/// Copied from TrgDots on every UpdateDots call, so the dots reach their target in a single
	/// frame; AnimNextLevel waits on this value.
	/// </summary>
	int CurrentDots;
	float DorAnimTimer = 0f;
	
	//DataReferences
	Core_LevelControlSc LC;
	Core_BoostDataSc BD;
	Core_CharacteReaderSc CR;
	Core_ObjectiveTrackerSc OT;
	/// <summary>
	/// Tiles made by UpdateRewards; they are destroyed and the list cleared at the start of each
	/// run so tiles do not pile up.
	/// </summary>
	System.Collections.Generic.List<Transform> RewardObjects = new System.Collections.Generic.List<Transform>();
	
	Camera MenuCam;
	
	public GameObject RewardObj;
	
	public Collider[] DebugBtn;
	
	public Menu_ObjectiveDisplaySc[] ObjectiveDisplay;
	
	#region submmenu management
	/// <summary>
	/// Two buttons: index 0 selects submenu 0 and index 1 selects submenu 1. Each needs a renderer
	/// and a "Text" child with a TextMesh.
	/// </summary>
	public Menu_BtnSc[] Btns;
	
	/// <summary>
	/// Only indices 0 and 1 are used; reward tiles are parented under submenus[0].
	/// </summary>
	public GameObject[] submenus;
    public int CurrentSubmenu;
	#endregion
	public Transform[] PickUpStatusHolders;

	public Transform characterNameInCharacterView;
	#region BtnMats
	/// <summary>
	/// Mat1/Mat2 and Col1/Col2 hold the starting material and text colour of Btns[0] and Btns[1];
	/// swapping them marks the selected button.
	/// </summary>
	Material Mat1;
	Material Mat2;
	
	Color32 Col1;
	Color32 Col2;
	#endregion

    #region animations
    /// <summary>
    /// Sets a full 14-dot target and yields each frame until Update copies it into CurrentDots.
    /// That copy only happens while submenu 0 is shown. It then recomputes the level and redraws
    /// with progress 0, which resets the dots to 0.
    /// </summary>
    public IEnumerator AnimNextLevel()
    {
        TrgDots = 14;
        while (CurrentDots != 14)
        {
            yield return 1;
        }
        LC.CalculateLevel();
        UpdateLevelStatus(LC.PlayerLevel, 0);
        yield return 1;
    }

    #endregion
	/// <summary>
	/// The selected button's text gets Col2, the starting colour of Btns[1]. Any CurrentSubmenu
	/// other than 0 or 1 changes nothing after initialising.
	/// </summary>
	public void ChangeMenus()
    {
		CheckInitialize();
        if (CurrentSubmenu == 0)
        {
            submenus[1].SetActive(false);
            submenus[0].SetActive(true);
			
			(Btns[1].transform.FindChild("Text").GetComponent(typeof(TextMesh)) as TextMesh).color = Col1;
			(Btns[0].transform.FindChild("Text").GetComponent(typeof(TextMesh)) as TextMesh).color = Col2;
			
		}
        if (CurrentSubmenu == 1)
        {
            submenus[1].SetActive(true);
            submenus[0].SetActive(false);
			
			(Btns[1].transform.FindChild("Text").GetComponent(typeof(TextMesh)) as TextMesh).color = Col2;
			(Btns[0].transform.FindChild("Text").GetComponent(typeof(TextMesh)) as TextMesh).color = Col1;
        }
	}
	
	/// <summary>
	/// Guards on LC alone, so all lookups run together once. If "SceneControl" is not found, LC
	/// stays null and the lookups are retried on the next call.
	/// </summary>
	public void CheckInitialize()
    {
		if(LC == null)
        {
			LC = GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc)) as Core_LevelControlSc;
			BD = GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc)) as Core_BoostDataSc;
			CR = GameObject.Find("CharacterReader").GetComponent(typeof(Core_CharacteReaderSc)) as Core_CharacteReaderSc;
			OT = GameObject.Find("ObjectivesTracker").GetComponent(typeof(Core_ObjectiveTrackerSc)) as Core_ObjectiveTrackerSc;
			
			MenuCam = GameObject.Find("Menu Camera").camera;
			Mat1 = Btns[0].transform.renderer.material;
			Mat2 = Btns[1].transform.renderer.material;
			
			Col1 = (Btns[0].transform.FindChild("Text").GetComponent(typeof(TextMesh)) as TextMesh).color;
			Col2 = (Btns[1].transform.FindChild("Text").GetComponent(typeof(TextMesh)) as TextMesh).color;
		}
	}
	
	public void DebugBtns()
    {
	}
	
	/// <summary>
	/// ChangeMenus runs CheckInitialize, so LC and OT are set before UpdateLevelStatus reads them.
	/// </summary>
	public void Ini()
    {
		CurrentSubmenu = 0;
		ChangeMenus();
		UpdatePickUpStatus();
		
		// false gives Btns[0] the material Btns[1] started with, matching submenu 0 being
		// selected.
		SwapBtnMat(false);
		
		UpdateLevelStatus(LC.PlayerLevel, OT.GetProgress());
		
		UpdateName();
		
	}
	
	public void Main()
    {
	}
	
	public void Start()
    {
		CheckInitialize();
	}
	
	/// <summary>
	/// true gives each button back its own starting material; false exchanges them. The selected
	/// button therefore wears Btns[1]'s original material, as ChangeMenus does with colours.
	/// </summary>
	public void SwapBtnMat(bool t)
    {
		if (t)
        {
			Btns[0].transform.renderer.material = Mat1;
			Btns[1].transform.renderer.material = Mat2;
		}
		else
        {
			Btns[0].transform.renderer.material = Mat2;
			Btns[1].transform.renderer.material = Mat1;
		}
	}
	
	/// <summary>
	/// Dots and stars are refreshed only while submenu 0 is visible.
	/// </summary>
	public void Update()
    {
		if(CurrentSubmenu == 0)
        {
			UpdateDots();
			UpdateStars();
		}

		Updatebtns();
	}

    /// <summary>
    /// Polled every frame. If both buttons are Active, button 1 wins because it is checked last.
    /// ChangeMenus reruns every frame a button stays Active.
    /// </summary>
    public void Updatebtns()
    {
        if (Btns[0].Active)
        {
            SwapBtnMat(false);
            CurrentSubmenu = 0;
            this.ChangeMenus();
        }


        if (Btns[1].Active)
        {
            SwapBtnMat(true);
            CurrentSubmenu = 1;
            this.ChangeMenus();
        }
    }
    

    /// <summary>
    /// Example: with TrgDots 7 and 14 dots, indices 0–6 get the filled mesh and 7–13 the empty one.
    /// </summary>
    public void UpdateDots()
    {
		CurrentDots = TrgDots;
		for (int i = 0; i < Dots.Length; i++)
        {
			if (i < CurrentDots)
            {
				Dots[i].mesh = DotM[1];
			}
			else
            {
				Dots[i].mesh = DotM[0];
			}
		}
	}

	
	/// <summary>
	/// Progress maps 0→0, 1→5, 2→7, 3→14 dots; any other value leaves TrgDots as it was. All labels
	/// read LC.PlayerLevel. Example: at level 4, CurLevel shows level 4 and NextLevel shows level
	/// 5.
	/// </summary>
	public void UpdateLevelStatus(int TrgLev, int Prog)
    {
		if(Prog == 0) { TrgDots = 0; }
		if(Prog == 1) { TrgDots = 5; }
		if(Prog == 2) { TrgDots = 7; }
		if(Prog == 3) { TrgDots = 14; }
		
		string lvOut =  Singleton<LocalizationController>.Instance.GetStr("LV_ID") + " ";
		string levelGet =  Singleton<LocalizationController>.Instance.GetStr("LEVEL_ID") + " ";
		string rituals =  " " + Singleton<LocalizationController>.Instance.GetStr("RITUALS_ID") + ":";
		string rewards =  " " + Singleton<LocalizationController>.Instance.GetStr("REWARDS_ID") + ":";
		
		CurLevel[0].text = lvOut + LC.PlayerLevel.ToString();
		CurLevel[1].text = lvOut + LC.PlayerLevel.ToString();
		NextLevel[0].text = lvOut + (LC.PlayerLevel + 1).ToString();
		NextLevel[1].text = lvOut + (LC.PlayerLevel + 1).ToString();
		
		LevelRewardText[0].text = levelGet + LC.PlayerLevel.ToString() + rituals;
		LevelRewardText[1].text = levelGet + LC.PlayerLevel.ToString() + rituals;
		LevelRewardText[2].text = levelGet + (LC.PlayerLevel + 1).ToString() + rewards;
		LevelRewardText[3].text = levelGet + (LC.PlayerLevel + 1).ToString() + rewards;

		MessagePanelManager.instance.SetLevelText(LC.PlayerLevel);



        // Hides the max-level markers on every call.
        LevelRewardText[3].transform.parent.FindChild("Level_Max").renderer.enabled = false;
		LevelRewardText[3].transform.parent.FindChild("Level_MaxShadow").renderer.enabled = false;
		
		// UpdateRewards does all its work before its only yield, so the tiles are rebuilt inside
		// this call.
		StartCoroutine(UpdateRewards());
		UpdatePickUpStatus();
	}

	/// <summary>
	/// Sets the localized name of the active character, then pins the name to the left viewport
	/// edge and the "SounBtns" child to the right edge. Only world x changes; y and z are kept.
	/// Needs MenuCam from CheckInitialize.
	/// </summary>
	public void UpdateName()
	{
		(characterNameInCharacterView.GetComponent(typeof(TextMesh)) as TextMesh).text = " " +  Singleton<LocalizationController>.Instance.GetStr(CR.CharacterData[CR.ActiveChar].Name);


		//Fit out Sound Buttons on screen
		float leftEdgeX = this.MenuCam.ViewportToWorldPoint(new Vector3(0f, 0, 0)).x;
		float rightEdgeX = this.MenuCam.ViewportToWorldPoint(new Vector3(1, 0, 0)).x;
		
		Vector3 namePos = this.characterNameInCharacterView.position;
		namePos.x = leftEdgeX;
		this.characterNameInCharacterView.position = namePos;
		Vector3 soundBtnsPos = this.transform.FindChild("SounBtns").position;
		soundBtnsPos.x = rightEdgeX;
		this.transform.FindChild("SounBtns").position = soundBtnsPos;
	}
    /// <summary>
    /// Fills one display per task of level PlayerLevel+1's challenge, so ObjectiveDisplay must have
    /// at least as many entries as there are tasks.
    /// </summary>
    public void UpdateObjectives()
    {
        for (int i = 0; i < LC.GetLevelData(LC.PlayerLevel + 1).LevelChallange.tasks.Length; i++)
        {
             MainTask mt = LC.GetLevelData(LC.PlayerLevel + 1).LevelChallange.tasks[i];
			ObjectiveDisplay[i].DisplayObjective(mt.GetMessage(), mt.counter, mt.limmit, i);
        }
    }
	/// <summary>
	/// Works on a fixed count of six, so BD.PickUpData and PickUpStatusHolders both need at least
	/// six entries.
	/// </summary>
	public void UpdatePickUpStatus()
    {
		CheckInitialize();
		Texture2D trgTex;
		for (int i = 0; i < 6; i++)
        {
			(PickUpStatusHolders[i].FindChild("ObjectiveText").GetComponent(typeof(TextMesh)) as TextMesh).text = Singleton<LocalizationController>.Instance.GetStr(BD.PickUpData[i].Name);
			(PickUpStatusHolders[i].FindChild("ObjectiveTextShadow").GetComponent(typeof(TextMesh)) as TextMesh).text = Singleton<LocalizationController>.Instance.GetStr(BD.PickUpData[i].Name);

            trgTex = (Texture2D)Resources.Load("Menu/BoostIcons/" + BD.PickUpData[i].GetTexture(), typeof(Texture2D));
			// If the icon is not found, the holder keeps whatever texture it already had.
			if(trgTex != null)
            {
				PickUpStatusHolders[i].renderer.material.SetTexture("_MainTex", trgTex);
			}
			// A nonzero level shows the level badge, gold text and a gray factor of 0.1. Level 0
			// hides the badge and uses gray text with a gray factor of 1.
			if(BD.PickUpData[i].GetLevel(true) != 0)
            {
				PickUpStatusHolders[i].FindChild("LevelPlane").renderer.enabled = true;
				PickUpStatusHolders[i].FindChild("LevelText").renderer.enabled = true;
				(PickUpStatusHolders[i].FindChild("LevelText").GetComponent(typeof(TextMesh)) as TextMesh).text = BD.PickUpData[i].GetLevel(true).ToString();
				(PickUpStatusHolders[i].FindChild("ObjectiveText").GetComponent(typeof(TextMesh)) as TextMesh).color = new Color(254f / 255f, 200f / 255f, 77f / 255f, 1f);
				
				PickUpStatusHolders[i].renderer.material.SetFloat("_GrayFactor", 0.1f);
			}
			else
            {
				PickUpStatusHolders[i].FindChild("LevelPlane").renderer.enabled = false;
				PickUpStatusHolders[i].FindChild("LevelText").renderer.enabled = false;
				(PickUpStatusHolders[i].FindChild("ObjectiveText").GetComponent(typeof(TextMesh)) as TextMesh).color = new Color(0.64f, 0.64f, 0.64f, 0.64f);
				PickUpStatusHolders[i].renderer.material.SetFloat("_GrayFactor", 1f);
			}
		}
	}
	
	/// <summary>
	/// Collects one ticket per reward of level PlayerLevel+1, except that a BoostLevel reward
	/// expands into one ticket per boost returned by GetNextLevelBoost. It then builds a tile for
	/// each ticket and refreshes the objectives.
	/// </summary>
	public IEnumerator UpdateRewards()
    {
		for (int k = 0; k < RewardObjects.Count; k++)
        {
			UnityEngine.Object.Destroy((RewardObjects[k] as Transform).gameObject);
		}
		RewardObjects.Clear();

		System.Collections.Generic.List<RevardTicket> Rewards = new System.Collections.Generic.List<RevardTicket>();
		
		for (int j = 0; j < LC.GetLevelData(LC.PlayerLevel + 1).LevelReward.Length; j++)
        {
			LevelRewardObject iLevelReward = LC.GetLevelData(LC.PlayerLevel + 1).LevelReward[j];
			if (iLevelReward.Type == LevelRewardObject.ObjectType.BoostLevel)
            {
				var NewBoostArr = BD.GetNextLevelBoost(LC.Boostlevel);
                for (int l = 0; l < NewBoostArr.Count; l++)
                {
					RevardTicket NewBoostReward = new RevardTicket();
					NewBoostReward.TextureS = NewBoostArr[l].BoostTexture;
					NewBoostReward.Description = NewBoostArr[l].RewardDiscrition;
					// Level 0 makes the tile hide its level badge below.
					NewBoostReward.Level = 0;
					Rewards.Add(NewBoostReward);
				}
			}
				
			if (iLevelReward.Type == LevelRewardObject.ObjectType.PickUp)
            {
				RevardTicket NewPickUpReward = new RevardTicket();
	            LevelRewardPickUp iPickUpCast = (LevelRewardPickUp)iLevelReward;
				PickUpData TrgPickUp = BD.GetPickUpData(iPickUpCast.PickupType);
				NewPickUpReward.TextureS = TrgPickUp.GetTexture();
				// A pick-up past its last description keeps showing the last one, as the multiplier
				// branch below does.
				NewPickUpReward.Description = TrgPickUp.LevelDiscr[Mathf.Clamp(TrgPickUp.CurrentLevel + 1, 0, TrgPickUp.LevelDiscr.Length - 1)];
                NewPickUpReward.Level = TrgPickUp.GetLevel();
				Rewards.Add(NewPickUpReward);
			}
				
			if (iLevelReward.Type == LevelRewardObject.ObjectType.Multiplier)
            {
				RevardTicket NewMultiplierReward = new RevardTicket();
				PickUpData TrgMultiplierData = BD.GetMultiplierData() as PickUpData;
				NewMultiplierReward.TextureS = TrgMultiplierData.GetTexture();
				// Example: with three descriptions and CurrentLevel 2, index 3 clamps to 2.
				NewMultiplierReward.Description = TrgMultiplierData.LevelDiscr[Mathf.Clamp(TrgMultiplierData.CurrentLevel + 1, 0, TrgMultiplierData.LevelDiscr.Length - 1)];
                NewMultiplierReward.Level = TrgMultiplierData.GetLevel();
				Rewards.Add(NewMultiplierReward);
			}
				
			if (iLevelReward.Type == LevelRewardObject.ObjectType.CollectedSoulValue)
            {
				RevardTicket NewCoinLevelReward = new RevardTicket();
				PickUpData TrgCoinLevelData = BD.GetCoinLevelData() as PickUpData;
				NewCoinLevelReward.TextureS = TrgCoinLevelData.GetTexture();
				NewCoinLevelReward.Description = TrgCoinLevelData.LevelDiscr[Mathf.Clamp(TrgCoinLevelData.CurrentLevel + 1, 0, TrgCoinLevelData.LevelDiscr.Length - 1)] as string;
                NewCoinLevelReward.Level = TrgCoinLevelData.GetLevel();
				Rewards.Add(NewCoinLevelReward);
			}

            if (iLevelReward.Type == LevelRewardObject.ObjectType.Gems)
            {
                LevelRewardGems levelRewardCast = (LevelRewardGems)iLevelReward;
                RevardTicket NewGemsReward = new RevardTicket();
                PickUpData TrgGemRewardData = BD.GetGemRewardData() as PickUpData;
                NewGemsReward.TextureS = TrgGemRewardData.GetTexture();
                // The description carries a rich-text size tag and is passed through GetStr again
                // when the tile is built.
                NewGemsReward.Description = Singleton<LocalizationController>.Instance.GetStr("GEMS_REWARD") + "\n<size=40>x" + levelRewardCast.Value + "</size>";
                NewGemsReward.Level = TrgGemRewardData.GetLevel();
                Rewards.Add(NewGemsReward);
            }
				
		}

        // PosW is the right viewport edge in this transform's local x. Tiles sit between -PosW and
        // PosW at Count+1 equal gaps. Example: PosW 3 with two rewards gives PartW 2 and x values
        // -1 and 1.
        float PosW = this.transform.InverseTransformPoint(this.MenuCam.ViewportToWorldPoint(new Vector3(1, 0, 0))).x;
        float PartW = PosW * 2 / (1 + Rewards.Count);
		for (int n = 0; n < Rewards.Count; n++)
        {
			// The same count is sent once per reward.
			MessagePanelManager.instance.SetNextRewards(Rewards.Count);
			// Panel slots: three rewards use slots 0, 1 and 2; two use 0 and 2; one uses centre
			// slot 1. Larger counts get no panel icon but still get tiles.
			if (Rewards.Count == 3)
            {
				MessagePanelManager.instance.SetNextRewardIcon(n, Rewards[n]);
			}
			else if (Rewards.Count == 2)
            {
				if (n == 1)
                {
					MessagePanelManager.instance.SetNextRewardIcon(2, Rewards[n]);
				}
				else
                {
					MessagePanelManager.instance.SetNextRewardIcon(0, Rewards[n]);
				}
			}
			else if (Rewards.Count == 1)
            {
				MessagePanelManager.instance.SetNextRewardIcon(1, Rewards[n]);
			}
			Transform BoostObj = (UnityEngine.Object.Instantiate(this.RewardObj as UnityEngine.Object) as GameObject).transform;
			this.RewardObjects.Add(BoostObj);
			BoostObj.parent = this.submenus[0].transform;
			BoostObj.localPosition = new Vector3(PartW * (n + 1) - PosW, -0.762f, 0f);
            
            // Tiles beyond ±0.1 are pushed 0.1 further outward (1 becomes 1.1); a tile near the
            // centre stays put.
            if (BoostObj.localPosition.x > 0.1f)
            {
					Vector3 shifted = BoostObj.localPosition;
					shifted.x = BoostObj.localPosition.x + 0.1f;
                    BoostObj.localPosition = shifted;
            }
            else
            {
					if(BoostObj.localPosition.x < -0.1f)
					{
					Vector3 shifted = BoostObj.localPosition;
					shifted.x = BoostObj.localPosition.x - 0.1f;
                    BoostObj.localPosition = shifted;
					}
            }


			Texture2D trgTex = (Texture2D) Resources.Load("Menu/BoostIcons/" + Rewards[n].TextureS, typeof(Texture2D));
			if (trgTex != null)
            {
				BoostObj.renderer.material.SetTexture("_MainTex", trgTex);
			}

                (BoostObj.FindChild("ObjectiveText").GetComponent(typeof(TextMesh)) as TextMesh).text = Singleton<LocalizationController>.Instance.GetStr(Rewards[n].Description);
				(BoostObj.FindChild("ObjectiveTextShadow").GetComponent(typeof(TextMesh)) as TextMesh).text = Singleton<LocalizationController>.Instance.GetStr(Rewards[n].Description);

                // The badge shows Level+1, the level the reward brings.
                if (Rewards[n].Level != 0)
                {
                    (BoostObj.FindChild("LevelText").GetComponent(typeof(TextMesh)) as TextMesh).text = (Rewards[n].Level + 1).ToString();
                }
                else
                {
                    BoostObj.FindChild("LevelPlane").renderer.enabled = false;
                    BoostObj.FindChild("LevelText").renderer.enabled = false;
                }


		}
		UpdateObjectives();
		yield return 1;
		
	}
	
	/// <summary>
	/// Stars light at 5, 7 and 9 dots and go dark below those counts. Progress 2 (7 dots) lights
	/// two stars and progress 3 (14 dots) lights all three.
	/// </summary>
	public void UpdateStars()
    {
		if (CurrentDots >= 5 && !StarStatus[0])
        {
			StarStatus[0] = true;
			Stars[0].mesh = StarsM[1];
		}

		if (CurrentDots < 5 && StarStatus[0])
        {
			StarStatus[0] = false;
			Stars[0].mesh = StarsM[0];
		}

		if (CurrentDots >= 7 && !StarStatus[1])
        {
			StarStatus[1] = true;
			Stars[1].mesh = StarsM[1];
		}

		if (CurrentDots < 7 && StarStatus[1])
        {
			StarStatus[1] = false;
			Stars[1].mesh = StarsM[0];
		}
		
		if (CurrentDots >= 9 && !StarStatus[2])
        {
			StarStatus[2] = true;
			Stars[2].mesh = StarsM[1];
		}

		if (CurrentDots < 9 && StarStatus[2])
        {
			StarStatus[2] = false;
			Stars[2].mesh = StarsM[0];
		}
	}
}
