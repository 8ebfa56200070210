/*
 * Drives an Android quit-confirmation popup by polling two button flags every frame. The first
 * button or the Escape key closes the popup. The second button calls Application.Quit and also
 * starts the close coroutine.
 */
using Boo.Lang.Runtime;

using UnityEngine;

[System.Serializable]
public class AndroidQuitPop : MonoBehaviour
{
	private PopUpControlSc PopC;

	private Core_SesStatControlSc SSC;

	public Menu_BtnPopSc[] Btns;

	public void Start()
	{
		PopC = (PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc));
		SSC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
	}

	private void OnEnable()
	{
	}

	public void Update()
	{
		BtnUpdate();
	}

	public void BtnUpdate()
	{
		// Btns needs at least two entries. Each flag is cleared before it is acted on, so one
		// press is handled only once.
		if (Btns[0].Active || Input.GetKeyDown(KeyCode.Escape))
		{
			Btns[0].Active = false;
			StartCoroutine_Auto(PopC.ClosePopUp());
		}
		if (Btns[1].Active)
		{
			Btns[1].Active = false;
			// Application.Quit does nothing inside the editor, so there only the popup closes.
			Application.Quit();
			StartCoroutine_Auto(PopC.ClosePopUp());
		}
	}

	public void Main()
	{
	}
}
