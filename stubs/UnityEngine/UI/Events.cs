// Part of the headless stand-in of the Unity engine: UnityEngine.Events (UnityAction, UnityEvent) for
// Button.onClick. Listeners added at run time belong to the event object and are not copied by Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		[NonSerialized] List<UnityAction> calls;
		[NonSerialized] UnityEvent owner;

		List<UnityAction> Calls
		{
			get
			{
				if (calls == null || !ReferenceEquals(owner, this)) { calls = new List<UnityAction>(); owner = this; }
				return calls;
			}
		}

		public void AddListener(UnityAction call) { Calls.Add(call); }
		public void Invoke()
		{
			foreach (UnityAction a in Calls.ToArray()) a();
		}
	}
}
