/*
 * Runs the in-game HUD for a run. ActivateGameGui finds its scene objects by name, pins the GUI
 * parts to points on the GUI camera's viewport, builds the boost icon layout and records which of
 * the three objectives are already complete. Each frame Update mirrors score, souls, the boost
 * meter, the boost glow and the three power-up icons. It writes these both to the scene's TextMesh
 * and renderer objects and to PlayPanelManager. One objective is polled per frame, and each
 * completion is shown through a locked coroutine. DeactivateGameGui clears Active so that this
 * per-frame block stops, and removes the icon layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class Core_GuiControlSc : MonoBehaviour
{
    /// <summary>
    /// Set each frame from CC.Boost: true only once the boost value is above 99.9999, which treats
    /// the float as full.
    /// </summary>
    public bool BoostActive;

    /// <summary>
    /// Blend of the boost-active glow from 0 to 1, eased toward BoostActive in Update and snapped
    /// at the ends.
    /// </summary>
    private float BoostAnim;
    /// <summary>
    /// Last score and souls values written to the texts; both are set to -1 on activation so the
    /// first Update sees a change and writes them.
    /// </summary>
    private int CurrentScoreDisp;
    private int CurrentSoulsDisp;
    private TextMesh ScoreDispMeshDisp;
    private TextMesh SoulsDispMeshDisp;
    /// <summary>
    /// Last CC.Boost value applied to the meter, so its scale and the slider are only rewritten on
    /// change.
    /// </summary>
    private float CurrentBoostMetr;
    private Transform BoostIndiT;
    private Renderer BoostactiveT;
    private Core_CharacterControllerSc CC;
    private Core_SesStatControlSc SC;

    private Core_BoostDataSc BD;
    private Core_ObjectiveTrackerSc OT;

    public Menu_GuiRessurectSc resG;
    public SkipOrHellInCode skipPlane;
    public Core_TutorialControlSc tut;
    private Renderer D_Shield;
    /// <summary>
    /// Blink timer for a power-up icon that is running out: a positive value counts down while the
    /// icon is shown, and a negative value counts up while it is hidden.
    /// </summary>
    private float ShieldSwitch;
    private Renderer D_Run;
    private float RunSwitch;
    private Renderer D_Magnet;
    private float MagnetSwitch;

    public Transform[] BoostIconsFormat;
    public Transform BoostRoot;

    public Transform[] GuiParts;

    public ParticleSystem boostParticle;
    private bool Active;
    /// <summary>
    /// Three flags, one per objective: true when its completion was already shown or was already
    /// complete at activation.
    /// </summary>
    private bool[] CountedObjectives;
    /// <summary>
    /// Index from 0 to 2 of the objective polled this frame.
    /// </summary>
    private int callCicle;

    private Material od_backplateMat;
    private Material od_avatar;
    private TextMesh od_headerText;
    private TextMesh od_dicrText;
    public GameObject od_root;
    /// <summary>
    /// Fade of the objective panel, eased toward od_animActive in UpdateObjectiveTracker.
    /// </summary>
    public float od_blendAnim;
    public bool od_animActive;
    /// <summary>
    /// Held for the whole completion coroutine (about 5 s), so only one objective popup runs at a
    /// time.
    /// </summary>
    private bool od_functionLock;

    /// <summary>
    /// Fade from 0 to 1 of the morph button and its glow.
    /// </summary>
    private float mb_anim;
    private Menu_BtnSc mb_sc;
    private Material mb_mat;
    private Renderer mb_ren;
    private Renderer mg_ren;
    private Material mg_mat;

    private TextMesh DistanceText;
    private TextMesh GemText;
    private Transform GemPlane;
    public bool dm_Active;
    /// <summary>
    /// Slide of the distance meter: 0 is its resting local z, 1 is 0.2 further along z.
    /// </summary>
    private float dm_posA;
    /// <summary>
    /// Resting local z of GuiParts[5], taken after the -0.2 offset made on activation.
    /// </summary>
    private float dm_pos;
    /// <summary>
    /// Distances to flag in order; past the last one, milestones follow at 1000 × (steps past the
    /// end).
    /// </summary>
    public int[] dm_Checkpoints;
    private int db_CurrentCheckpint;
    /// <summary>
    /// True once the pulse for the current milestone has fired, so it fires once per milestone.
    /// </summary>
    private bool db_Accent;
    /// <summary>
    /// Distance shown on the meter; it follows the run but never goes past the current milestone.
    /// </summary>
    private int db_displayValue;
    private float db_AccentValue;
    private Vector3 db_textScale;

    public int testsa;

    /// <summary>
    /// Needs GuiParts to hold at least seven entries (index 6 is the objective display) and the
    /// named scene objects to exist. It must run before Update does any HUD work, since it sets
    /// Active and every cached reference.
    /// </summary>
    public void  ActivateGameGui ()
	{
		BoostactiveT = GameObject.Find ("GuiPart_Boostactive").renderer;
		BoostIndiT = GameObject.Find ("GuiPart_BoostIndicator").transform;

		BD = GameObject.Find ("BoostData").GetComponent (typeof(Core_BoostDataSc)) as Core_BoostDataSc;

		DistanceText = GuiParts [5].FindChild ("DistanceText").GetComponent (typeof(TextMesh)) as TextMesh;
		GemText = GuiParts [5].FindChild ("GemText").GetComponent (typeof(TextMesh)) as TextMesh;
		GemPlane = GuiParts [5].FindChild ("GemPlane");

		resG = transform.FindChild ("Gui_RessurectWindow").GetComponent (typeof(Menu_GuiRessurectSc)) as Menu_GuiRessurectSc;

		Camera cam = GameObject.Find ("GuiCamera").camera;

		db_textScale = DistanceText.transform.localScale;

		cam.enabled = true;
		db_CurrentCheckpint = 0;


		// Viewport coordinates are (x, y, depth). Part 0 goes to the top-left corner at depth 1,
		// nudged 0.001 left.
		GuiParts [0].position = cam.ViewportToWorldPoint (new Vector3 (0, 1, 1f));
		Vector3 topLeft = GuiParts [0].position;
		topLeft.x = topLeft.x - 0.001f;
		GuiParts [0].position = topLeft;

		// Parts 1 and 2 go to the bottom-right and top-right corners, 3 and 4 to the bottom
		// corners at depth 0.5, and 5, the distance meter, to the top centre at depth 0.4.
		GuiParts [1].position = cam.ViewportToWorldPoint (new Vector3 (1, 0, 1f));
		GuiParts [2].position = cam.ViewportToWorldPoint (new Vector3 (1, 1, 1f));
		GuiParts [3].position = cam.ViewportToWorldPoint (new Vector3 (1, 0, 0.5f));
		GuiParts [4].position = cam.ViewportToWorldPoint (new Vector3 (0, 0, 0.5f));
		GuiParts [5].position = cam.ViewportToWorldPoint (new Vector3 (0.5f, 1, 0.4f));
		// Moves the meter 0.2 back in local z. UpdateDistanceMeter adds 0.2 × dm_posA, so a full
		// slide brings it back to the anchored point.
		Vector3 distancePosition = GuiParts [5].localPosition;
		distancePosition.z = distancePosition.z + -0.2f;
		GuiParts [5].localPosition = distancePosition;

		// The skip plane takes the same anchor and offset as the meter.
		skipPlane.transform.position = cam.ViewportToWorldPoint (new Vector3 (0.5f, 1, 0.4f));
		Vector3 skipPosition = skipPlane.transform.localPosition;
		skipPosition.z = skipPosition.z + -0.2f;
		skipPlane.transform.localPosition = skipPosition;

		dm_pos = GuiParts [5].localPosition.z;

		ScoreDispMeshDisp = GameObject.Find ("ScoreText").GetComponent (typeof(TextMesh)) as TextMesh;
		SoulsDispMeshDisp = GameObject.Find ("SoulsText").GetComponent (typeof(TextMesh)) as TextMesh;
		// Stores where coin animations fly to, as a viewport point with depth forced to 1.
		GameInfo.Coin_CoinAnimTrg = cam.WorldToViewportPoint (GameObject.Find ("CoinAnimTrg").transform.position);
		GameInfo.Coin_CoinAnimTrg.z = 1;

		
		CC =  GameInfo.PlayerSc;
		SC = GameObject.Find ("SceneControl").GetComponent(typeof(Core_SesStatControlSc)) as Core_SesStatControlSc;
		OT = GameObject.Find ("ObjectivesTracker").GetComponent (typeof(Core_ObjectiveTrackerSc)) as Core_ObjectiveTrackerSc;

		D_Shield = GameObject.Find ("Gui_ShieldIcon").renderer;
		D_Run = GameObject.Find ("Gui_RunIcon").renderer;
		D_Magnet = GameObject.Find ("Gui_MagnetIcon").renderer;
		CurrentScoreDisp = -1;
		CurrentSoulsDisp = -1;
		
		int i;
		int activeBoostArray = 0;
		
		// Counts the non-zero entries among the first four boost powers. The icon loop below reads
		// indexes 0 to count-1, so non-zero powers are expected at the front; for example {5, 7,
		// 0, 0} gives 2 icons.
		for (i = 0; i < 4; i++) {
			if (CC.ActiveBoostPowers [i] != 0) {
				activeBoostArray++;		
			}
		}
		
		if (activeBoostArray > 0) {
			PlayPanelManager.instance.SetAbilityIcon(activeBoostArray);
			Transform layout;
			// One layout prefab per icon count: 2 powers use BoostIconsFormat[1]. It becomes
			// BoostRoot's first child, which the loop and DeactivateGameGui rely on.
			layout = Instantiate (BoostIconsFormat [activeBoostArray - 1]) as Transform;
			layout.parent = BoostRoot;
			layout.localPosition = Vector3.zero;
			layout.localEulerAngles = new Vector3 (90, 180, 0);
			Transform icon;
			int j;
			string texturePath;
			Texture2D tex;
			
			for (i = 0; i < activeBoostArray; i++) {
				j = i + 1;
				// Icons in the layout are named BoostIcon_1 to BoostIcon_n.
				icon = BoostRoot.GetChild (0).FindChild ("BoostIcon_" + j.ToString ());
				// The texture name comes from the boost data entry found for the power ID, and is
				// loaded from Resources under Menu/BoostIcons/.
				texturePath = BD.BoostData [BD.SearchBoostData (CC.ActiveBoostPowers [i])].BoostTexture;
				
				tex = Resources.Load ("Menu/BoostIcons/" + texturePath) as Texture2D;
				
				icon.renderer.material.SetTexture ("_MainTex", tex);
			}
			
		}
		
		// Allocated once and reused across activations.
		if (CountedObjectives == null) {
			CountedObjectives = new bool[3];
		}
		
		// Objectives already complete when the run starts are marked as counted, so no popup is
		// shown for them.
		if (OT.GetObjectiveStatus (0)) {
			CountedObjectives [0] = true;
		} else {
			CountedObjectives [0] = false;
		}
		if (OT.GetObjectiveStatus (1)) {
			CountedObjectives [1] = true;
		} else {
			CountedObjectives [1] = false;
		}
		if (OT.GetObjectiveStatus (2)) {
			CountedObjectives [2] = true;
		} else {
			CountedObjectives [2] = false;
		}
		
		Active = true;
		
		if (GuiParts [6] != null) {
			od_backplateMat = GuiParts [6].FindChild ("Plane").renderer.material;
			od_avatar = GuiParts [6].FindChild ("AvatarDisplay").renderer.material;
			od_headerText = GuiParts [6].FindChild ("CompletedText").GetComponent (typeof(TextMesh)) as TextMesh;
			od_dicrText = GuiParts [6].FindChild ("Objective Text").GetComponent (typeof(TextMesh)) as TextMesh;
			od_root = GuiParts [6].gameObject;
			
			// Queue 2999 is the last slot before Unity's transparent queue (3000), so the
			// backplate draws after all geometry but before transparent objects.
			od_backplateMat.renderQueue = 2999;
			
			Core_CharacteReaderSc CR = GameObject.Find ("CharacterReader").GetComponent (typeof(Core_CharacteReaderSc)) as Core_CharacteReaderSc;
			// Puts the active character's texture on the avatar through the "_Main" property.
			od_avatar.SetTexture ("_Main", CR.GetCharTexture (CR.ActiveChar));
			
		} else {
			Debug.LogError ("GuiControl has no ObjectiveDisplay refrenced");
		}

		// Pause-button morph and boost glow, faded together by UpdateMorphBtn.
		Transform mb_morphParent = transform.FindChild ("GuiPart_PauseBtn").FindChild ("MorphBtn");
		Transform mg_morphParent = transform.FindChild ("GuiPart_BoostFrontPlate").FindChild ("GameGuiGlow");

		mb_sc = mb_morphParent.GetComponent (typeof(Menu_BtnSc)) as Menu_BtnSc;
		mb_mat = mb_morphParent.renderer.material;
		mb_ren = mb_morphParent.renderer;
		mg_ren = mg_morphParent.renderer;
		mg_mat = mg_morphParent.renderer.material;


		PlayPanelManager.instance.showPlayPanel(true);
    }

    public void  DeactivateGameGui ()
	{
		// Stops the per-frame HUD block in Update. The distance meter keeps updating as long as
		// DistanceText is set.
		Active = false;
		
		GameObject.Find ("GuiCamera").camera.enabled = false;
		
		
		skipPlane.Restart ();
		od_blendAnim = 0;
		(GameObject.Find ("Gui_RessurectWindow").GetComponent (typeof(Menu_GuiRessurectSc)) as Menu_GuiRessurectSc).DeactivateGui ();
		
		// Removes the layout made on activation, so the next activation's GetChild(0) finds the
		// new one.
		if (BoostRoot.GetChildCount () > 0) {
			Destroy (BoostRoot.GetChild (0).gameObject);
		}
		
	}

    public bool DisplayObjectiveComplition (int index)
	{
		// While another objective is on display the call is refused, and the caller tries again later.
		if (od_functionLock) return false;
		// Unity runs the coroutine up to its first yield inside StartCoroutine, so the lock is
		// already set here. The call therefore returns true when the display has started.
		StartCoroutine (DisplayObjectiveComplitionloop (index));
		return od_functionLock;
	}

    /// <summary>
    /// Wraps the objective text to 20 characters and at most 2 lines for both displays. The panel
    /// is shown for 4 s, then the lock is held for a further 1 s while UpdateObjectiveTracker fades
    /// it out.
    /// </summary>
    public IEnumerator DisplayObjectiveComplitionloop (int index)
	{
		// Guards a direct start of the coroutine while another display holds the lock.
		if(!od_functionLock)
		{
		od_functionLock = true;

		MainTask completedObjective = OT.GetCurrentObjective(index);
		od_dicrText.text = ResolveTextSizeWithMax(completedObjective.GetMainMessageOnly() , 20,2);

		PlayPanelManager.instance.ShowbottomMessage(true,ResolveTextSizeWithMax(completedObjective.GetMainMessageOnly() , 20,2));

		od_animActive = true;
		yield return new WaitForSeconds(4f);
		od_animActive = false;
		yield return new WaitForSeconds(1f);
		od_functionLock = false;
		}
		yield return null;
	}

    public void  Main ()
	{
	}
    
	/// <summary>
	/// Greedy word wrap: each word is added to the line with a leading space, and the line is
	/// flushed once it would pass lineLength. For "aa bb cc" with 5: " aa" fits, " aa bb" (6)
	/// flushes " aa\n", "bb cc" (5) fits, which gives " aa\nbb cc".
	/// </summary>
	public string ResolveTextSize (string input,int lineLength)
	{
		// Split string by char " "         
		string[] words = input.Split (" "[0]);
		
		// Prepare result
		string result = ""; 
		string line = "";
		
		foreach(string s in words) {
			// Append current word into line
			string temp = line + " " + s;
			// If line length is bigger than lineLength
			// Then add new line into result 
			
			if (temp.Length > lineLength) {
				result += line + "\n";
				
				line = s;
			} else {
				line = temp;
			}
		}
		
		result += line;
		
		// Drops the first character, which is either the first word's leading space or the empty
		// line's "\n" made when the first word alone is too long; " aa\nbb cc" becomes "aa\nbb
		// cc".
		return result.Substring (1, result.Length - 1);
	}

	/// <summary>
	/// Same wrap, but lineCount counts the flushed lines. Once it reaches maxline before a word,
	/// the open line and all remaining words are dropped. For "one two three four five" with 9 and
	/// 2 the result is "one two\nthree\n"; "four" is discarded.
	/// </summary>
	public string ResolveTextSizeWithMax (string input,int lineLength, int maxline)
	{
		// Split string by char " "         
		string[] words = input.Split (" "[0]);
		
		// Prepare result
		string result = ""; 
		string line = "";
		
		int lineCount = 0;
		
		for (int i = 0; i < words.Length; i++) {
			if(lineCount >= maxline){
				line = string.Empty;
				break;
			}
			string s = words[i];	
			// Append current word into line
			string temp = line + " " + s;
			// If line length is bigger than lineLength
			// Then add new line into result 
			
			if (temp.Length > lineLength) {
				result += line + "\n";
				
				line = s;
				lineCount ++;
			} else {
				line = temp;
			}
		}
		
		result += line;
		
		return result.Substring (1, result.Length - 1);
	}

    public void  Update ()
    {
        // Runs whenever activation has cached DistanceText, independent of Active.
        if (DistanceText != null)
        {
            UpdateDistanceMeter();
        }

        if (Active)
        {
            UpdateObjectiveTracker();
            UpdateMorphBtn();

            // The text is only rebuilt when the score changes. Its character count picks the
            // backing mesh in UpdateScoreDisplay.
            if (CurrentScoreDisp != SC.ScoreSum.GetValue()){
			    CurrentScoreDisp = SC.ScoreSum.GetValue ();

                string newScoreText = SC.ScoreSum.ToString();
					
				ScoreDispMeshDisp.text = newScoreText;
                PlayPanelManager.instance.SetScoreText(newScoreText);
                UpdateScoreDisplay(newScoreText.Length);
		    }
		    if (CurrentSoulsDisp != SC.Souls){
			    CurrentSoulsDisp = SC.Souls.GetValue ();
			    SoulsDispMeshDisp.text = SC.Souls.ToString ();
                PlayPanelManager.instance.SetSoulsText(SC.Souls.ToString()); 
		    }
		
			if (CurrentBoostMetr != CC.Boost)
			{
				CurrentBoostMetr = CC.Boost;	
				Vector3 meterScale =  BoostIndiT.localScale;
                // Boost is on a 0–100 scale; Lerp clamps, so Boost 40 gives a z scale of 0.4 and
                // anything over 100 gives 1.
                meterScale.z = Mathf.Lerp (0f, 1f, CC.Boost * 0.01f);
				BoostIndiT.localScale = meterScale;
                PlayPanelManager.instance.SetSlider(Mathf.Lerp (0f, 1f, CC.Boost * 0.01f));
			}

			
		if (CC.Boost > 99.9999f) {
				BoostActive = true;		
			} else {
				BoostActive = false;		
			}
				
		if (CC.ActiveBoostTime > 0) {
				boostParticle.emissionRate = 10f;
				Vector3 particlePosition = boostParticle.transform.localPosition;
				// The particle slides along z as boost changes; at Boost 50, z = 0.36328 + 0.005 ≈
				// 0.3683.
				particlePosition.z = Mathf.Lerp (0.5609894f, 0.1655731f, CC.Boost * 0.01f) + 0.005f;
				boostParticle.transform.localPosition = particlePosition;
			} else {
				boostParticle.emissionRate = 0f;		
			}
			
			// Each frame eases BoostAnim toward 1 at rate deltaTime × 1.5 and snaps it to 1 above
			// 0.95, so this block then stops running.
			if (BoostAnim != 1f && BoostActive) {
				if(!BoostactiveT.enabled){
					BoostactiveT.enabled = true;
				}
                BoostAnim = Mathf.Lerp (BoostAnim, 1f, Time.deltaTime * 1.5f);		
				if (BoostAnim > 0.95f) {
					BoostAnim = 1;		
				}
				BoostactiveT.material.SetFloat ("_Blend", BoostAnim);
			}

			// Mirror of the fade-in. Below 0.05 the blend snaps to 0 and the glow renderer is
			// switched off.
			if (BoostAnim != 0f && !BoostActive) {
                BoostAnim = Mathf.Lerp (BoostAnim, 0f, Time.deltaTime * 1.5f);
				BoostactiveT.material.SetFloat ("_Blend", BoostAnim);
				if (BoostAnim < 0.05f) {
					BoostAnim = 0f;																
					BoostactiveT.enabled = false;																
				}
			}
			
			
			// BOOST SLICE //
			
			if (D_Shield.renderer.enabled == false && CC.Boost_Shield >= 2) {
				D_Shield.renderer.enabled = (true);
                PlayPanelManager.instance.SetIcons_2_active(true);
			}	
			else if (D_Shield.renderer.enabled == true && CC.Boost_Shield == 0) {
				D_Shield.renderer.enabled = (false);
                PlayPanelManager.instance.SetIcons_2_active(false);
			}
			else if (CC.Boost_Shield > 0 && CC.Boost_Shield < 2) {
				// The shield has three states: a value of 2 or more shows the icon steadily, 0
				// hides it, and anything in between blinks. Crossing zero flips the icon and
				// resets the timer to ±0.1, giving roughly 0.1 s on and 0.1 s off.
				if (ShieldSwitch > 0) {
					ShieldSwitch -= Time.deltaTime;
					if (ShieldSwitch < 0) {
						ShieldSwitch = -0.1f;
						D_Shield.enabled = (false);
                        PlayPanelManager.instance.SetIcons_2_active(false);
					}				
				}
				else {
					ShieldSwitch += Time.deltaTime;
					if (ShieldSwitch > 0) {
						ShieldSwitch = 0.1f;
						D_Shield.enabled = (true);
                        PlayPanelManager.instance.SetIcons_2_active(true);
					}				
				}
			}
			
			// Same three-state logic for the magnet, which drives PlayPanelManager icon slot 1.
			if (D_Magnet.renderer.enabled == false && CC.Boost_Magnet >= 2) {
				D_Magnet.renderer.enabled = (true);
                PlayPanelManager.instance.SetIcons_1_active(true);
			}	
			else if (D_Magnet.renderer.enabled == true && CC.Boost_Magnet == 0) {
				D_Magnet.renderer.enabled = (false);
                PlayPanelManager.instance.SetIcons_1_active(false);
			}
			else if (CC.Boost_Magnet > 0 && CC.Boost_Magnet < 2) {
				if (MagnetSwitch > 0) {
					MagnetSwitch -= Time.deltaTime;
					if (MagnetSwitch < 0) {
						MagnetSwitch = -0.1f;
						D_Magnet.enabled = (false);
						PlayPanelManager.instance.SetIcons_1_active(false);
					}				
				}
				else {
					MagnetSwitch += Time.deltaTime;
					if (MagnetSwitch > 0) {
						MagnetSwitch = 0.1f;
						D_Magnet.enabled = (true);
						PlayPanelManager.instance.SetIcons_1_active(true);
					}				
				}
			}
			
			// Same logic for the run power, which drives icon slot 0; the shield uses slot 2.
			if (D_Run.renderer.enabled == false && CC.Boost_InviRun >= 2) {
				D_Run.renderer.enabled = (true);
                PlayPanelManager.instance.SetIcons_0_active(true);
			}	
			else if (D_Run.renderer.enabled == true && CC.Boost_InviRun == 0) {
				D_Run.renderer.enabled = (false);
                PlayPanelManager.instance.SetIcons_0_active(false);
			}
			else if (CC.Boost_InviRun > 0 && CC.Boost_InviRun < 2) {
				if (RunSwitch > 0) {
					RunSwitch -= Time.deltaTime;
					if (RunSwitch < 0) {
						RunSwitch = -0.1f;
						D_Run.enabled = (false);
						PlayPanelManager.instance.SetIcons_0_active(false);
					}				
				}
				else {
					RunSwitch += Time.deltaTime;
					if (RunSwitch > 0) {
						RunSwitch = 0.1f;
						D_Run.enabled = (true);
						PlayPanelManager.instance.SetIcons_0_active(true);
					}				
				}
			}
			
			
		}
    }

    public void  UpdateDistanceMeter ()
	{
		int pointer = 0;
		int CurrentMilestone = 0;
		
		// The milestone is dm_Checkpoints[index] while the index is in range. Past the end it is
		// 1000 × (index + 1 − length); with 3 checkpoints, index 3 gives 1000 and index 4 gives
		// 2000.
		pointer = (Mathf.FloorToInt (SC.Distance.GetValue ()));
		if (dm_Checkpoints.Length > db_CurrentCheckpint) {
			CurrentMilestone = dm_Checkpoints [db_CurrentCheckpint];		
		} else {
			CurrentMilestone = 1000 * (db_CurrentCheckpint + 1 - (dm_Checkpoints.Length));
		}
		
		// The meter shows from 12 m before a milestone. With milestone 500 it appears at 489,
		// counts up to 500 and holds at 500.
		if ((pointer + 12) > CurrentMilestone) {
			dm_Active = true;
			DistanceText.gameObject.active = true;
			GemText.gameObject.active = false;
			GemPlane.gameObject.active = false;
			// PlayPanelManager is only switched to the meter while the revive panel is hidden.
			if(!RevivePanelManager.instance.revivePanel.activeInHierarchy){
				PlayPanelManager.instance.SetGemsTextActive(false);
				PlayPanelManager.instance.SetMeterTextActive(true);
				PlayPanelManager.instance.HideTopMessage((int)playPanelMessage.Meter);
			}
			if (pointer <= CurrentMilestone) {
				db_displayValue = pointer;	
			}
		} else if (resG.MenuActive) {
			dm_Active = true;
			DistanceText.gameObject.active = false;
			GemText.gameObject.active = true;
			GemPlane.gameObject.active = true;
			GemText.text = SC.Cur_Gems.ToString();
		} else {
			dm_Active = false;		
		}
		
		testsa = CurrentMilestone;
		
		if (db_Accent == false) {
			if (pointer >= CurrentMilestone) {
				db_Accent = true;		
				db_AccentValue = 1f;
			}
		}
		
		// Moves to the next milestone once the run is more than 5 m past this one (506 for 500),
		// and re-arms the pulse.
		if ((pointer - 5) > CurrentMilestone) {
			db_CurrentCheckpint++;		
			db_Accent = false;		
		}		
		
		// The pulse enlarges the text by up to 0.02 per axis and decays at rate deltaTime × 2.
		if (db_AccentValue > 0.01f) {
            db_AccentValue = Mathf.Lerp (db_AccentValue, 0f, Time.deltaTime * 2f);
			DistanceText.transform.localScale = db_textScale + (0.02f * new Vector3(db_AccentValue,db_AccentValue,db_AccentValue));
		}
		
		if (dm_Active) {	
            dm_posA = Mathf.Lerp (dm_posA, 1f, Time.deltaTime * 2f);
		} else {
            dm_posA = Mathf.Lerp (dm_posA, 0f, Time.deltaTime * 2f);		
		}		

		// The position is only written while sliding, so a meter at rest is left alone.
		if (dm_posA > 0.0001f && dm_posA < 0.9999f) {
			Vector3 meterPosition = GuiParts [5].localPosition;
            meterPosition.z = dm_pos + (0.2f * dm_posA);
			GuiParts [5].localPosition = meterPosition;
		}

		// The text is refreshed while the meter is at all visible, including while it slides away.
		if (dm_posA > 0.0001f) {
			DistanceText.text = (db_displayValue).ToString () + "m";
            PlayPanelManager.instance.SetMeterText((db_displayValue).ToString());
		}
		
	}
	
    public void  UpdateMorphBtn ()
	{
		// The button fades in only while boost is exactly 100, no boost is running and the player
		// is alive. It fades out twice as fast.
		if (CC.Boost == 100f && CC.ActiveBoostTime < 0.0001f && !CC.Dead) {
       		mb_anim = Mathf.Lerp (mb_anim, 1f,Time.deltaTime * 3f);
		}
		else {
			mb_anim = Mathf.Lerp (mb_anim, 0f,Time.deltaTime * 6f);		
		}
		
		// The button script is enabled only above 0.3, so it can only be used once the button is
		// mostly visible.
		if (mb_anim > 0.3f && !mb_sc.enabled) {
			mb_sc.enabled = true;		
		} else if (mb_anim < 0.3f && mb_sc.enabled) {
			mb_sc.enabled = false;
		}

		if (mb_anim > 0.01f && !mb_ren.enabled) {
			mb_ren.enabled = true;
			mg_ren.enabled = true;
			// The PlayPanelManager morph control is not shown while its TurPanel is active.
			if(!PlayPanelManager.instance.TurPanel.activeInHierarchy){
				PlayPanelManager.instance.SetChangemodelActive(true);
			}
		} else if(mb_anim < 0.01f && mb_ren.enabled){
			mb_ren.enabled = false;
			mg_ren.enabled = false;
			PlayPanelManager.instance.SetChangemodelActive(false);
		}
		
		// A set mb_sc.Active flag is consumed once here and starts the boost.
		if (mb_anim > 0.2f && mb_sc.Active) {
			mb_sc.Active = false;
			CC.ActivateBoost();
		}
		
		if (mb_anim > 0.01f && mb_anim < 1f) {
			mb_mat.SetFloat("_Blend",mb_anim);
			mg_mat.SetFloat("_Blend",mb_anim);
		}
	}

    public void  UpdateObjectiveTracker ()
	{
		// One objective is polled per call, so each is checked every third frame. If the display
		// is refused because it is locked, the flag stays false and the objective is retried on
		// its next turn.
		if (CountedObjectives [callCicle] == false && OT.GetObjectiveStatus (callCicle)) {
			if (DisplayObjectiveComplition (callCicle)) {
				CountedObjectives [callCicle] = true;				
			}
		}
		
		callCicle++;
		if (callCicle == 3) {
			callCicle = 0;
		}
		
		
		if (od_animActive) {
            // Fades in at rate 2 and out at rate 3.
            od_blendAnim = Mathf.Lerp (od_blendAnim, 1f, Time.deltaTime * 2f);					
		} else {
            od_blendAnim = Mathf.Lerp (od_blendAnim, 0f, Time.deltaTime * 3f);			
		}
		
		if (od_blendAnim > 0.0001f && od_blendAnim < 0.9999f) {
			
			od_backplateMat.SetFloat ("_Blend", od_blendAnim);
			od_avatar.SetFloat ("_Blend", od_blendAnim);

			Color headerColor = od_headerText.color;
            headerColor.a = od_blendAnim;
			od_headerText.color = headerColor;
			Color descrColor = od_dicrText.color;
            descrColor.a = od_blendAnim;
			od_dicrText.color = descrColor;

		}

		// The panel object is switched off once the fade drops below 0.005 and back on when it
		// rises above it.
		if (od_root.active && od_blendAnim < 0.005f) {
			od_root.SetActive(false);
		}		
		if(!od_root.active && od_blendAnim > 0.005f){
			od_root.SetActive(true);
		}
	}
	
	/// <summary>
	/// Score backplate meshes by digit count; at least four are needed.
	/// </summary>
	public Mesh[] ScoreDisplayEl;
	public MeshFilter ScoreDisplayMF;
	private int ScoreDisplayCurrent;

    /// <summary>
    /// Lengths up to 6 use mesh 0, and 7, 8 and 9 use meshes 1 to 3. Any other length leaves
    /// nextElement at 0. The mesh is only swapped when the choice changes.
    /// </summary>
    public void UpdateScoreDisplay(int length)
    {
        int nextElement = 0;

        if (length <= 6)
        {
            nextElement = 0;
        }		
        if (length == 7)
        {
            nextElement = 1;
        }
        if (length == 8)
        {
            nextElement = 2;
        }
        if (length == 9)
        {
            nextElement = 3;
        }

        if (ScoreDisplayCurrent != nextElement)
        {
            ScoreDisplayCurrent = nextElement;
            ScoreDisplayMF.mesh = ScoreDisplayEl[nextElement];
        }
    }
}
