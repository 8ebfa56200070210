/*
 * Handles a two-button popup by polling the buttons' Active flags each frame. Button 0 just closes
 * the popup. Button 1 broadcasts the connect message to InAppControl and its children, then closes
 * the popup.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class GSPConnectPopupSc : MonoBehaviour
{
	private PopUpControlSc PopC;

	private Core_SesStatControlSc SSC;

	public Menu_BtnPopSc[] Btns;

	public GSPConnectPopupSc()
	{
	}

	public void Start()
	{
		PopC = (PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc));
		SSC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
	}

	public void Update()
	{
		BtnUpdate();
	}

	public void BtnUpdate()
	{
		// Each flag is cleared before acting so that a single press is handled only once.
		if (Btns[0].Active)
		{
			Btns[0].Active = false;
			StartCoroutine_Auto(PopC.ClosePopUp());
		}
		if (Btns[1].Active)
		{
			Btns[1].Active = false;
			GameObject.Find("InAppControl").BroadcastMessage("ConnectToPlaySertivce");
			StartCoroutine_Auto(PopC.ClosePopUp());
		}
	}

	public void Main()
	{
	}
}
