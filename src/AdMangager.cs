using UnityEngine;

/// <summary>
/// Scene object with the ad delays (the delay argument of AdTool.ShowAdAndVideoDelay) and the
/// Core_InAppControlSc of "InAppControl".
/// </summary>
public class AdMangager : MonoBehaviour
{
	public static AdMangager Instance { get; private set; }

	public Core_InAppControlSc InAppControl;

	// Main menu, pause and play panel.
	public float mainmdelaytime;
	// Game over.
	public float overdelaytime;
	// Compared with AdDelayTime in the pause menu.
	public float pausedelaytime;
	// Exit panel.
	public float exitdelaytime;

	void Awake()
	{
		Instance = this;
		if (InAppControl == null)
		{
			InAppControl = (Core_InAppControlSc)GameObject.Find("InAppControl").GetComponent(typeof(Core_InAppControlSc));
		}
	}
}
