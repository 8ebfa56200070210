using UnityEngine;

/// <summary>
/// The share-screenshot menu of the death screen, shown together with the revive-by-video
/// button. deathType is the TriggerType of the last death.
/// </summary>
public class ScreenShotMenu : MonoBehaviour
{
	public int deathType;

	public void MakeScreenShootMenu(bool show)
	{
		this.gameObject.SetActive(show);
	}
}
