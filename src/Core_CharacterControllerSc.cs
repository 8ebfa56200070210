/*
 * Drives the runner character along generated rail splines each frame and turns input, pickups and
 * hazards into movement, boosts and death. Update calls RailStep to advance along RefRails, then
 * updates speed, lateral offset, boost timers and the shadow. Jump, turn, slide, slip and fall
 * handling run only while acceptInput is set. Rails come from the front entry of
 * GameInfo.RunPath_Main, and ResetTile drops or switches them when a tile ends or a corner branch
 * is chosen. Death filters each hit through shield, invincibility and Immortal before killing and
 * handing off to the tutorial or the resurrection window. ActivateSession, DeactivateSession and
 * Resurrect reset the shared flags and use the scene references that Start caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

 [System.Serializable]
 public class Core_CharacterControllerSc : MonoBehaviour {

    //Movment Rails & animations
    public float StartRunSpeed = 2.75f;
    /// <summary>
    /// Current speed along the rails. ActivateSession sets it to StartRunSpeed, each corner raises
    /// it through IncreaseSpeed, and below 0.01 RailStep stops moving.
    /// </summary>
    public float RunSpeed = 0;
    /// <summary>
    /// Evaluated at the current RunSpeed to give the amount added per corner taken.
    /// </summary>
    public AnimationCurve SpeedIncreaseFactor;
    /// <summary>
    /// Evaluated at the current RunSpeed to scale how much a speed-drop boost takes away.
    /// </summary>
    public AnimationCurve SpeedSlowmoDecrease;
    
     Transform ExitCollider;
     Core_GeneratorSc Gen;
     Core_CharacterSubSc CS;
     Transform CST;
     Core_SesStatControlSc SC;
     Core_SceneControlSc SceneC;
     Core_GolemSc GolemSc;
     Core_BoostDataSc BD;
     Core_TutorialControlSc TC;
     Menu_GuiRessurectSc GuiRess;
     CameraPivotSc CamPivotSc;

     [System.NonSerialized]
     public float Movment_Pos = 0;
     [System.NonSerialized]
     public Vector3[] RefRails;
     Vector3[] NextRailsRef;
     Vector3 RailPos = new Vector3();
     /// <summary>
     /// Config of the current tile; -1 after session start or end until ResetTile loads a tile.
     /// </summary>
     int CurrentBiome;

     public bool NextCorner = false;
     [System.NonSerialized]
     public Vector3 NextCornerPos;
     public int NextCornerType = 0; // 0 nothing, 1 l, 2 r, 3 lr
     /// <summary>
     /// Planar XZ distance to NextCornerPos, refreshed by UpdateTurn while a corner is pending and
     /// compared with the controls' turn window.
     /// </summary>
     public float DistanceToTurn = 0;

     /// <summary>
     /// Forces the lateral target past the lanes: 1 pushes to +1.3 ZWidth, 2 to -1.3 ZWidth, 0
     /// follows the control target. Border-crush hits set it; session end and resurrection clear
     /// it.
     /// </summary>
     public int ZOverride = 0;

     /// <summary>
     /// A first slip sets this for SlipActiveTime seconds; a second slip while it is still set
     /// kills.
     /// </summary>
     public bool SlipStatus = false;
     public float SlipTimer = 0;
     public float SlipActiveTime = 0;
    public bool CanDubleJump = false;
    public bool CanGlide = false;

    //Contoller
    public bool AutoTurn = false;
    public bool Immortal = false;
    public bool CanMorf = false;
    
    [System.NonSerialized]
    public bool Morfed = false;
    
     bool ATile_AffectPlayerXangle = false;
     bool ATile_NoLeftBumpRails = false;
     bool ATile_NoRightBumpRails = false;
    /// <summary>
    /// Also stops Death from acting twice. Start sets it to true so no hit counts before a session
    /// begins.
    /// </summary>
    public bool Dead = false;

    //Boosts
    public float Boost_Shield = 0;
    /// <summary>
    /// Shield, magnet and unlimited-run values are seconds remaining, counted down in UpdateBoost.
    /// </summary>
    public float Boost_Magnet = 0;
    public float Boost_InviRun = 0;
    /// <summary>
    /// Meter value restored when the current form ends; summed by Boost_AddBoostRecharge and
    /// consumed in UpdateBoost.
    /// </summary>
    public int Boost_BoostRecharge = 0;
    /// <summary>
    /// Remaining payout ticks. Each tick in UpdateBoost grants soulBonusPower souls, and likewise
    /// scoreBonusPower bonus for Boost_ScoreBonus.
    /// </summary>
    public int Boost_SoulBonus = 0;
    public int Boost_ScoreBonus = 0;
    /// <summary>
    /// Seconds of invulnerability; ActivateBoost sets it to 2. While positive, only falls can kill
    /// and corners are taken automatically.
    /// </summary>
    public float Boost_InviStatus = 0;

    public ScreenShotMenu screenShotMenu;
    /// <summary>
    /// Speed the unlimited run eases toward while more than two seconds remain.
    /// </summary>
    float Boost_InviRunSpeed = 5;
    /// <summary>
    /// Speed to return to when the unlimited run ends. It is captured only when a run starts from
    /// zero, so stacked runs keep the first value.
    /// </summary>
    float Boost_OriginSpeed;

    //Input
     [System.NonSerialized]
     public bool SlideSwitch;
     /// <summary>
     /// Time at which the current slide ends, derived from the animation length returned by
     /// CS.Anim_Slide.
     /// </summary>
     float SlidingTime;
     /// <summary>
     /// Slide requested while airborne, replayed by UpdateSlide once on the ground.
     /// </summary>
     bool SlideAgain = false;
    
     [System.NonSerialized]
     public bool JumpSwitch;
     /// <summary>
     /// True during the rising phase of a jump; cleared once falling starts or the character is
     /// back at rail height.
     /// </summary>
     bool JumpSwitch2;
     float JumpLastYVel;
     /// <summary>
     /// Allows one double jump per jump; set on takeoff and cleared when used.
     /// </summary>
     bool DubleJumpSwitch = false;
     /// <summary>
     /// Jump requested while falling, replayed by UpdateJump after landing.
     /// </summary>
     bool JumpAgain = false;
     float JumpTime;
     



     Core_ControlsSc CC;
     /// <summary>
     /// Current lateral offset from the rail, eased toward the target in UpdateZ.
     /// </summary>
     float CurrentZPos = 0;
     /// <summary>
     /// Turn inputs accepted inside the turn window; UpdateTurn applies them when the corner is
     /// reached and clears them there.
     /// </summary>
     bool NextTurnL = false;
     bool NextTurnR = false;
     Transform CamPivot;
     Core_CameraSc MainCam;
     /// <summary>
     /// Gates the input steps in Update and the lateral easing in UpdateZ. It is false before a
     /// session, after death and while resurrecting.
     /// </summary>
     bool acceptInput = true;

    /// <summary>
    /// While set, UpdateAnimVar derives RunSpeed from DropSpeedOrigin and the death speed curve
    /// over the time since DropSpeedTime.
    /// </summary>
    bool DropSpeed;
    float DropSpeedTime;
     float DropSpeedOrigin;

     Transform CharShadow;
     /// <summary>
     /// Rail pitch from the last RailStep, used as the shadow's roll.
     /// </summary>
     float CharShadowRot;
     Material CharShadowMat;
     /// <summary>
     /// Last blend value written to the shadow material, kept so the material is only updated when
     /// the value changes.
     /// </summary>
     float CharShadowAnim;


     /// <summary>
     /// Form meter from 0 to 100, filled by souls and drained by the active form. ActivateBoost
     /// needs exactly 100.
     /// </summary>
     public float Boost;
     public float TemprealTime;

     /// <summary>
     /// Four power slots applied in order by ActivateBoost. Each slot calls its matching processor,
     /// so repeated powers stack.
     /// </summary>
     public BoostPower[] ActiveBoostPowers = new BoostPower[4];
     /// <summary>
     /// Level that lengthens durations and adds ticks in each Process_ method.
     /// </summary>
     public int ActiveBoostLevel;
    /// <summary>
    /// Seconds left in the current form. It is set to the longest duration among the active powers
    /// and counted down in UpdateBoost.
    /// </summary>
    public float ActiveBoostTime = 0;
    
    
     Core_CharacteReaderSc CR;

     /// <summary>
     /// Length the form started with, used to scale the meter down as the form runs out.
     /// </summary>
     float ActiveBoostStartTime;

    /// <summary>
    /// Seconds between soul bonus payouts; each payout grants soulBonusPower souls.
    /// </summary>
    float soulBonusTimeFracture = 0.5f;
     float soulBonusTimer;
     int soulBonusPower = 6;

    /// <summary>
    /// Seconds between score bonus payouts of scoreBonusPower each.
    /// </summary>
    float scoreBonusTimeFracture = 0.5f;
     float scoreBonusTimer;
     int scoreBonusPower = 30;

    /// <summary>
    /// Set with DropSpeed so RunSpeed is driven by the negated curve instead.
    /// </summary>
    public bool BackDropSpeed;
    public Core_PickUpMasterSc pickUpM;

    //boost logic
    public void ActivateBoost()
	{
		// Only a full meter, outside an active form and during a session, starts a form.
		// ActiveBoostTime is zeroed so each processor below can raise it to its own length,
		// leaving the longest.
		if(Boost == 100 && ActiveBoostTime == 0 && GameInfo.SessionInProgress)
		{
            // Two seconds of invulnerability from the form's start.
            Boost_InviStatus = 2;
			ActiveBoostTime = 0;
            Sound.PlayCharacterMorph();

            for(int i = 0; i < 4; i++)
			{
				if(ActiveBoostPowers[i] == BoostPower.SoulBonus)
				{
					Process_SoulBonus();
				}
				else if(ActiveBoostPowers[i] == BoostPower.ScoreBonus)
				{
					Process_ScoreBonus();
				}
				else if(ActiveBoostPowers[i] == BoostPower.ShieldBoost)
				{
					Process_ShieldBoost();
				}
				else if(ActiveBoostPowers[i] == BoostPower.MagnetBoost)
				{
					Process_MagnetdBoost();
				}
				else if(ActiveBoostPowers[i] == BoostPower.InviRunBoost)
				{
					Process_InviRunBoost();
				}
				else if(ActiveBoostPowers[i] == BoostPower.BoostRecharge)
				{
					Process_BoostRecharge();
				}
				else if(ActiveBoostPowers[i] == BoostPower.SpeedDrop)
				{
					Process_SpeedDrop();
				}
			}

			// Stores the longest length so UpdateBoost can scale the meter from 100 down to 0.
			ActiveBoostStartTime = ActiveBoostTime;
		}
	}

	/// <summary>
	/// Starts a run by clearing boost, death and speed-drop state and loading the front tile's main
	/// rails at once. It then waits one frame before zeroing positions through ResetCharacterPos.
	/// </summary>
	public IEnumerator ActivateSession()
	 {
		Boost = 0;
		acceptInput = true;
		RunSpeed = StartRunSpeed;
		DropSpeed = false;
        BackDropSpeed = false;
        Dead = false;
		 RefRails = GameInfo.RunPath_Main[0].CurrentRails;
		yield return 0;
		 ResetCharacterPos();
		CurrentBiome = -1;
	}

	 public void Boost_AddBoostRecharge(float AddValue)
	{
		Boost_BoostRecharge += (int)AddValue;
	}

	

    public void Boost_AddInviRun(float AddValue)
    {
        Sound.PlaySpeedBoost();

          if(Boost_InviRun == 0)
          {
              Boost_OriginSpeed = RunSpeed;
          }

          // Durations add up, so a second pickup extends a run already in progress.
          Boost_InviRun += AddValue;
    }

    

    public void Boost_AddMagnet(float AddValue)
	{
        Sound.PlayMagnet();
		Boost_Magnet += AddValue;
	}

     public void Boost_AddScoreBonus(int AddValue)
    {
        // The first payout comes one interval later; new ticks add to any that remain.
        scoreBonusTimer = Time.time + scoreBonusTimeFracture;
    
        Boost_ScoreBonus += AddValue;
    }

     public void Boost_AddShield(float AddValue)
	{
        Sound.PlayShield();
       
        SC.ShieldUse++;
		Boost_Shield += AddValue;
	}

    public void Boost_AddSoulBonus(int AddValue)
	{
        soulBonusTimer = Time.time + soulBonusTimeFracture;
        
        Boost_SoulBonus += AddValue;
	}

    public void Boost_SoulSnake(float AddValue)
	{
	}

	 public void Boost_SpeedDrop(float AddValue)
	{
		// During an unlimited run the cut goes to the speed restored afterward, because RunSpeed
		// is being eased toward the run speed. Example: AddValue 0.3 with a curve value of 1 at
		// the current speed takes off 0.3.
		if(Boost_InviRun > 0)
		{
			Boost_OriginSpeed -= AddValue * SpeedSlowmoDecrease.Evaluate(RunSpeed);
		}
		else
		{
			RunSpeed -= AddValue * SpeedSlowmoDecrease.Evaluate(RunSpeed);
		}

       
        StartCoroutine(((Core_CameraSc)GameInfo.MainCamera.GetComponent(typeof(Core_CameraSc))).SlowMoFx());

        // Outside a run the stored speed tracks the reduced speed. This runs before the floor
        // below, so it keeps the unfloored value.
        if (Boost_InviRun <= 0) Boost_OriginSpeed = RunSpeed;

        // RunSpeed is floored at StartRunSpeed here.
        if(RunSpeed < StartRunSpeed)
		{
			RunSpeed = StartRunSpeed;
		}
    }

    //Sprite Commands
    public void CoinPickUp(int CoinLevel)
    {
        // Zero means no coin has been collected yet this session, so the first pickup records its
        // distance.
        if (SC.FirstCoinAtDistance == 0)
        {
            SC.FirstCoinAtDistance = SC.Distance.GetValue();
        }

        if (Boost_Magnet != 0)
        {
            SC.MagnetSouls++;
        }

        SC.Souls += (IntEnc)CoinLevel;
        SC.SoulFrame += CoinLevel;
        // Each pickup adds SoulToBoostRate to the meter, capped at 100 so ActivateBoost's
        // exact-100 check can be met.
        Boost += SoulToBoostRate;
        if (Boost > 100)
        {
            Boost = 100;
        }

            
    }

    public float SoulToBoostRate;

     public void CornerRailSelection(int Turn)
    {
        Sound.PlayCharacterTurn();

        // 1 takes the left branch and 2 the right, switching RefRails to that sub rail. Any other
        // value still counts as a turn and raises speed.
        if (Turn == 1)
        {
            NextCorner = false;
            Gen.BranchSelection(1);
            ResetTile(1);
        }
        if (Turn == 2)
        {
            NextCorner = false;
            Gen.BranchSelection(2);
            ResetTile(2);
        }
        SC.isTurn = true;
        IncreaseSpeed();
    }

    /// <summary>
    /// Ends a run: stops movement, blocks input, marks the character dead and clears lateral, slip,
    /// speed-drop and boost state.
    /// </summary>
    public void DeactivateSession()
	{
		RunSpeed = 0;
		acceptInput = false;
		Dead = true;
		CurrentBiome = -1;
		ResetCharacterPos();
		CurrentZPos = 0;
		ZOverride = 0;
		SlipStatus = false;
		DropSpeed = false;
		BackDropSpeed = false;
		ResetStatus();
	}

     public IEnumerator Death(TriggerType type)
    {
        // Recorded before the Dead check, so a hit after death still overwrites the type.
        screenShotMenu.deathType = (int)type;
        GuiRess.fixVar = 0;

        if (!Dead)
        {
            bool DamageCheck = true;

            // Outside an unlimited run, a shield absorbs the hit and is spent. A slide hazard
            // taken while sliding leaves the shield intact. Rail crushes and falls still go
            // through.
            if (Boost_InviRun <= 0 && Boost_Shield > 0)
            {
                if (type != TriggerType.Slide && type != TriggerType.SlideThrow)
                {
                    Boost_Shield = 0;
                    Debug.Log("Shield Destroyed coz of obsticle");
                }

                if (type == TriggerType.Slide || type == TriggerType.SlideThrow)
                {
                    if (!SlideSwitch)
                    {
                        Boost_Shield = 0;

                        Debug.Log("Shield Destroyed slide are " + SlideSwitch);
                    }
                }
                if (type != TriggerType.RailCrush && type != TriggerType.Fall)
                {
                    DamageCheck = false;
                }
            }

            // Form invulnerability and the unlimited run ignore every hit except falls.
            if (Boost_InviStatus > 0 || Boost_InviRun > 0)
            {

                if (type != TriggerType.Fall)
                {
                    DamageCheck = false;
                }
            }

            if (Immortal == true)
            {
                DamageCheck = false;
            }

            if (DamageCheck)
            {
                if (type == TriggerType.Fall)
                {
                    Dead = true;
                    CS.Anim_Crush();
                    RunSpeed = 0;
                }

                // A first slip only stumbles, and it empties the meter unless a form is active. A
                // second slip within SlipActiveTime kills with a slowing crush.
                if (type == TriggerType.Slip)
                {
                    MainCam.ShakeFactor = 0.4f;
                    if (!SlipStatus)
                    {
                        if (ActiveBoostTime < 0.01f)
                        {
                            Boost = 0;
                        }
                        CS.Anim_Slip();
                        Sound.PlayCharacterSlip();
                        Dead = false;
                        SlipStatus = true;
                        SlipTimer = SlipActiveTime + Time.time;
                    }
                    else
                    {
                        Dead = true;
                        CS.Anim_Crush();
                        DropSpeed = true;
                        DropSpeedTime = Time.time;
                        DropSpeedOrigin = RunSpeed;
                    }
                }

                // Border hits do not kill: they push the lateral target outside the lanes and stop
                // here.
                if (type == TriggerType.BorderCrushL || type == TriggerType.BorderCrushR)
                {
                    if (type == TriggerType.BorderCrushL)
                    {
                        ZOverride = 1;
                    }
                    else {
                        ZOverride = 2;
                    }
                    yield break;
                }

                // Slide hazards only hurt when not sliding; the animation chosen depends on
                // whether the character is in the air.
                if (type == TriggerType.SlideThrow && !SlideSwitch)
                {
                    if (JumpSwitch)
                    {
                        CS.Anim_Crush();
                    }
                    else
                    {
                        CS.Anim_BackCrush();
                    }
                    Dead = true;

                    DropSpeed = true;
                    DropSpeedTime = Time.time;
                    DropSpeedOrigin = RunSpeed;
                }
                if (type == TriggerType.Slide && !SlideSwitch)
                {
                    if (JumpSwitch)
                    {
                        RunSpeed = 0;
                    }
                    CS.Anim_BackCrush();
                    Dead = true;
                    DropSpeed = true;
                    DropSpeedTime = Time.time;
                    DropSpeedOrigin = RunSpeed;
                }

                // Crush throws the character up slightly and lets the speed curve slow it down.
                // HardCrush and RailCrush stop it at once.
                if (type == TriggerType.Crush)
                {
                    Dead = true;
                    CS.Anim_Crush();
                    CS.transform.rigidbody.velocity = new Vector3(0, 0.8f, 0);
                    DropSpeed = true;
                    DropSpeedTime = Time.time;
                    DropSpeedOrigin = RunSpeed;
                }

                if (type == TriggerType.HardCrush)
                {
                    Dead = true;
                    CS.Anim_Crush();
                    RunSpeed = 0;
                }

                if (type == TriggerType.RailCrush)
                {
                    Dead = true;
                    CS.Anim_BackCrush();
                    RunSpeed = 0;
                }

                // Every kill clears the boosts, plays the golem kill animation if a slip came
                // before, and blocks input and animation.
                if (Dead)
                {
                    ResetStatus();
                    if (SlipStatus)
                    {
                        StartCoroutine(GolemSc.Anim_Kill());
                    }
                    acceptInput = false;
                    CS.BlockAnimations();
                    Debug.Log("Char Dead tr");
                    // In the tutorial the run is resurrected immediately and the pause button is
                    // disabled for 2.2 seconds. Otherwise the resurrection window takes over.
                    if (TC.TutorialActive)
                    {
                        Debug.Log("Tutorial ressurection call");
                        BlockPauseButton();
                        StartCoroutine(Resurrect());
                        TC.ScenarioFail();
                        yield break;
                    }else { 
                    Debug.Log("Normal ressurection call");
                        Singleton<CommercialController>.Instance.RequestAdvertisements();
                    StartCoroutine(GuiRess.CallRessurectionGui());
                    GameInfo.MainMenu.CleanMenu();
                    }
                }
            }
        }
        yield return null;
    }

    public void EndBoost()
	{
		Boost = 0;
	}

	 public void IncreaseSpeed()
    {
        // Example: a curve value of 0.1 at speed 2.75 gives 2.85.
        RunSpeed += SpeedIncreaseFactor.Evaluate(RunSpeed);
    }
    
     public void Main()
    {
    }

	 public void MorfCharacter()
    {
        CS.Anim_MorfCharacter();
    }

    public void MorfForm()
    {
        StartCoroutine(CS.Anim_MorfForm());
    }

	 public void Process_BoostRecharge()
    {
        // Level 2 stores 25 + 10 = 35 meter points for when the form ends.
        Boost_AddBoostRecharge(25 + ActiveBoostLevel * 5);
        if (ActiveBoostTime < BD.UniversalBoostLength) { 
        ActiveBoostTime = BD.UniversalBoostLength;
        }
    }

     public void Process_GenBonus()
    {
        // Grants 1 plus the level in gems at once and keeps the form running for at least the
        // universal length.
        SC.Gems += (IntEnc)(1 + ActiveBoostLevel * 1);
        if (ActiveBoostTime < BD.UniversalBoostLength)
        {
            ActiveBoostTime = BD.UniversalBoostLength;
        }
    }

	 public void Process_InviRunBoost()
	{
		// Example: length 10, level 2 and a bonus of 1 give 12 seconds, which also becomes the
		// form length if it is the longest so far.
		float ActiveValue = BD.UniversalBoostLength + ActiveBoostLevel * BD.DimondBoostLengthBonus;
		Boost_AddInviRun(ActiveValue);
		if(ActiveBoostTime < ActiveValue)
		{
			ActiveBoostTime = ActiveValue;
		}
	}

    public void BlockPauseButton()
    {
         
        // UnblockPauseButtonLater re-enables it after 2.2 seconds.
        PlayPanelManager.instance.pause.GetComponent<UnityEngine.UI.Button>().enabled = false;
        StartCoroutine(UnblockPauseButtonLater());
    }

   

    IEnumerator UnblockPauseButtonLater()
    {
        yield return new WaitForSeconds(2.2f);
        PlayPanelManager.instance.pause.GetComponent<UnityEngine.UI.Button>().enabled = true;
    }

	 public void Process_MagnetdBoost()
	{
		float ActiveValue = BD.UniversalBoostLength + ActiveBoostLevel * BD.DimondBoostLengthBonus;
		Boost_AddMagnet(ActiveValue);
		if(ActiveBoostTime < ActiveValue)
		{
			ActiveBoostTime = ActiveValue;
		}
	}

     public void Process_ScoreBonus()
    {
        // Ticks cover the form length plus 7 per level. Example: length 10, interval 0.5 and level
        // 1 give 20 + 7 = 27 ticks, and the form lasts 10 + 7 × 0.5 = 13.5 seconds, matching 27
        // ticks.
        Boost_AddScoreBonus(Mathf.FloorToInt(BD.UniversalBoostLength / scoreBonusTimeFracture) + ActiveBoostLevel * 7);
        if (ActiveBoostTime < BD.UniversalBoostLength)
        {
            ActiveBoostTime = BD.UniversalBoostLength + (ActiveBoostLevel * 7) * scoreBonusTimeFracture;
        }
    }

     public void Process_ShieldBoost()
    {
        Debug.Log("Shield!");
        float ActiveValue = BD.UniversalBoostLength + ActiveBoostLevel * BD.DimondBoostLengthBonus;
        Boost_AddShield(ActiveValue);
        if (ActiveBoostTime < ActiveValue)
        {
            ActiveBoostTime = ActiveValue;
        }
    }

     public void Process_SoulBonus()
	{
		// Sized the same way as the score bonus; with 6 souls per tick, 27 ticks pay 162 souls.
		Boost_AddSoulBonus(Mathf.FloorToInt(BD.UniversalBoostLength / soulBonusTimeFracture) + ActiveBoostLevel * 7);
		if(ActiveBoostTime < BD.UniversalBoostLength)
		{
			ActiveBoostTime = BD.UniversalBoostLength + (ActiveBoostLevel * 7) * soulBonusTimeFracture;
		}
	}

     public void Process_SpeedDrop()
    {
        // Level 1 cuts 0.325, scaled by SpeedSlowmoDecrease.
        Boost_SpeedDrop(0.275f + ActiveBoostLevel * 0.05f);
        if (ActiveBoostTime < BD.UniversalBoostLength)
        {
            ActiveBoostTime = BD.UniversalBoostLength;
        }
    }

     public void RailStep()
    {
        // At speed 0.01 or below the character stays put, which stops all rail progress and
        // distance stats.
        if(RefRails != null && RunSpeed > 0.01f)
        {
            Quaternion trgRotation = new Quaternion();
            // MoveOnPath advances Movment_Pos by RunSpeed and returns the new position along with
            // the path rotation.
            transform.position = Spline.MoveOnPath(RefRails, transform.position, ref Movment_Pos, ref trgRotation, RunSpeed, 100, EasingType.Sine, true, true);

            // The path's yaw is offset by 90 degrees. Yaw follows it smoothly only while input is
            // accepted, so it stays fixed after death.
            float TrgAngle = trgRotation.eulerAngles.y - 90;
            if (acceptInput) {
                    float tmpAngle = transform.eulerAngles.y;
                    tmpAngle = Mathf.LerpAngle(tmpAngle, TrgAngle, Time.deltaTime * 15);
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, tmpAngle, transform.eulerAngles.z);
            }

            if (ATile_AffectPlayerXangle)
            {
                    // Pitch is passed on only between 10% and 90% of the tile, away from the
                    // joins.
                    if (Movment_Pos > 0.1f && Movment_Pos < 0.9f) {
                    CS.UpdateCharX(trgRotation.eulerAngles.x);
                }
            }

            CharShadowRot = trgRotation.eulerAngles.x;


            Vector3 LastRPos = transform.position - RefRails[RefRails.Length - 1];

            // Once the last point is within one frame's travel, the next tile is loaded. Example:
            // speed 2.75 at 0.02 s per frame allows 0.055 units.
            if (LastRPos.magnitude < RunSpeed * Time.deltaTime)
            {
                ResetTile();
            }
            if (!TC.TutorialActive) {
                // Outside the tutorial, distance counts three times the rail travel, for example
                // 0.165 for a 0.055-unit frame.
                SC.Distance += 3 * RunSpeed * Time.deltaTime;
                SC.DistanceFrame += 3 * RunSpeed * Time.deltaTime;
            }
            if (JumpSwitch)
            {
                SC.JumpDistance += RunSpeed * Time.deltaTime;
            }
            if (ActiveBoostTime > 0)
            {
                SC.FormDistance += RunSpeed * Time.deltaTime;
                SC.FormTime += Time.deltaTime;
                SC.inForm = true;
            }
            else {
                SC.inForm = false;
            }
        }
    }

     public void ResetCharacterPos()
    {
        transform.position = Vector3.zero;
        transform.eulerAngles = Vector3.zero;
        // Looks up CharacterPivot by name on every call.
        GameObject.Find("CharacterPivot").transform.position = Vector3.zero;
        CS.transform.position = Vector3.zero;
        CS.transform.eulerAngles = Vector3.zero;
        CS.transform.rigidbody.velocity = Vector3.zero;
    }

     /// <summary>
     /// Clears every timed boost and the form, and drops the stored recharge as well.
     /// </summary>
     public void ResetStatus()
    {
        Boost_Shield = 0;
        Boost_Magnet = 0;
        Boost_InviRun = 0;
        Boost_InviStatus = 0;
        Boost_BoostRecharge = 0;
        Boost_SoulBonus = 0;
        Boost_ScoreBonus = 0;

        CS.BoostMorfSwitch = false;
		ActiveBoostTime = 0;
    }

     public void ResetTile()
    {
		ResetTile(0);
    }

     public void ResetTile(int CornerTile)
    {
        // 0 drops the finished front tile and follows the next tile's main rails; with no tile
        // left the character dies by rail crush. 1 and 2 follow the front tile's left or right
        // branch, and 3 its main rails without dropping it.
        if (CornerTile == 0)
        {
            if (GameInfo.RunPath_Main.Count > 0)
            {
                GameInfo.RunPath_Main.RemoveAt(0);
            }
            if (GameInfo.RunPath_Main.Count < 1)
            {
                StartCoroutine(Death(TriggerType.RailCrush));
                Debug.Log("No Next rail!");
                return;
            }
            RefRails = GameInfo.RunPath_Main[0].CurrentRails;
        }

        if (CornerTile == 1)
        {
            RefRails = GameInfo.RunPath_Main[0].CurrentRails_SubL;
        }

        if (CornerTile == 2)
        {
            RefRails = GameInfo.RunPath_Main[0].CurrentRails_SubR;
        }
        if (CornerTile == 3)
        {
            RefRails = GameInfo.RunPath_Main[0].CurrentRails;
        }
        // Every case restarts progress and reads the tile flags, which requires a front tile.
        Movment_Pos = 0;
        ATile_AffectPlayerXangle = GameInfo.RunPath_Main[0].AffectPlayerXangle;
        ATile_NoLeftBumpRails = GameInfo.RunPath_Main[0].NoLeftBumpRails;
        ATile_NoRightBumpRails = GameInfo.RunPath_Main[0].NoRightBumpRails;
        CurrentBiome = GameInfo.RunPath_Main[0].Config;
        // Configs 2, 3 and 4 record reaching mountain, lava and snow.
        if (CurrentBiome == 2)
        {
            SC.ReachMountain = true;
        }
        if (CurrentBiome == 3)
        {
            SC.ReachLava = true;
        }
        if (CurrentBiome == 4)
        {
            SC.ReachSnow = true;
        }
    }

    public bool RessRoads = false;
     public IEnumerator Resurrect()
	{
		StartCoroutine(CS.Anim_RessurectionIn());
		Sound.PlayRessurect();
		// Waits until the resurrection animation releases its lock.
		while(CS.anim_ressLock)
		{
			yield return 0;
		}

		Core_GeneratorSc Gen = (Core_GeneratorSc)GameObject.Find("GeneratorControl").GetComponent(typeof(Core_GeneratorSc));
		Gen.ResetGen();
		transform.position = Vector3.zero;
		transform.eulerAngles = Vector3.zero;
		GameObject.Find("CharacterSubController").transform.position = Vector3.zero;
		
		ResetStatus();
		// Runs up to its first yield now, resetting speed, meter and flags; its position reset
		// happens a frame later.
		StartCoroutine(ActivateSession());

		GameInfo.CoinControl.ReturnAllCoins();
		GolemSc.ResMove();
		pickUpM.ResRemove();
		CamPivotSc.FastShift();
		acceptInput = true;
        SlipStatus = false;
        DropSpeed = false;
        BackDropSpeed = false;
        Dead = false;
        // UpdateTurn reads this through GameInfo.PlayerSc to hold off power-turn border crushes;
        // it is cleared after one second.
        RessRoads = true;
        ActiveBoostTime = 0;
		PlayPanelManager.instance.SetSlider(0);
		ZOverride = 0;
		CS.RessurectMorph();
		// Loads the current front tile, then drops it and moves onto the next one.
		ResetTile(3);
		ResetTile();
		
		// Places the character at the new rail start, lifts the sub controller and pivot to that
		// height, copies the yaw to the pivot and removes vertical velocity.
		transform.position = RefRails[0];
		float railY = transform.position.y;
        Vector3 tmp;
        tmp = CST.position;
        tmp.y = railY;
        CST.position = tmp;
		CS.CharacterPivot.position = CST.position;
		
        float yaw = CST.eulerAngles.y;
        tmp = CS.CharacterPivot.eulerAngles;
        tmp.y = yaw;
        CS.CharacterPivot.eulerAngles = tmp;
		
        tmp = CS.rigidbody.velocity;
        tmp.y = 0;
        CS.rigidbody.velocity = tmp;
		// Ten steps let the lateral offset settle before the camera snaps.
		for(int i = 0; i < 10; i++)
		{
			UpdateZ();
		}
		
		MainCam.ForceChange();
		CS.Anim_Ressurect();
		yield return new WaitForSeconds(1);
		RessRoads = false;
		yield return 0;
	}

     public void SendTaskTrackerData()
    {
        SC.isSliding = SlideSwitch;
        SC.isJumping = JumpSwitch;
        SC.CurrentBiome = CurrentBiome;
        SC.SlipStatus = SlipStatus;

        SC.GemBoostEnchanter = ActiveBoostLevel;


        // These flags are only ever set here, never cleared.
        if (Boost_Shield > 0) { SC.isShild = true; }
        if (Boost_Magnet > 0) { SC.isMagnet = true; }
        if (Boost_InviRun > 0) { SC.isRunNoLimit = true; }

        // The reader is looked up once, on first use.
        if (CR == null)
        {
            CR = (Core_CharacteReaderSc)GameObject.Find("CharacterReader").GetComponent(typeof(Core_CharacteReaderSc));
        }

        SC.ActiveCharacter = CR.ActiveChar;
    }

     public void Start()
    {
        SceneC = (Core_SceneControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SceneControlSc));
        SC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
        Gen = (Core_GeneratorSc)GameObject.Find("GeneratorControl").GetComponent(typeof(Core_GeneratorSc));
        CST = GameObject.Find("CharacterSubController").transform;
        CS = (Core_CharacterSubSc)CST.GetComponent(typeof(Core_CharacterSubSc));

        CC = (Core_ControlsSc)GameObject.Find("GameControls").GetComponent(typeof(Core_ControlsSc));
        BD = (Core_BoostDataSc)GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc));
        TC = (Core_TutorialControlSc)GameObject.Find("TutorialControl").GetComponent(typeof(Core_TutorialControlSc));
        CamPivotSc = (CameraPivotSc)GameObject.Find("CameraPivot").GetComponent(typeof(CameraPivotSc));
        GuiRess = (Menu_GuiRessurectSc)GameObject.Find("Gui_RessurectWindow").GetComponent(typeof(Menu_GuiRessurectSc));
        CamPivot = GameObject.Find("CamPivot").transform;
        MainCam = (Core_CameraSc)GameObject.Find("Main Camera").GetComponent(typeof(Core_CameraSc));
        CharShadow = GameObject.Find("CharacterShadow").transform;
        CharShadowMat = CharShadow.renderer.material;
        GolemSc = (Core_GolemSc)GameObject.Find("Golem").GetComponent(typeof(Core_GolemSc));

        // No input and marked dead until ActivateSession starts a run.
        acceptInput = false;
        Dead = true;
    }

     public void Update()
    {
        // RailStep runs before UpdateZ so the lateral offset is applied to this frame's rail
        // position.
        RailStep();
        UpdateAnimVar();
        UpdateZ();
        UpdateBoost();
        UpdateShadow();
        if (acceptInput)
        {
            UpdateJump();
            UpdateTurn();
            UpdateSlide();
            UpdateSlip();
            UpdateFallCheck();
        }
        SendTaskTrackerData();
        // With CanMorf, F fills the meter and starts a form; if the meter is already full, it sets
        // one second of form time.
        if (CanMorf && !Dead && Input.GetKeyDown(KeyCode.F))
        {
            if (Boost != 100)
            {
                Boost = 100;
                ActivateBoost();
            }
            else
            {
                ActiveBoostTime = 1;
            }
        }
    }

     public void UpdateAnimVar()
    {
        if (DropSpeed)
        {
            // The curve, evaluated at the seconds since the hit, multiplies the speed the
            // character had when hit.
            RunSpeed = DropSpeedOrigin * CS.DeathCrushSpeedAnim.Evaluate(Time.time - DropSpeedTime);
        }
        if (BackDropSpeed)
        {
            RunSpeed = DropSpeedOrigin * -CS.DeathCrushSpeedAnim.Evaluate(Time.time - DropSpeedTime);
        }
    }

     public void UpdateBoost()
	{
		if(Boost_Shield > 0)
		{
			Boost_Shield -= Time.deltaTime;
			if(Boost_Shield < 0)
			{
				Boost_Shield = 0;
			}
		}
		if(Boost_Magnet > 0)
		{
			Boost_Magnet -= Time.deltaTime;
			if(Boost_Magnet < 0)
			{
				Boost_Magnet = 0;
			}
		}
        // Death zeroes invulnerability before the countdown, so it ends slightly negative.
        if (Boost_InviStatus > 0)
        {
            if (Dead) {
                Boost_InviStatus = 0;
            }
            Boost_InviStatus -= Time.deltaTime;
            
        }
		if(Boost_InviRun > 0)
		{
			Boost_InviRun -= Time.deltaTime;
            if (Dead)
            {
                Boost_InviRun = 0;
            }
            // Eases toward the run speed while more than two seconds remain, then back toward the
            // stored speed, snapping to it when time runs out.
            if (Boost_InviRun > 2)
			{
				RunSpeed = Mathf.Lerp(RunSpeed, Boost_InviRunSpeed, Time.deltaTime * 2);
			}
			else
			{
				RunSpeed = Mathf.Lerp(RunSpeed, Boost_OriginSpeed, Time.deltaTime * 3);
			}
			if(Boost_InviRun < 0)
			{
				Boost_InviRun = 0;
				RunSpeed = Boost_OriginSpeed;
			}
			
		}

        // One payout per interval while alive; no ticks are spent while dead.
        if (Boost_SoulBonus > 0 && !Dead && Time.time > soulBonusTimer)
        {
            soulBonusTimer = Time.time + soulBonusTimeFracture;
            SC.Souls += (IntEnc)soulBonusPower;
            SC.SoulFrame += soulBonusPower;

            Boost_SoulBonus--;
        }

        if (Boost_ScoreBonus > 0 && !Dead && Time.time > scoreBonusTimer)
        {
            scoreBonusTimer = Time.time + scoreBonusTimeFracture;
            SC.Bonus += scoreBonusPower;
            SC.BonusFrame += scoreBonusPower;

            Boost_ScoreBonus--;
        }

        if (ActiveBoostTime > 0)
        {
            ActiveBoostTime -= Time.deltaTime;
            // The meter drains in proportion to the time left. Example: a 12-second form with 3
            // seconds left shows 25.
            if (ActiveBoostStartTime != 0 && ActiveBoostTime != 0)
            {
                Boost = Mathf.Lerp(0, 100, ActiveBoostTime / ActiveBoostStartTime);
            }
            // When the form ends, the meter restarts from the stored recharge.
            if (ActiveBoostTime < 0.0001f)
            {
                ActiveBoostTime = 0;
                EndBoost();
                Sound.PlayCharacterMorph();

                Boost = Boost_BoostRecharge;
                Boost_BoostRecharge = 0;
            }
        }

    }

     public void UpdateFallCheck()
	{
		if(!Dead)
		{
			// During an unlimited run, the sub character is pulled halfway back up to rail height
			// each frame whenever it is below.
			if(Boost_InviRun > 0)
			{
				if(CS.gameObject.transform.position.y < transform.position.y)
				{
					CS.gameObject.transform.position = new Vector3(CS.gameObject.transform.position.x, Mathf.Lerp(CS.gameObject.transform.position.y, transform.position.y, 0.5f), CS.gameObject.transform.position.z);
				}
			}
			// Dropping more than one unit below the rail counts as a fall death, which only
			// Immortal blocks.
			if(CS.CharacterPivot.position.y + 1 < transform.position.y)
			{
				Debug.LogWarning("Character Fallen, but not dead!");
				StartCoroutine(Death(TriggerType.Fall));
			}
		}
	}

     public void UpdateJump()
    {
        bool Jumped = false;
        // A jump needs the ground; a buffered JumpAgain triggers it like fresh input. Takeoff sets
        // an upward velocity of 1.75 and cancels any slide.
        if (CC.JumpInput || JumpAgain)
                {
                if (!JumpSwitch)
                {
                    JumpSwitch = true;
                    JumpSwitch2 = true;
                    SC.Jumps++;
                    DubleJumpSwitch = true;
                    JumpAgain = false;
                    JumpTime = Time.time;
                    CS.transform.rigidbody.velocity = new Vector3(0, 1.75f, 0);
                     CS.Anim_Jump();
                    Sound.PlayCharacterJump();
                    StartCoroutine(GolemSc.Anim_Jump());
                    if (SlideSwitch)
                    {
                        SlideSwitch = false;
                    }
                    Jumped = true;
                }
                }

        // One extra jump with the W key, allowed only once more than 0.15 units away from rail
        // height.
        if (!Jumped && CanDubleJump && JumpSwitch && DubleJumpSwitch)
        {
           if(Mathf.Abs(CS.transform.position.y - transform.position.y) > 0.15f)
            {
                if (Input.GetKeyDown(KeyCode.W))
                {
                    DubleJumpSwitch = false;
                    JumpSwitch2 = true;
                    CS.transform.rigidbody.velocity = new Vector3(0, 1.1f, 0);
                    Jumped = true;
                }
            }
        }

        if (!Jumped)
        {
        // Holding slide in the air raises drag to 8 for a glide. Otherwise a jump press while
        // falling is buffered and cancels any buffered slide.
        if (CanGlide && JumpSwitch && CC.SlideInput)
        {
            CS.transform.rigidbody.drag = 8;
        }else if(JumpSwitch && !JumpSwitch2 && CC.JumpInput)
        {
            JumpAgain = true;
            SlideAgain = false;
        }
        }
        // Rising ends once the fall speed passes 0.1, or after 0.25 seconds if the character is
        // already within 0.02 of rail height.
        if (JumpSwitch && JumpSwitch2)
        {
            if (CS.transform.rigidbody.velocity.y < -0.1f)
            {
                JumpSwitch2 = false;
            }
        }
        if (JumpSwitch && JumpSwitch2 && Time.time - JumpTime > 0.25f)
        {
            if (Mathf.Abs(CS.transform.position.y - transform.position.y) < 0.02f)
            {
                JumpSwitch2 = false;
            }
        }

        // Landing is detected when the fall stops, and drag is reset to 0.05.
        if (JumpSwitch && !JumpSwitch2)
        {
            if (CS.transform.rigidbody.velocity.y > -0.1f)
            {
                JumpSwitch = false;
                CS.transform.rigidbody.drag = 0.05f;

                CS.Anim_Land();
                Sound.PlayCharacterLand();
            }
        }

    }

     public void UpdateShadow()
    {
        if (CharShadow != null)
        {
            // Kept just above the rail under the character and rolled by the rail pitch.
            CharShadow.position = CharShadow.position.SetY(transform.position.y + 0.01f).SetZ(CST.position.z).SetX(CST.position.x);
            CharShadow.eulerAngles = CharShadow.eulerAngles.SetY(transform.eulerAngles.y).SetZ(-CharShadowRot);
            // Fades with height: 0.1 units above the rail gives 0.5, and 0.2 or more gives 0.
            // Outside a session the value is 0.5.
            float TrgAnim = 1;

            if (!GameInfo.SessionInProgress)
            {
                TrgAnim = 0.5f;
            }
                else
            TrgAnim = Mathf.Clamp01(1 - Mathf.Abs(CharShadow.position.y - CST.position.y) * 5);
            if (CharShadowAnim != TrgAnim) {
                CharShadowAnim = TrgAnim;
                CharShadowMat.SetFloat("_Blend", CharShadowAnim);
            }
        }
    }

     public void UpdateSlide()
    {
        if (CC.SlideInput || SlideAgain)
        {
            // Slides start only on the ground and last for the animation's length. In the air the
            // input is buffered and cancels any buffered jump.
            if (!JumpSwitch)
            {
                SlideSwitch = true;
                SlideAgain = false;
                SlidingTime = Time.time + CS.Anim_Slide();
            }
            else if (CC.SlideInput)
            {
                SlideAgain = true;
                JumpAgain = false;
            }
        }

        if (SlideSwitch && Time.time > SlidingTime)
        {
            SlideSwitch = false;
            CS.Anim_Run();
        }
    }

     public void UpdateSlip()
	{
		// Ends the slip window, so the next slip is only a stumble again.
		if(SlipStatus == true && SlipTimer < Time.time)
		{
			SlipStatus = false;
		}
	}

     public void UpdateTurn()
    {
        if (NextCorner)
        {
            // The distance ignores height.
            Vector2 NC = new Vector2(NextCornerPos.x, NextCornerPos.z);
            Vector2 PC = new Vector2(transform.position.x, transform.position.z);
            Vector2 Dist = NC - PC;
            DistanceToTurn = Dist.magnitude;
        }

        if (CC.TurnLInput)
        {
            // Input counts only within the turn window, for a corner that allows that side.
            // Otherwise, with PowerTurn, it triggers a border crush unless resurrection roads are
            // active.
            if (NextCorner && DistanceToTurn <= CC.TurnDistance && (NextCornerType == 1 || NextCornerType == 3))
            {
                NextTurnL = true;
            }
            else if (CC.PowerTurn && !GameInfo.PlayerSc.RessRoads)
            {
                Debug.Log("Inappropriate Turn input: Turn Left");
                StartCoroutine(Death(TriggerType.BorderCrushL));
            }
        }

        if (CC.TurnRInput)
        {
            if (NextCorner && DistanceToTurn <= CC.TurnDistance && (NextCornerType == 2 || NextCornerType == 3))
            {
                NextTurnR = true;
            }
            else if (CC.PowerTurn && !GameInfo.PlayerSc.RessRoads)
            {
                Debug.Log("Inappropriate Turn input: Turn Right");
                StartCoroutine(Death(TriggerType.BorderCrushR));
            }
        }
        if (NextCorner)
        {
            // A branch is chosen within one frame's travel of the corner in 3D. Pending turns win;
            // otherwise auto-turn or invulnerability take the only side, or a random side for type
            // 3.
            if ((NextCornerPos - transform.position).magnitude <= RunSpeed * Time.deltaTime)
            {
                if ((NextCornerType == 1 || NextCornerType == 3) && NextTurnL)
                {
                    CornerRailSelection(1);
                }
                else if ((NextCornerType == 2 || NextCornerType == 3) && NextTurnR)
                {
                    CornerRailSelection(2);
                }
                else if (AutoTurn || Boost_InviRun > 0 || Boost_InviStatus > 0)
                {
                    if (NextCornerType == 1)
                    {
                        CornerRailSelection(1);
                    }
                    else if (NextCornerType == 2)
                    {
                        CornerRailSelection(2);
                    }
                    else if (NextCornerType == 3)
                    {
                        // Range(0,10) gives 0 to 9, so 5 of the 10 values go left.
                        if(UnityEngine.Random.Range(0,10) >= 5)
                        {
					CornerRailSelection(1);
                    }else{
                        CornerRailSelection(2);}
                    }
			}
					// Pending turns are cleared at the corner whether or not a branch was taken.
					NextTurnL = false;
					NextTurnR = false;
            }
        }
    }

     public void UpdateZ()
    {
        float TrgZPos = 0;

        // Example: a ZWidth of 1 puts the override target at ±1.3.
        if(ZOverride == 1)
        {
            TrgZPos = CC.ZWidth * 1.3f;
        }else
            if (ZOverride == 2)
        {
            TrgZPos = -CC.ZWidth * 1.3f;
        }
        else {
        
            TrgZPos = CC.TrgZPos;
        }

        if (acceptInput)
        {
            float nowTime = Time.realtimeSinceStartup;
            float InChangeStep = GameInfo.TimeFlow;
            // Steps toward the target by the smoothing curve's value at the remaining gap, scaled
            // by GameInfo.TimeFlow rather than frame time.
            if (CurrentZPos - TrgZPos < 0) {
                CurrentZPos += CC.ZSmooth.Evaluate(Mathf.Abs(CurrentZPos - TrgZPos)) * InChangeStep;
            }
            else { CurrentZPos -= CC.ZSmooth.Evaluate(Mathf.Abs(CurrentZPos - TrgZPos)) * InChangeStep;
            }

            TemprealTime = nowTime;
        }
        // The offset is along the rail's local z. The sub controller and camera pivot follow it
        // even while input is blocked.
        Vector3 PosCoord = transform.TransformPoint(0, 0, CurrentZPos);
        CST.eulerAngles = CST.eulerAngles.SetY(transform.eulerAngles.y - 90);
        CST.position = CST.position.SetX(PosCoord.x).SetZ(PosCoord.z);
        CamPivot.localPosition = CamPivot.localPosition.SetZ(CurrentZPos);
        SC.CharacterZPos = TrgZPos;
    }
}
