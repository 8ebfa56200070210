/*
 * A boost slot button on the menu camera. A tap raises Active, and a filled slot can be dragged
 * upward to clear it. Start gathers its references over several frames. A press begins on a
 * collider hit only while the in-run purchase menu is closed and buttons are not blocked. Once the
 * pointer moves far enough on a slot holding a boost, the button follows it. On release, a button
 * more than 0.1 above its start clears that slot and asks the main menu to rebuild; otherwise it
 * snaps back. A cancel icon fades in during the drag and fades out afterwards.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[AddComponentMenu("Menu/BoostBuildBtn")]
[RequireComponent (typeof(BoxCollider))]
public class Menu_BoostBuildBtn : MonoBehaviour {
	private Camera GuiCam;
	private Vector2	MouseStart;
	private bool MouseMovement;
	public bool Pressed;
	public bool Active;
	private Vector3 IniPos;
	public int BoostLink;
	public Transform MyIcon;
	private Renderer cancelIcon;
	private float cancelIconAnim;
	private Core_CharacterControllerSc CC;
	private Gui_InRunInappSc IM;

	public IEnumerator Start() {
		// Update reads the cancel icon from the first frame on.
		cancelIcon = transform.FindChild("Boost_Cancel").renderer;
		yield return null;
		IniPos = transform.position;
		GuiCam = GameObject.Find("Menu Camera").camera;
		yield return null;
		cancelIcon.transform.parent = transform.parent;
		CC = GameObject.Find("CharacterController").GetComponent<Core_CharacterControllerSc>();
		IM = GameObject.Find("MainM_RunInApp").GetComponent<Gui_InRunInappSc>();
	}

	public void Update () {
		// Active is a one-frame signal: it is set on release and cleared at the start of the next
		// Update.
		if (Active) {
			Active = false;
		}
		if (MyIcon) {
			MyIcon.position = transform.position;
			MyIcon.localPosition = new Vector3(MyIcon.localPosition.x,transform.localPosition.y+0.1f,MyIcon.localPosition.z);
		}
		RaycastHit hit;
		if (Input.GetButtonDown("Fire1") && !IM.menuActive && !GameInfo.BtnBlock) {
			Ray ray = GuiCam.ScreenPointToRay(Input.mousePosition);
			if(collider.Raycast(ray, out hit, 100)) {
				Debug.DrawLine(ray.origin, hit.point);
				Pressed = true;
				MouseStart = Input.mousePosition;
				MouseMovement = false;
			}
		}
		if (Pressed) {
			// A squared distance over 1000 means the pointer has moved about 31.6 pixels; an empty
			// slot never enters drag mode.
			if ((MouseStart - (Vector2)Input.mousePosition).sqrMagnitude > 1000) {
				//Cancel
				if (CC.ActiveBoostPowers[BoostLink] != BoostPower.None) {
					MouseMovement = true;
				}
			}
		}
		if (MouseMovement) {
			var mp = GuiCam.ScreenToWorldPoint(Input.mousePosition);
			var posX = transform.position;
			// Each axis eases toward the pointer's world position at a rate of deltaTime times 15.
			posX.x = Mathf.Lerp(transform.position.x, mp.x, Time.deltaTime * 15);
			transform.position = posX;
			var posY = transform.position;
			posY.y = Mathf.Lerp(transform.position.y, mp.y, Time.deltaTime * 15);
			transform.position = posY;
		}
		
		if (Pressed && Input.GetButtonUp("Fire1")) {
			Pressed = false;
			Ray r = GuiCam.ScreenPointToRay(Input.mousePosition);
			if (!MouseMovement && collider.Raycast(r, out hit, 100)) {
				Active = true;
			}
			
			if (MouseMovement) {
				// Only an upward drag counts as a cancel. A release close to the start still
				// activates the button if the pointer is over it.
				if (transform.position.y - IniPos.y > 0.1f) {
					CC.ActiveBoostPowers[BoostLink] = BoostPower.None;
					GameObject.Find("MenuControl").GetComponent<Menu_MainSc>().UpdateBoostBuild();
				}
				else if (collider.Raycast(r, out hit, 100)) {
					Active = true;
				}
				MouseMovement = false;
				transform.position = IniPos;
			}
		}
		if (MouseMovement) {
			cancelIconAnim = Mathf.Lerp(cancelIconAnim, 1, Time.deltaTime *3);
		}
		// The fade-out stops updating below 0.00001, so the value settles near zero instead of
		// shrinking forever.
		if (!MouseMovement && cancelIconAnim > 0.00001f) {
			cancelIconAnim = Mathf.Lerp(cancelIconAnim, 0, Time.deltaTime * 6);
		}
		// The icon is hidden below 0.01 rather than drawn with an almost invisible blend.
		if (cancelIconAnim > 0.01f && !cancelIcon.renderer.enabled) {
			cancelIcon.renderer.enabled = true;
		} else if (cancelIconAnim < 0.01f && cancelIcon.renderer.enabled ) {
			cancelIcon.renderer.enabled = false;
		}
		if (cancelIconAnim > 0.001f && cancelIconAnim < 1) {
			cancelIcon.renderer.material.SetFloat("_Blend", cancelIconAnim);
		}
	}
}
