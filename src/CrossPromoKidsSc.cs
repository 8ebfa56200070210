/*
 * Shows a promotion popup whose contents depend on a persisted show counter that Start reads and
 * increments. From the second showing on, the PaidVariants objects are shown and the reward path
 * in OpenGame is enabled; on the first showing the FreeVariants objects are shown instead.
 * OpenGame closes the popup, opens a store page, grants gems in the reward case and persists a
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;
public class CrossPromoKidsSc : MonoBehaviour {

	PopUpControlSc PopC;
	Core_SesStatControlSc SSC;

	public bool isRewardVariand;

	public Canvas myCanvas;

	public GameObject[] PaidVariants;

	public GameObject[] FreeVariants;

	public Image img;
	public Sprite dog;

	void Start () {
	
		PopC = (PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc));
		SSC = (Core_SesStatControlSc)GameObject.Find ("SceneControl").GetComponent (typeof(Core_SesStatControlSc));
		myCanvas.worldCamera=(Camera)GameObject.Find ("Menu Camera").GetComponent (typeof(Camera));
		int times = PlayerPrefs.GetInt ("ShowPromoKidsTimes", 0);
		PlayerPrefs.SetInt ("ShowPromoKidsTimes", times + 1);

		// times is the count before this showing, so the first showing (0) is free and every later
		// one is the reward variant.
		isRewardVariand = times >= 1;

		if (isRewardVariand) {
			for (int i = 0; i < PaidVariants.Length; i++) {
				PaidVariants [i].SetActive (true);
			}
			for (int i = 0; i < FreeVariants.Length; i++) {
				FreeVariants [i].SetActive (false);
			}
		}else{
			for (int i = 0; i < PaidVariants.Length; i++) {
				PaidVariants [i].SetActive (false);
			}
			for (int i = 0; i < FreeVariants.Length; i++) {
				FreeVariants [i].SetActive (true);
			}
		}


	}
	

	public void Close() 
	{
		StartCoroutine(PopC.ClosePopUp());
	}
	public void OpenGame() {
		StartCoroutine(PopC.ClosePopUp());
		// The link's campaign suffix depends only on whether img currently shows the dog sprite;
		// any other sprite gives the other suffix.
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.torritix.creatureseekers&utm_source=cross-promo&utm_medium=link&utm_campaign=SpiritRun_"+(img.sprite==dog?"dog":"tiger"));
		Close();
		//give rewards
		if(isRewardVariand){
		SSC.AddGemsFromfaceBookLike(2);
		//popupFinal text 
		PopC.DelayCallPopUp(11,0.5f,"Pop_Text2", "2 " + Singleton<LocalizationController>.Instance.GetStr("GEMS_ID_IN_RECIVE_POPUP"));
		}	
		// Saved whether or not a reward was given.
		PlayerPrefs.SetInt("CreatureSeekers",1);
		PlayerPrefs.Save();
	}
}
