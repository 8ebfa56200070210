/*
 * A menu button that turns a click on its collider into a one-frame Active flag and plays the
 * click sound. A press begins when Fire1 goes down over the collider, seen through the menu camera
 * or OverrideCam if one is set. Moving the pointer more than about 70.7 pixels (squared distance
 * 5000) marks the press as a drag. Releasing over the collider without a drag activates the
 * button. Escape also activates it when ActiveByQuitBtn is set.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("ForTheCrown/MenuScripts/MenuBtnPop")]
[RequireComponent (typeof(BoxCollider))]
public class Menu_BtnPopSc : MonoBehaviour {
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
			Ray ray = GuiCam.ScreenPointToRay(Input.mousePosition);
			if(collider.Raycast(ray, out hit, 100)) {
				Debug.DrawLine(ray.origin, hit.point);
				Pressed = true;
				MouseStart = Input.mousePosition;
				MouseMovement = false;
			}
		}
		if (Pressed) {
			if ((MouseStart - (Vector2)Input.mousePosition).sqrMagnitude > 5000) {
				MouseMovement = true;
			}
		}
		// A drag leaves Pressed set, because this branch is skipped when MouseMovement is true.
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
