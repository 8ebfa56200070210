/*
 * On any trigger entry, starts the player's Death coroutine on this object with its configured
 * trigger type.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class ObstacleTriggerSc : MonoBehaviour
{
	public TriggerType MyTriggerType;

	public void OnTriggerEnter()
	{
		base.StartCoroutine_Auto(GameInfo.PlayerSc.Death(this.MyTriggerType));
	}

	public void Main()
	{
	}
}
