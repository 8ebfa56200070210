/*
 * Grants a one-time gem reward for a promotion. RewardCollect plays a click sound, calls Close and
 * then _rewardCollect. _rewardCollect closes the popup and adds 5 gems only while a persisted
 * per-bundle key is still 0, then disables the component in every case.
 */
using UnityEngine;
using UnityEngine.UI;
public class CrossPromoMultiplayerSc : MonoBehaviour {
	PopUpControlSc PopC;
	Core_SesStatControlSc SSC;


	public Canvas myCanvas;

	public Image promo;
	public Sprite[] promos;

	public bool[] show_back_up;

	string bundle="com.torritix.spiritrunonline";

	public Text statusTest;

	public RectTransform downloadBtn;

	public RectTransform collectBtn;

	public GameObject back_up;
	public GameObject reward;

	public bool isFirstShow;
	public bool canCollect;
	public bool isinstalled;

	void Start () {
		Debug.LogError (gameObject.name);
		PopC = (PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc));
		SSC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
	}

	public void Close() 
	{
	}
	public void OpenGame() {
	}
	public void RewardCollect() 
	{
		Sound.PlayBtnClick();
		Close();
		_rewardCollect();
	}

	public void _rewardCollect(){
		// The key is built from the bundle string, so the reward is tracked once per bundle across
		// sessions.
		if(PlayerPrefs.GetInt ("cp" + bundle, 0)==0){
			StartCoroutine(PopC.ClosePopUp());
			SSC.AddGemsFromfaceBookLike(5);
			PopC.MMSc.BuyParticleAnim ();
			PlayerPrefs.SetInt("cp"+bundle,1);
			//animation eye also
			PlayerPrefs.SetInt("i"+bundle,1);
			PlayerPrefs.Save();
		}
		canCollect=false;
		// Runs on repeat calls too, so a second collect grants nothing but still disables the
		// component.
		enabled = false;
	}

	public void ShowGiftSuccsedPopUp(){
		// The popup is located by its instance name; each text is set only if that object exists.
		if(GameObject.Find("PopUpMesh_CustomGiftGem(Clone)")!=null){
			GameObject.Find("PopUpMesh_CustomGiftGem(Clone)").transform.FindChild("Pop_Text").GetComponent<TextMesh> ().text = Singleton<LocalizationController>.Instance.GetStr("PROMO_RECEIVE");
			GameObject.Find("PopUpMesh_CustomGiftGem(Clone)").transform.FindChild("Pop_Text2").GetComponent<TextMesh> ().text = Singleton<LocalizationController>.Instance.GetStr("5_GEMS");
		}
	}

	public void CheckInstalled(){
	}

	void Update () {
	}
}
