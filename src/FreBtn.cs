/*
 * Drives a popup with three buttons that are polled each frame through their Active flags, and
 * closes the popup through PopUpControlSc. Controllers are found by scene object name in Start,
 * and again in OnEnable if still missing, because OnEnable runs before Start on the first enable.
 * The third button sits lower when no rewarded video is loaded, and it closes the popup only when
 * one is loaded.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class FreBtn : MonoBehaviour
{
	private PopUpControlSc PopC;

	private Core_SesStatControlSc SSC;

	private Menu_MainSc mMenu;

	public Menu_BtnPopSc[] Btns;

	public int gemsCost = 1;

	public TextMesh gemsCostTextmesh;

	public TempPauseBtn tempPauseBtn;

	public Vector3 tmpLocapos;

	public FreBtn()
	{
	}

	public void Start()
	{
		PopC = (PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc));
		SSC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
		mMenu = (Menu_MainSc)GameObject.Find("MenuControl").GetComponent(typeof(Menu_MainSc));
	}

	public void OnEnable()
	{
		if (!PopC)
		{
			PopC = (PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc));
		}
		if (!SSC)
		{
			SSC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
		}
		if (!mMenu)
		{
			mMenu = (Menu_MainSc)GameObject.Find("MenuControl").GetComponent(typeof(Menu_MainSc));
		}
		// Btns needs at least three entries, because indices 0, 1 and 2 are used directly.
		tmpLocapos = Btns[1].transform.localPosition;
		tmpLocapos.y = -0.005f;
		Btns[1].transform.localPosition = tmpLocapos;
		tmpLocapos = Btns[2].transform.localPosition;
		tmpLocapos.y = !Singleton<CommercialController>.Instance.isRewardedVideoAdvertisementLoaded ? -0.2f : -0.005f;
		Btns[2].transform.localPosition = tmpLocapos;
	}

	public void Update()
	{
		BtnUpdate();
	}

	public void BtnUpdate()
	{
		tmpLocapos = Btns[2].transform.localPosition;
		tmpLocapos.y = !Singleton<CommercialController>.Instance.isRewardedVideoAdvertisementLoaded ? -0.2f : -0.005f;
		Btns[2].transform.localPosition = tmpLocapos;
		// When the parent holds more than one child, its first child is hidden on every frame.
		if (transform.parent.childCount > 1)
		{
			transform.parent.GetChild(0).gameObject.SetActive(false);
		}
		if (Btns[0].Active)
		{
			Btns[0].Active = false;
			MakeCloseCurrentWindow();
		}
		// Because of the else if, when buttons 1 and 2 are both active in the same frame, only
		// button 1 is handled and button 2 stays pending until the next frame.
		if (Btns[1].Active)
		{
			Btns[1].Active = false;
			MakeCloseCurrentWindow();
			OpenOfferWall();
		}
		else if (Btns[2].Active)
		{
			Btns[2].Active = false;
			if (Singleton<CommercialController>.Instance.isRewardedVideoAdvertisementLoaded)
			{
				MakeCloseCurrentWindow();
			}
		}
	}

	public void OpenOfferWall()
	{
	}

	public void MakeCloseCurrentWindow()
	{
		StartCoroutine_Auto(PopC.ClosePopUp());
	}

	public void Main()
	{
	}
}
