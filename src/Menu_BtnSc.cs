/*
 * Turns a click on the button's collider into a one-frame Active flag and plays the click sound. A
 * press only starts when allowed: with InAppMenuBlock set, the in-run purchase menu must be
 * closed, and GameInfo.BtnBlock is overridden only during a session. A pointer move of more than
 * about 70.7 pixels from the press point cancels the click. Escape activates the button when
 * ActiveByQuitBtn is set.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("ForTheCrown/MenuScripts/MenuBtn")]
[RequireComponent (typeof(BoxCollider))]
public class Menu_BtnSc : MonoBehaviour {
	private Camera GuiCam;
	private Vector2	MouseStart;
	private bool MouseMovement;
	public bool Pressed;
	public bool Active;
	public bool ActiveByQuitBtn;
	public Camera OverrideCam;
	public bool InAppMenuBlock;
	private Gui_InRunInappSc IM;

	public void Start() {
		GuiCam = GameObject.Find("Menu Camera").camera;
		if (OverrideCam)
			GuiCam = OverrideCam;
		if (InAppMenuBlock)
			IM = GameObject.Find("MainM_RunInApp").GetComponent<Gui_InRunInappSc>();
	}

	public void Update () {
		if (Active) {
			Active = false;
		}
		RaycastHit hit;
		if (Input.GetButtonDown("Fire1")) {
			if (!InAppMenuBlock || !IM.menuActive) {
				// This reduces to: either buttons are not blocked, or a session is in progress.
				if (!GameInfo.BtnBlock || (GameInfo.BtnBlock && GameInfo.SessionInProgress)) {
					Ray ray = GuiCam.ScreenPointToRay(Input.mousePosition);
					if(collider.Raycast(ray, out hit, 100)) {
						Debug.DrawLine(ray.origin, hit.point);
						Pressed = true;
						MouseStart = Input.mousePosition;
						MouseMovement = false;
					}
				}
			}
		}
		if (Pressed) {
			if ((MouseStart - (Vector2)Input.mousePosition).sqrMagnitude > 5000) {
				MouseMovement = true;
			}
		}
		if (Pressed && Input.GetButtonUp("Fire1") && !MouseMovement) {
			Pressed = false;
			Ray r = GuiCam.ScreenPointToRay(Input.mousePosition);
			if (collider.Raycast(r, out hit, 100)) {
				Active = true;
				Sound.PlayBtnClick();
			}
		}
		if (ActiveByQuitBtn) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				Active = true;
				Sound.PlayBtnClick();
			}
		}
	}
}
