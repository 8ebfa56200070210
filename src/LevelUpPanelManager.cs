/*
 * Drives the level-up UI. It toggles the main panel, shows a confirmation panel with one
 * description per reached level, and switches on reward slots in fixed patterns. Each slot is
 * filled with an icon, a count and localized text. The button handler either closes the
 * confirmation or starts the game through the main menu.
 */
using UnityEngine;

public class LevelUpPanelManager :MonoBehaviour {

	/// <summary>
	/// Only the first instance to run Awake becomes the shared instance; later ones keep running
	/// but never replace it.
	/// </summary>
	public static LevelUpPanelManager instance;

	public GameObject levelUpPanel;
	public bool initIsActive = false;
	public GameObject SureLvupPanel;

	public GameObject[] nextRewards;


	public GameObject[] describe;

	void Awake () {
		if ( instance == null ){
			instance = this ;
				}
		

		// Applies the inspector default, so the panel starts shown or hidden as configured.
		showLevelUpPanel(initIsActive);

	}

	//开关界面
	public void showLevelUpPanel(bool isshow){
		if(isshow)
			levelUpPanel.SetActive(true);
		else
			levelUpPanel.SetActive(false);
		}

	/// <summary>
	/// Button names not listed below still play the click sound but do nothing else.
	/// </summary>
	public void ButtonOnClick(string name){
		Sound.PlayBtnClick();
		switch(name){
		case "SureButton":
			SetSureLvupPanel(false,0);
			break;

		case "Nextbutton":
			((Menu_MainSc)GameObject.Find("MenuControl").GetComponent(typeof(Menu_MainSc))).StartBtnKlick();
			break;
			}
		
		}

	void OnEnable(){
		// Every time this object is enabled, all reward slots start hidden.
		SetNextRewards(-1);	
		}

	public void SetSureLvupPanel(bool isshow,int playlevel){
		SureLvupPanel.SetActive(isshow);
		if(isshow){
			for(int i=0;i<describe.Length;i++)
				describe[i].SetActive(false);
			// playlevel must be a valid index into describe. Exactly one description stays
			// visible.
			describe[playlevel].SetActive(true);
			}
		}

	public void SetNextRewards(int index){

		for(int i=0 ;i<nextRewards.Length; i++){
			nextRewards[i].SetActive(false);
			}
			

		if(index == -1 )
			return ;

		// The count picks a fixed slot layout: 1 shows slot 1 alone (the centre), 2 shows slots 0
		// and 2, and 3 shows all three. Any other value leaves every slot hidden.
		switch(index){
			case(1):
			nextRewards[1].SetActive(true);
			break;
			
			case(2):
			nextRewards[0].SetActive(true);
			nextRewards[2].SetActive(true);
			break;

			case(3):
			nextRewards[0].SetActive(true);
			nextRewards[1].SetActive(true);
			nextRewards[2].SetActive(true);
			
			break;
			}

		}

	public void SetNextRewardIcon(int index ,RevardTicket reward){//设置升级界面的各种图片以及数目
		
		// Each reward slot must have children named icon1, num (with numtext inside) and Text.
		Transform iconT = nextRewards[index].transform.FindChild("icon1");
		Transform numT = nextRewards[index].transform.FindChild("num");
		Transform textT = nextRewards[index].transform.FindChild("Text");

		Sprite sprite = Resources.Load<Sprite>("Texture2D/Main/SkillSprite/" + reward.TextureS );

		// If no sprite is found, the icon keeps whatever image it already had.
		if(sprite != null){
		iconT.GetComponent<UnityEngine.UI.Image>().sprite = sprite ;
			}
		
		numT.gameObject.SetActive(false);
		
		// The count badge appears only for levels above 1; 0 and 1 leave it hidden.
		if(reward.Level > 1){
			numT.gameObject.SetActive(true);
			numT.FindChild("numtext").GetComponent<UnityEngine.UI.Text>().text =reward.Level.ToString();
			}
		
		textT.GetComponent<UnityEngine.UI.Text>().text = Singleton<LocalizationController>.Instance.GetStr(reward.Description);

		}
	
	
	}
