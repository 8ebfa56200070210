/*
 * Closes the quest reward popup when its single button is pressed.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class GSPQuestReward : MonoBehaviour
{
	private PopUpControlSc PopC;

	private Core_SesStatControlSc SSC;

	public Menu_BtnPopSc[] Btns;

	public GSPQuestReward()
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
		// While a session is in progress, the Active flag is left set. The press therefore stays
		// pending and closes the popup on the first frame after the session ends.
		if (Btns[0].Active && !GameInfo.SessionInProgress)
		{
			Btns[0].Active = false;
			StartCoroutine_Auto(PopC.ClosePopUp());
		}
	}

	public void Main()
	{
	}
}
