/*
 * Runs a scripted tutorial and holds the session's distance counter at zero while it is active.
 * Each scenario in Tutorial pushes its tiles into a queue, and GetTile hands them to the level
 * generator one per call, recording where the start tile and the final tile were placed. Each
 * LateUpdate, TutLogic watches the player's distance to those two points. Once the distance to the
 * start stops shrinking, the scenario clock runs and timed messages fire. Once the distance to the
 * end stops shrinking, the scenario succeeds and the next one loads. UpdateMsg then animates the
 * text, arrow, finger and tilt visuals from the message last passed to PlayTextMsd.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class Core_TutorialControlSc : MonoBehaviour
{
	/// <summary>
	/// Gates all per-frame work in LateUpdate; set by IniTutorial and cleared by DeactivateTutorial
	/// and by the EndTutorial branch of ScenarioSuccess.
	/// </summary>
	public bool TutorialActive;
	/// <summary>
	/// Index into Tutorial of the running scenario; NextScenario wraps it back to 0 after the last
	/// one.
	/// </summary>
	public int ActieScenario = 0;
	Core_CoinControlSc CC;
	Core_SesStatControlSc SSC;
	/// <summary>
	/// Pool GetApprovedEmptyTile draws from once the scenario's tile queue has run out.
	/// </summary>
	public int[] ApprovedEmptyTiles;
	public Transform TutAnimP;
	/// <summary>
	/// UpdateMsg expects element 0 to carry a TextMesh and elements 1 to 3 to carry Renderers: 1
	/// shows for the four arrow animations, 2 for FingerTap and 3 for DeviceTilt.
	/// </summary>
	public Transform[] TutAnimStuff;
	/// <summary>
	/// Sampled at the message's elapsed fraction for text alpha and for the "_Blend" value of every
	/// visual.
	/// </summary>
	public AnimationCurve TextAanim;
	/// <summary>
	/// Drives y offsets for text types 1 and 4 and x offsets for the left/right arrows;
	/// TextPosAnim_2 swaps those axes for text types 2 and 3 and the up/down arrows.
	/// </summary>
	public AnimationCurve TextPosAnim_1;
	public AnimationCurve TextPosAnim_2;
	/// <summary>
	/// FIFO queue of tiles; GetTile always consumes element 0.
	/// </summary>
	List<TutTile> TutGenArr = new List<TutTile>();
	bool StartSpwned;
	Vector3 StartPos;
	bool EndSpwned;
	Vector3 EndPos;
	/// <summary>
	/// Seconds counted only on frames where the player is no nearer the start point than before;
	/// compared against each message's StartTime.
	/// </summary>
	float ScenarioTime;
	public TutScenario[] Tutorial;
	/// <summary>
	/// Smallest distance to the end point seen so far; resets to 10000, and the start counterpart
	/// to 1000, so the first measured distance becomes the new minimum.
	/// </summary>
	float _lastEndDistance;
	float _lastStartDistance;
	public Core_PickUpMasterSc PickUpRef;
	
	/// <summary>
	/// One-shot flags so each guide step is announced only once; _up_2 is raised by DeviceTilt and
	/// consumed by the next ArrowBtoU.
	/// </summary>
	public bool _up	;
	public bool _up_2	;
	public bool	_down	;
	public bool	_right	;
	public bool	_left;
	public bool	_start;


	bool tiltShown = false;
	
	/// <summary>
	/// Delays before the matching Hidel coroutine passes -1 to ShowGuideProcess.
	/// </summary>
	public float _up_time	;
	public float _up_2_time	;
	public float _down_time	;
	public float _right_time	;
	public float _left_time;
	public float _start_time	;


	/// <summary>
	/// Both lookups are by scene object name, so those objects must exist before anything else here
	/// runs.
	/// </summary>
	public void  Start (){
		SSC = (Core_SesStatControlSc)GameObject.Find ("SceneControl").GetComponent (typeof(Core_SesStatControlSc));
		CC = (Core_CoinControlSc)GameObject.Find ("CoinControl").GetComponent (typeof(Core_CoinControlSc));
	}
	
	public void  IniTutorial (){
		PlayPanelManager.instance.ShowGuidePanel(true);
		PlayPanelManager.instance.ShowGuideProcess(-1);
		
		TutAnimP.gameObject.SetActive (true);
		TutorialActive = true;
		// LoadScenario's script checks read ActieScenario, not this argument, so they apply to
		// whatever index ActieScenario holds here.
		LoadScenario (0);
	}

	public void  DeactivateTutorial (){
		PlayPanelManager.instance.ShowGuidePanel(false);
		TutAnimP.gameObject.SetActive (false);
		TutorialActive = false;
	}
	
	public void  LateUpdate (){
		if (TutorialActive) {
			// Zeroed before the tutorial logic runs so nothing later in the frame sees a nonzero
			// distance.
			SSC.Distance=0;
			TutorialOverride ();
			TutLogic ();
			UpdateMsg ();
		}
	}
	
	public void  TutLogic (){
		if (StartSpwned && !GameInfo.PlayerSc.Dead) {
			// While the player keeps closing in, only the minimum is updated. Once a frame's
			// distance is no smaller, for example 5, 3, 1 then 1.2, time accrues from that frame
			// on and due messages are spawned.
			if ((GameInfo.PlayerT.position - StartPos).magnitude >= _lastStartDistance) {
				ScenarioTime += Time.deltaTime;
				UpdateMsgStart ();
			}else{
				_lastStartDistance = (GameInfo.PlayerT.position - StartPos).magnitude;
			}
		}

		// The timeScale check keeps a paused game from counting as passing the end point.
		if (EndSpwned && !GameInfo.PlayerSc.Dead && Time.timeScale>0.05f) {	
			if ((GameInfo.PlayerT.position - EndPos).magnitude >= _lastEndDistance) {
				// ScenarioSuccess clears EndSpwned before its first yield, so this starts only one
				// coroutine per scenario.
				StartCoroutine (ScenarioSuccess ());
			}else{
				_lastEndDistance = (GameInfo.PlayerT.position - EndPos).magnitude;
			}
		}
	}
	
	/// <summary>
	/// Past the last scenario the tutorial is switched off and the index reset, so a later
	/// IniTutorial starts over.
	/// </summary>
	public void  NextScenario (){
		ActieScenario++;
		if (ActieScenario < Tutorial.Length) {
			LoadScenario (ActieScenario);
		} else {
			DeactivateTutorial ();
			ActieScenario = 0;
			Debug.Log ("Tutorial Ended.");
		}
	}
	
	/// <summary>
	/// Persists completion flags for the marked scenarios. For EndTutorial it waits for the
	/// resurrection animation to finish, then ends the session before advancing.
	/// </summary>
	public IEnumerator  ScenarioSuccess (){
		EndSpwned = false;
		Debug.Log ("ScenarioSuccess");
		if (Tutorial [ActieScenario].TutScript == TutScript.CompleteTut1) {
			PlayerPrefs.SetInt ("Tut_1", 1);
		}
		if (Tutorial [ActieScenario].TutScript == TutScript.CompleteTut2) {
			PlayerPrefs.SetInt ("Tut_2", 1);
		}
		if (Tutorial [ActieScenario].TutScript == TutScript.CompleteTut3) {
			PlayerPrefs.SetInt ("Tut_3", 1);
		}
		if (Tutorial [ActieScenario].TutScript == TutScript.EndTutorial) {
			Core_CharacterSubSc CS = (Core_CharacterSubSc)GameObject.Find ("CharacterSubController").GetComponent (typeof(Core_CharacterSubSc));
			StartCoroutine (CS.Anim_RessurectionIn ());
			// Polled once per frame until the character controller clears its lock.
			while (CS.anim_ressLock) {
				yield return 0;
			}
			// Cleared first so LateUpdate stops driving the tutorial while the session is torn
			// down.
			TutorialActive = false;
			if (GameInfo.SessionInProgress) {
				GameInfo.MainMenu.CleanMenu ();
			}
			((Core_SceneControlSc)GameObject.Find ("SceneControl").GetComponent (typeof(Core_SceneControlSc))).DeactivateSession ();
		}

		NextScenario ();
	}
	
	/// <summary>
	/// Resets tracking and rebuilds the queue with one fixed lead tile ahead of the scenario's own
	/// tiles. The messages are then re-armed so they play again.
	/// </summary>
	public void  ScenarioFail (){
		StartSpwned = false;
		EndSpwned = false;
		_lastEndDistance = 10000;
		_lastStartDistance = 1000;
		Debug.Log ("ScenarioFail");
		
		TutGenArr.Clear();
        TutTile firstTile = new TutTile ();
        firstTile.TileIndex = new Vector3 (1, 1, 2);
        TutGenArr.Add (firstTile);
        
		// LoadScenario appends rather than clears, so the lead tile added above stays at the
		// front.
		LoadScenario (ActieScenario);
		
		ResetMsg ();
	}
	
	/// <summary>
	/// Resets start/end tracking and the scenario clock, then appends the scenario's tiles to the
	/// queue without clearing entries already there.
	/// </summary>
	public void  LoadScenario ( int ScenarioNo  ){
		StartSpwned = false;
		EndSpwned = false;
		_lastEndDistance = 10000;
		_lastStartDistance = 1000;
		ScenarioTime = 0;
		for(int i = 0; i < (Tutorial[ScenarioNo].TilesArr).Length; i++) {
        	TutGenArr.Add (Tutorial[ScenarioNo].TilesArr[i]);
        }
        
		// Both script checks use ActieScenario rather than ScenarioNo.
		if (Tutorial [ActieScenario].TutScript == TutScript.Morph) {//2 tut - morph guide - script
			((Core_CharacterControllerSc)GameObject.Find ("CharacterController").GetComponent (typeof(Core_CharacterControllerSc))).Boost = 100;
			((TempPauseBtn)GameObject.Find ("GameGui").GetComponent (typeof(TempPauseBtn))).IniTutMorphSplash ();
			PlayerPrefs.SetInt("Tut_3", 1);
		}
		if (Tutorial [ActieScenario].TutScript == TutScript.Pickup) {//2 tut 1 - gems puck up! - script
			PickUpRef.PrepereSpawn (4);
			((Core_CoinControlSc)GameObject.Find ("CoinControl").GetComponent (typeof(Core_CoinControlSc))).PickUpPending = true;
		}
	}
	
	/// <summary>
	/// Returns the next queued tile as (TileIndex.x, y, z, TileSoulsLine). When the queue is empty
	/// it returns a filler of (1, 1, approved tile, 4) and touches no state.
	/// </summary>
	public Vector4 GetTile ( Transform GenT  ){
		
		Vector4 TrgTil = new  Vector4 ();
		if (TutGenArr.Count > 0) {
			// A flagged tile records its placement as the start point, which arms the start check
			// in TutLogic.
			if (TutGenArr [0].TileStartFlag) {
				Debug.DrawLine (GenT.position, GenT.position + new Vector3 (0, 0.5f, 0), Color.green, 10);
				StartSpwned = true;
				StartPos = GenT.position;
			}
			TrgTil = new Vector4 ( TutGenArr [0].TileIndex.x,  TutGenArr [0].TileIndex.y,  TutGenArr [0].TileIndex.z,  TutGenArr [0].TileSoulsLine);
			// Only a positive souls count overrides the coin placement value; zero leaves the
			// previous value in place.
			if (TutGenArr [0].TileSouls  > 0) {
				CC.CoinsForPlasement = TutGenArr [0].TileSouls;
			}
			TutGenArr.RemoveAt (0);
			// The tile that empties the queue marks the end point, so in a one-tile scenario the
			// same tile can be both start and end.
			if (TutGenArr.Count == 0) {
				EndSpwned = true;
				EndPos = GenT.position;
				Debug.DrawLine (GenT.position, GenT.position + new Vector3 (0, 3.5f, 0), Color.red, 10);
			}
		} else {
			TrgTil = new Vector4 ( 1,  1,  GetApprovedEmptyTile (),  4);
		}		
		return TrgTil;
	}
	
	public void  TutorialOverride (){
		SSC.Distance = 0;
	}
	
	/// <summary>
	/// Last value returned, used to avoid handing out the same approved tile twice in a row.
	/// </summary>
	int lastreturn = 0;
	
	public int  GetApprovedEmptyTile (){
	
		// Random.Range over ints excludes the maximum, so this yields 0 to 9 and the branch is
		// taken for 5 to 9, half the time; otherwise 4 is returned.
		if (UnityEngine.Random.Range(0,10) > 4) {
			if (ApprovedEmptyTiles.Length > 0) {
				var returner =  ApprovedEmptyTiles[UnityEngine.Random.Range(0,ApprovedEmptyTiles.Length)];
				// Redraws until the value differs from the last one. For example, with a pool of
				// {2, 7} and a last value of 7, it draws until it gets 2. A one-entry pool skips
				// the loop.
				while (returner == lastreturn && ApprovedEmptyTiles.Length > 1) {
					returner =  ApprovedEmptyTiles[UnityEngine.Random.Range(0,ApprovedEmptyTiles.Length)];
				}
				lastreturn = returner;
				return returner;
			} else {
				return 4;
			}
		} else {
			return 4;
		}
	}
	
	/// <summary>
	/// Each unplayed message whose StartTime has passed is marked played and shown. If several come
	/// due on the same frame, the last call to PlayTextMsd decides what UpdateMsg displays.
	/// </summary>
	public void  UpdateMsgStart (){
		if (ScenarioTime > 0) {
			for(int i = 0; i < Tutorial[ActieScenario].MsgArr.Length; i++) {
        		if (!Tutorial[ActieScenario].MsgArr [i].Played) {
					if (Tutorial[ActieScenario].MsgArr [i].StartTime < ScenarioTime) {
						// The Played flag lives on the scenario data itself, so it persists until
						// ResetMsg clears it.
						Tutorial [ActieScenario].MsgArr[i].Played = true;

						TutMsg TempM = Tutorial[ActieScenario].MsgArr[i];
						
						// Text holds a localization key; the localized string is what PlayTextMsd
						// receives.
						string ExtStr = Singleton<LocalizationController>.Instance.GetStr(TempM.Text);
						PlayTextMsd (ExtStr, TempM.Length,  TempM.TextAnimation,  TempM.ShowAnimation);
						Debug.Log ("Massage " + i + " Spwned");
					}
				}
			}
		}
	}
			
	/// <summary>
	/// Only the current scenario's messages are re-armed.
	/// </summary>
	public void  ResetMsg (){
		for(int i = 0; i < Tutorial[ActieScenario].MsgArr.Length; i++) {
        	Tutorial [ActieScenario].MsgArr [i].Played = false;
        }
	}
	
	float TextAlpha = 0;
	/// <summary>
	/// Time.time when the current message began. Every curve is sampled at (Time.time - this) /
	/// TextAnimLength; for example, a length of 4 with 2 s elapsed samples at 0.5.
	/// </summary>
	float TextTrgAlphaAnimT = 0;
	Vector2 TextTrgPosition;
	float TextAnimLength;
	/// <summary>
	/// Cast from TutMsgAnim: 0 leaves the text still, 1 and 4 move it along y with TextPosAnim_1 (4
	/// negated), 2 and 3 along x with TextPosAnim_2 (3 negated).
	/// </summary>
	int TextAnimType = 0;
	TutAnim IAnim;


	public void  UpdateMsg (){
		float angle;

		//=============TEXT======================================
		float TextAlpha = TextAanim.Evaluate ((Time.time - TextTrgAlphaAnimT) / TextAnimLength);
		Color TextColor = TutAnimStuff [0].GetComponent<TextMesh>().color;
		TextColor.a = TextAlpha;
		TutAnimStuff [0].GetComponent<TextMesh>().color = TextColor;
		// Reset each frame so the curve offsets below are absolute positions, not accumulated
		// deltas.
		TutAnimStuff [0].localPosition = Vector3.zero;
		if(TextAnimType == 0){
			
		}else if(TextAnimType == 1){
			float TextPos = TextPosAnim_1.Evaluate ((Time.time - TextTrgAlphaAnimT) / TextAnimLength);
			Vector3 textPosition = TutAnimStuff [0].localPosition;
			textPosition.y = TextPos;
			TutAnimStuff [0].localPosition = textPosition;
		}else if(TextAnimType == 2){
			float TextPos = TextPosAnim_2.Evaluate ((Time.time - TextTrgAlphaAnimT) / TextAnimLength);
			Vector3 textPosition = TutAnimStuff [0].localPosition;
			textPosition.x = TextPos;
			TutAnimStuff [0].localPosition = textPosition;
		}else if(TextAnimType == 3){
			float TextPos = -TextPosAnim_2.Evaluate ((Time.time - TextTrgAlphaAnimT) / TextAnimLength);
			Vector3 textPosition = TutAnimStuff [0].localPosition;
			textPosition.x = TextPos;
			TutAnimStuff [0].localPosition = textPosition;
		}else if(TextAnimType == 4){
			float TextPos = -TextPosAnim_1.Evaluate ((Time.time - TextTrgAlphaAnimT) / TextAnimLength);
			Vector3 textPosition = TutAnimStuff [0].localPosition;
			textPosition.y = TextPos;
			TutAnimStuff [0].localPosition = textPosition;
		}
		
		//=============Enable=====================================
		if (IAnim == TutAnim.ArrowLtoR || IAnim == TutAnim.ArrowRtoL || IAnim == TutAnim.ArrowBtoU || IAnim == TutAnim.ArrowUtoB) {
			if(!TutAnimStuff[1].GetComponent<Renderer>().enabled){
			TutAnimStuff[1].GetComponent<Renderer>().enabled = true;
			}
		}else{
			if(TutAnimStuff[1].GetComponent<Renderer>().enabled){
			TutAnimStuff[1].GetComponent<Renderer>().enabled = false;
			}
		}
		
		if (IAnim == TutAnim.DeviceTilt ) {
			if(!TutAnimStuff[3].GetComponent<Renderer>().enabled){
			TutAnimStuff[3].GetComponent<Renderer>().enabled = true;
			}
		}else{
			if(TutAnimStuff[3].GetComponent<Renderer>().enabled){
			TutAnimStuff[3].GetComponent<Renderer>().enabled = false;
			}
		}
		
		if (IAnim == TutAnim.FingerTap) {
			if(!TutAnimStuff[2].GetComponent<Renderer>().enabled){
			TutAnimStuff[2].GetComponent<Renderer>().enabled = true;
			// Applied on every switch from hidden to shown and never undone, so the finger moves
			// by (+3, -11) each time FingerTap begins.
			TutAnimStuff[2].localPosition = new Vector3(TutAnimStuff[2].localPosition.x + 3, TutAnimStuff[2].localPosition.y, TutAnimStuff[2].localPosition.z);
			TutAnimStuff[2].localPosition = new Vector3(TutAnimStuff[2].localPosition.x, TutAnimStuff[2].localPosition.y - 11, TutAnimStuff[2].localPosition.z);
			}
		}else{
			if(TutAnimStuff[2].GetComponent<Renderer>().enabled){
			TutAnimStuff[2].GetComponent<Renderer>().enabled = false;
			}
		}

		//=============Enable=====================================
		TutAnimStuff[1].localPosition = Vector3.zero;
		
		if (IAnim == TutAnim.ArrowLtoR) {
			// The first frame of each arrow step shows its guide index and schedules a hide after
			// the configured delay.
			if (!_right) {
			PlayPanelManager.instance.ShowGuideProcess(2);
			_right = true;
			StartCoroutine(Hidel_1(_right_time));
			}
			
			//abv. data
			float TextPos = TextPosAnim_1.Evaluate ((Time.time - TextTrgAlphaAnimT) / TextAnimLength);
			Vector3 arrowPosition = TutAnimStuff [1].localPosition;
			arrowPosition.x = TextPos;
			TutAnimStuff [1].localPosition = arrowPosition;
			//bel. data
			TutAnimStuff [1].GetComponent<Renderer>().material.SetFloat ("_Blend", TextAanim.Evaluate ((Time.time - TextTrgAlphaAnimT) / TextAnimLength));
            TutAnimStuff [1].localEulerAngles = new Vector3 (0, 90 , 90);
        }else if (IAnim == TutAnim.ArrowRtoL) {			
            
            if (!_left) {
			PlayPanelManager.instance.ShowGuideProcess(3);
			_left = true;
			StartCoroutine(Hidel_2(_left_time));
			}
            
            
			//abv. data
			float TextPos2 = -TextPosAnim_1.Evaluate ((Time.time - TextTrgAlphaAnimT) / TextAnimLength);
			Vector3 arrowPosition = TutAnimStuff [1].localPosition;
			arrowPosition.x = TextPos2;
			TutAnimStuff [1].localPosition = arrowPosition;
			//bel. data
			TutAnimStuff [1].GetComponent<Renderer>().material.SetFloat ("_Blend", TextAanim.Evaluate ((Time.time - TextTrgAlphaAnimT) / TextAnimLength));
            TutAnimStuff [1].localEulerAngles = new Vector3 (0, 270, 270);
						
           
        }else if (IAnim == TutAnim.ArrowBtoU) {
        	
        	// Set by DeviceTilt, so the first up arrow after a tilt starts an extra hide timed
        	// with _up_time.
        	if (_up_2) {
        	_up_2 = false;
			StartCoroutine(Hidel_5(_up_time));
			}
        	if (!_up) {
			PlayPanelManager.instance.ShowGuideProcess(0);
			_up = true;
			StartCoroutine(Hidel_0(_up_time));
			}
        	
        	
			//abv. data
			float TextPos3 = TextPosAnim_2.Evaluate ((Time.time - TextTrgAlphaAnimT) / TextAnimLength);
			Vector3 arrowPosition = TutAnimStuff [1].localPosition;
			arrowPosition.y = TextPos3;
			TutAnimStuff [1].localPosition = arrowPosition;
			//bel. data
			TutAnimStuff [1].GetComponent<Renderer>().material.SetFloat ("_Blend", TextAanim.Evaluate ((Time.time - TextTrgAlphaAnimT) / TextAnimLength));
			TutAnimStuff [1].localEulerAngles = new Vector3 (270, 180, 0);


        }else if (IAnim == TutAnim.ArrowUtoB) {
        	
        	if (!_down) {
			PlayPanelManager.instance.ShowGuideProcess(1);
			_down = true;
			StartCoroutine(Hidel_3(_down_time));
			}
        	
			//abv. data
			float TextPos4 = -TextPosAnim_2.Evaluate ((Time.time - TextTrgAlphaAnimT) / TextAnimLength);
			Vector3 arrowPosition = TutAnimStuff [1].localPosition;
			arrowPosition.y = TextPos4;
			TutAnimStuff [1].localPosition = arrowPosition;
			//bel. data
			TutAnimStuff [1].GetComponent<Renderer>().material.SetFloat ("_Blend", TextAanim.Evaluate ((Time.time - TextTrgAlphaAnimT) / TextAnimLength));
			TutAnimStuff [1].localEulerAngles = new Vector3 (90, 0, 0);

        }else if (IAnim == TutAnim.DeviceTilt) {
        	if (!tiltShown) {
        	tiltShown = true;
			PlayPanelManager.instance.ShowGuideProcess(4);
			
			_up_2 = true;
			}
			
			//bel. data
			TutAnimStuff [3].GetComponent<Renderer>().material.SetFloat ("_Blend", TextAanim.Evaluate ((Time.time - TextTrgAlphaAnimT) / TextAnimLength));

			// PingPong(t*70, 50) - 25 sweeps between -25 and 25 degrees. LerpAngle moves the
			// current z a deltaTime*3 fraction toward that value each frame.
			angle = Mathf.LerpAngle (TutAnimStuff [3].localEulerAngles.z, Mathf.PingPong (Time.time * 70, 50) - 25, Time.deltaTime * 3);
			Vector3 tiltAngles = TutAnimStuff [3].localEulerAngles;
            tiltAngles.z = angle;

            TutAnimStuff [3].localEulerAngles = tiltAngles;

        }else if (IAnim == TutAnim.FingerTap) {
			// Pulses between 0.4 and 1.0 and is scaled by the fade curve.
			TutAnimStuff [2].GetComponent<Renderer>().material.SetFloat ("_Blend", (Mathf.PingPong (Time.time * 2, 0.6f) + 0.4f) * TextAanim.Evaluate ((Time.time - TextTrgAlphaAnimT) / TextAnimLength));
        }
	}

      /// <summary>
      /// Each Hidel coroutine waits the given seconds and then passes -1 to ShowGuideProcess, the
      /// same value IniTutorial sets.
      /// </summary>
      IEnumerator Hidel_1(float time)
    {
        yield return new WaitForSeconds(time);
         PlayPanelManager.instance.ShowGuideProcess(-1);
       
    }
    
    IEnumerator Hidel_0(float time)
    {
        yield return new WaitForSeconds(time);
         PlayPanelManager.instance.ShowGuideProcess(-1);
       
    }
    
     IEnumerator Hidel_5(float time)
    {
        yield return new WaitForSeconds(time);
         PlayPanelManager.instance.ShowGuideProcess(-1);
       
    }
    
     IEnumerator Hidel_2(float time)
    {
        yield return new WaitForSeconds(time);
         PlayPanelManager.instance.ShowGuideProcess(-1);
       
    }
    
     IEnumerator Hidel_3(float time)
    {
        yield return new WaitForSeconds(time);
         PlayPanelManager.instance.ShowGuideProcess(-1);
       
    }
    
     /// <summary>
     /// Started once by PlayTextMsd when the start message first appears.
     /// </summary>
     IEnumerator Hidel_4(float time)
    {
        yield return new WaitForSeconds(time);
         PlayPanelManager.instance.ShowGuideProcess(-1);
       
    }
	
	/// <summary>
	/// Restarts the animation clock and installs the new text, motion type and visual, all of which
	/// UpdateMsg reads every frame.
	/// </summary>
	public void  PlayTextMsd ( string Text  ,   float Length  ,  TutMsgAnim MsgAnim  , TutAnim ImageAnim ){
		// Compared against the already localized string, so it matches only when the lookup
		// returns exactly this text.
		if (Text == "Get started!") {
			// Runs every time the text matches; only the hide coroutine is limited to once.
			PlayPanelManager.instance.ShowGuideProcess(5);
			if (!_start) {
			_start = true;
			StartCoroutine(Hidel_4(_start_time));
			}
			}
		TextTrgAlphaAnimT = Time.time;
		TutAnimStuff [0].GetComponent<TextMesh>().text = Text;
		TextAnimLength = Length;
		TextAnimType = (int)MsgAnim;
		IAnim = ImageAnim;

	}
}
