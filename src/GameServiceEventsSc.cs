/*
 * Reacts to game-service events: it grants a quest reward, shows the quest-accepted popup, and
 * rebroadcasts reported events. Start must run first, because SSC and PopC are looked up there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class GameServiceEventsSc : MonoBehaviour
{
	private Core_SesStatControlSc SSC;

	private PopUpControlSc PopC;

	public GameServiceEventsSc()
	{
	}

	public void Main()
	{
	}

	public IEnumerator ProcessQuestReward(string Reward)
	{
		// Only one reward token is recognised. It adds 500 souls and 3 gems, opens popup 17, then
		// waits a frame before finding the cloned popup by name to set its text. Stats are saved
		// whether or not the token matched.
		if (Reward == "bG9s")
		{
			SSC.Cur_Souls += (IntEnc)500;
			SSC.Cur_Gems += (IntEnc)3;
			PopC.CallPopUp(17);
			yield return null;
			((TextMesh)GameObject.Find("PopUpMesh_QuestReward(Clone)").transform.FindChild("Pop_Text2").GetComponent(typeof(TextMesh))).text = Singleton<LocalizationController>.Instance.GetStr("500_SOULS_GEMS");
		}
		SSC.SaveCurrentStats();
		yield return null;
	}

	public void QuestAccepted()
	{
		PopC.CallPopUp(18);
	}

	public void ReportEvent(GSEventType type, int val)
	{
		// Receivers get the event type and value as a single KeyValuePair argument through an
		// inBroadcast_ReportEvent method on this object or its children.
		gameObject.BroadcastMessage("inBroadcast_ReportEvent", new KeyValuePair<GSEventType, int>(type, val));
	}

	public void Start()
	{
		SSC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
		PopC = (PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc));
	}
}
