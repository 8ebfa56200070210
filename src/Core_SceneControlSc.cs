/*
 * Sets up the game scene and then drives it each frame, in time with the main menu and the
 * session-stats component. Start looks up the scene objects by name, publishes them through
 * GameInfo statics and caches its own references, then launches GameIni and the main-menu
 * coroutine. A run goes PreActivateSession, then ActivateGameSession, then DeactivateSession. Each
 * stage calls the generator, the character controllers, the GUI and the stat component in a set
 * order. Update keeps Time.timeScale, the force-road effect and the advertisement polling current
 * while GameInfo.SessionInProgress gates the session work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Core_SceneControlSc : MonoBehaviour {

	public	Transform	PlayerT;
	public	bool		DisplayRails	= false;
	public	float		Coin_PickUpDistance;
	public	float		Coin_AnimTime;


	private	GameObject	GameCam;
    private Core_PoolSc PC;
	private	Core_CharacterControllerSc	CC;
	private	Core_CharacterSubSc	CSC;
	private	Core_GuiControlSc	GuiC;	
	private	Core_GeneratorSc	GC;
	private	Core_SesStatControlSc	SST;
	private	Core_CoinControlSc	CoinC;
	private	Core_CharacteReaderSc	CR;	
	private	Core_ObjectiveTrackerSc	OT;	
	private	Core_TutorialControlSc	TC;	
	private	Core_LevelControlSc	LC;	
	
	private GameObject	MenuCam;

	private	Menu_BackPlateConfigSc	MB;
	private	Menu_StatMenuSc	MS;	
	private	Menu_MainSc		MM;
	
	
	public void	Start () {
		// GameInfo is filled first so that components reading these statics find them set once
		// this Start has run.
		GameInfo.Coin_AnimTime = Coin_AnimTime;
		GameInfo.Coin_PickUpDistance = Coin_PickUpDistance;		
		GameInfo.CoinControl = (Core_CoinControlSc)GameObject.Find("CoinControl").GetComponent(typeof(Core_CoinControlSc));
		GameInfo.PlayerT = PlayerT;
		GameInfo.GuiCamera = GameObject.Find("GuiCamera").camera;
		GameInfo.MainCamera = GameObject.Find("Main Camera").camera;
		GameInfo.CharT = GameObject.Find("CharacterSubController").transform;
		GameInfo.Pool = (Core_PoolSc)GameObject.Find("PoolControl").GetComponent(typeof(Core_PoolSc));
		GameInfo.PlayerSc = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
		GameInfo.PlayerSubSc = (Core_CharacterSubSc)GameObject.Find("CharacterSubController").GetComponent(typeof(Core_CharacterSubSc));		
		
        // The target frame rate and the sleep timeout below keep the device awake and paced for
        // play.
        Application.targetFrameRate = 60;

		PC = (Core_PoolSc)	GameObject.Find("PoolControl")			.GetComponent(typeof(Core_PoolSc));
		CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController")	.GetComponent(typeof(Core_CharacterControllerSc));
		CSC = (Core_CharacterSubSc)GameObject.Find("CharacterSubController")	.GetComponent(typeof(Core_CharacterSubSc));
		GuiC = (Core_GuiControlSc)GameObject.Find("GameGui")			.GetComponent(typeof(Core_GuiControlSc));
		
		GC = (Core_GeneratorSc)GameObject.Find("GeneratorControl")			.GetComponent(typeof(Core_GeneratorSc));
		SST = (Core_SesStatControlSc)transform			.GetComponent(typeof(Core_SesStatControlSc));
		CoinC = (Core_CoinControlSc)GameObject.Find("CoinControl")			.GetComponent(typeof(Core_CoinControlSc));
		CR = (Core_CharacteReaderSc)GameObject.Find("CharacterReader")			.GetComponent(typeof(Core_CharacteReaderSc));		
		OT = (Core_ObjectiveTrackerSc)GameObject.Find("ObjectivesTracker")		.GetComponent(typeof(Core_ObjectiveTrackerSc));
		TC = (Core_TutorialControlSc)GameObject.Find("TutorialControl")		.GetComponent(typeof(Core_TutorialControlSc));
		LC = (Core_LevelControlSc)GameObject.Find("SceneControl")		.GetComponent(typeof(Core_LevelControlSc));
		// GameCam is kept as a GameObject so that ActivateGameSession can turn on its camera
		// component when a run starts.
		GameCam = GameObject.Find("Main Camera");
		MenuCam = GameObject.Find("Menu Camera");
		
		Transform MenuControl = GameObject.Find("MenuControl").transform;
		
		MB = (Menu_BackPlateConfigSc)MenuControl		.GetComponent(typeof(Menu_BackPlateConfigSc));
		MS = (Menu_StatMenuSc)MenuControl		.GetComponent(typeof(Menu_StatMenuSc));
		MM = (Menu_MainSc)MenuControl		.GetComponent(typeof(Menu_MainSc));
        GameInfo.MainMenu = MM;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;



        Singleton<CommercialController>.Instance.Initialize();
        
        StartCoroutine(GameIni());

        // The menu counters are seeded from the stored encoded totals, defaulting to 0. The "n0"
        // format shows whole numbers with group separators, for example 12345 as "12,345" under an
        // English culture.
        MM.lastSouls = IntEnc.DeSerializeFromStr("Player_Souls", 0).GetValue();
        MM.lastGems = IntEnc.DeSerializeFromStr("Player_Gems", 0).GetValue();
        MM.SoulDisplayElements[0].text = MM.lastSouls.ToString("n0");
        MM.SoulDisplayElements[1].text = MM.lastGems.ToString("n0");
        StartCoroutine(MM.IniMainMenuScene(false));
	}//START
	
	
	public void	Update(){
		
		
		UpdateTimeFlow();
		
		// Boost flags are copied from the player every frame, so GameInfo.ForceRoads starts from
		// the invincibility boost before the resurrection pulse can raise it.
		GameInfo.Coin_BoostMagnet = GameInfo.PlayerSc.Boost_Magnet;
		GameInfo.ForceRoads = GameInfo.PlayerSc.Boost_InviRun;
        
        // RessRoads is a one-shot flag: it is cleared here and turned into a force-road pulse of
        // strength 1.
        if (GameInfo.PlayerSc.RessRoads) {
            GameInfo.PlayerSc.RessRoads = false;
            resForceRoads = 1.0f;
        }
        if (resForceRoads > 0.0f) {
            if (LC.PlayerLevel == 1) {
                resForceRoads = 0.0f;
            }

            if (resForceRoads > GameInfo.ForceRoads) {
                GameInfo.ForceRoads = resForceRoads;
            }

            // The pulse decays by lerping toward 0 with factor deltaTime. At about 0.0167 per
            // frame it loses about 1.7% per frame and snaps to 0 below 0.01. Level 1 cancels it at
            // once.
            resForceRoads = Mathf.Lerp(resForceRoads, 0.0f, Time.deltaTime);
            if (resForceRoads < 0.01f) {
                resForceRoads = 0.0f;
            }
        }
        
        UpdateFirceRoadMat();
		
		if (DisplayRails){
			GameInfo.Debug_DisplayRails = true;
		}else{
			GameInfo.Debug_DisplayRails = false;
		}
        
        // The timer starts at 3, so the first advertisement request comes after a little over 2
        // seconds and then every 5 seconds.
        mCommercialRquestTimer += Time.deltaTime;
        if (mCommercialRquestTimer > 5.0f) {
            mCommercialRquestTimer = 0.0f;
            Singleton<CommercialController>.Instance.RequestAdvertisements();
        }
	}



    float resForceRoads = 0.0f;
    public Material ForceRoadMat;
    Color FRcolor;

    /// <summary>
    /// The base colour is read from the material only while the cached red channel is 0, that is,
    /// on first use. Alpha is clamp01(ForceRoads*0.5)*0.5: a ForceRoads of 1 gives 0.25, and 2 or
    /// more gives the cap of 0.5. The material changes only while ForceRoads is above 0.
    /// </summary>
    public void UpdateFirceRoadMat() {
        if (GameInfo.ForceRoads > 0.0f) {
            if (FRcolor.r == 0.0f) {
                FRcolor = ForceRoadMat.GetColor("_Color");
            }
            FRcolor.a = Mathf.Clamp01(GameInfo.ForceRoads * 0.5f) * 0.5f;
            ForceRoadMat.SetColor("_Color", FRcolor);
        }
    }
    
    
    
    
    /// <summary>
    /// Outside a session TimeFlow is forced to 1, and death clears slow motion. A TimeFlow of 1
    /// with a TimeSlowMo of 0.3 gives a timeScale of 0.7.
    /// </summary>
    public void	UpdateTimeFlow(){

		if (!GameInfo.SessionInProgress){
			GameInfo.TimeFlow = 1.0f;
		}
		
		if (CC.Dead){
			GameInfo.TimeSlowMo = 0.0f;
		}
		
		Time.timeScale = GameInfo.TimeFlow * (1.0f-GameInfo.TimeSlowMo);		
	}
	
	
	
	
	// ==================== GAME CONTROLS ========================
	
	
	public	IEnumerator	GameIni(){
		
		GameInfo.RVRessurect = true;
		
		PC.LoadTileDatabase();

		SST.UpdateCurrentStats();
		
		bool	isRunPromo = true;
		
		
		// With no stored "lastCharacter", GetInt returns 0, so character 0 loads.
		CR.LoadCharacter(PlayerPrefs.GetInt("lastCharacter"));


        ShaderWarmUpSc WarmUp = (ShaderWarmUpSc)GameObject.Find("ShaderWarmup").GetComponent(typeof(ShaderWarmUpSc));
        StartCoroutine(WarmUp.WarmUp());
        
        // A destroyed Unity object tests false, so this waits frame by frame until the warm-up
        // object is gone.
        while (WarmUp) {
            yield return 0;
        }

        CSC.AnimateGameStart();
        // Only the first launch plays the intro and records "InroDone". Later launches clean up
        // the intro system instead.
        if (PlayerPrefs.GetInt("InroDone") != 1) {
            PlayerPrefs.SetInt("InroDone", 1);
            StartCoroutine(((Menu_IntroControlSc)GameObject.Find("IntroSystem").GetComponent(typeof(Menu_IntroControlSc))).StartIntro());
        } else {
            PlayerPrefs.SetInt("IntroSuperDone", 1);
            ((Menu_IntroControlSc)GameObject.Find("IntroSystem").GetComponent(typeof(Menu_IntroControlSc))).Clean();
        }

        yield return new WaitForSeconds(0.85f);
        StartCoroutine(CSC.AnimateCharChangeIn());
	}
	
	
	public	IEnumerator	ActivateGameSession(){

		LC.NextLevelFix = false;
        StartCoroutine(MM.DeactivateMainMenu());		
		
		// Level 1 starts the tutorial before the session flag is raised.
		if (LC.PlayerLevel == 1){			
			TC.IniTutorial();
		}
		
		GameInfo.SessionInProgress = true;
		// Each run starts the player at this controller's position.
		GameInfo.PlayerT.position = transform.position;
				
		GameCam.camera.enabled = true;
		
		// The one-second wait comes before the run counter and the character session start.
		yield return new WaitForSeconds(1);
		

        PlayerPrefs.SetInt("GA_LevelRun", PlayerPrefs.GetInt("GA_LevelRun") + 1);
        ((AnalyticsSc)GameObject.Find("Analytics").GetComponent(typeof(AnalyticsSc))).ReportExperiment();


        StartCoroutine(CC.ActivateSession());	
		CSC.ActivateSubRun();
		

		// A finished third tutorial step shuts the tutorial down. If the tutorial is then
		// inactive, its animation and guide panel are hidden.
		if (PlayerPrefs.GetInt("Tut_3") == 1)	TC.DeactivateTutorial();		
		
		
		
		if (!TC.TutorialActive) {
            TC.TutAnimP.gameObject.SetActive(false);
            PlayPanelManager.instance.ShowGuidePanel(false);
        }

		// The GUI is activated one frame after the character session starts.
		yield return 0;
		
		GuiC.ActivateGameGui();

	}
	
	public	void	PreActivateSession(){	
		
		// Session stats are cleared before generation so that ScoreMulti is refreshed from the
		// boost data.
		SST.ClearSessionStats();
		GC.ActivateGen();
        Resources.UnloadUnusedAssets();
	}

	public	void	DeactivateSession(){
		DeactivateSession(false);
	}

    float mCommercialRquestTimer = 3.0f;

    public void DeactivateSession(bool SesQuit) {

        // The SessionInProgress guard makes repeated calls do nothing until the next session
        // starts.
        if (GameInfo.SessionInProgress) {
            GuiC.od_animActive = false;
            GuiC.od_blendAnim = 0;
            GuiC.od_root.SetActive(false); 
            StartCoroutine(((BlendControlSc)GameObject.Find("BlendControl").GetComponent(typeof(BlendControlSc))).AnimateSplashOut());
            GameInfo.SessionInProgress = false;

            Debug.Log("Session Deactivated");

            CoinC.CoinsForPlasement = 0;

            GC.DeactivateGen();
            CC.DeactivateSession();
            CSC.DeActivateSubRun();

            GuiC.DeactivateGameGui();

            // Stats are processed and saved after the generator, the character and the GUI are
            // shut down. Objective progress is updated last.
            SST.ProcessSessionStats();
            OT.UpdateProgress();

            // A quit shows an interstitial and opens the menu with false, while a normal end opens
            // it with true.
            if (SesQuit) {

                GuiC.resG.ShowInterstitial(0.0f);

                StartCoroutine(MM.IniMainMenuScene(false));
            } else {


                StartCoroutine(MM.IniMainMenuScene(true));
            }
            Sound.StopAllLoops();
        }
    }
	

	
	public	void	IniStatMenu(){}
	
	public	void	Main(){}
}
