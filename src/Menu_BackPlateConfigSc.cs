/*
 * Builds the menu backdrop under a new holder object parented to this one. It creates two slide
 * plates loaded from Resources, pinned to the top and bottom edges of the menu camera's view, and
 * one back plate placed behind them. IniMenuBackPlate creates all of these. DestroyMenuBackPlate
 * removes them together by destroying the holder, so it relies on IniMenuBackPlate having run
 * first.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("ForTheCrown/MenuScripts/MenuBackPlateConfig")]
[Serializable]
public class Menu_BackPlateConfigSc : MonoBehaviour {
	public Transform[] BackPlateSlide;
	private Camera GuiCam;
	public float BackSlideScale;
	public float BackSlideMoveUp;
	public float BackSlideMoveDown;
	public Transform BackPlate;
	public float BackPlateScale;
	private Transform MenuTrans;

	public void IniMenuBackPlate() {
		GuiCam = GameObject.Find("Menu Camera").camera;
		MenuTrans = new GameObject().transform;
		MenuTrans.parent = transform;
		MenuTrans.position = new Vector3(0,0,0);
		BackPlateSlide = new Transform[2];
		// Each slide is set to local z 1, rotated 270 about x, mirrored on x, parented to the
		// holder and then scaled uniformly by BackSlideScale.
		for (var i = 0; i < 2;i++) {
			BackPlateSlide[i] = (Transform)Instantiate(Resources.Load("Menu/BackPlate_Slide", typeof(Transform)));
			BackPlateSlide[i].localPosition = Vector3.zero;
			 var pos = BackPlateSlide[i].localPosition;
			 pos.z = 1;
			 BackPlateSlide[i].localPosition = pos;
			 var rot = BackPlateSlide[i].localEulerAngles;
			 rot.x = 270;
			 BackPlateSlide[i].localEulerAngles = rot;
			 var sc = BackPlateSlide[i].localScale;
			 sc.x = -1;
			 BackPlateSlide[i].localScale = sc;
			BackPlateSlide[i].parent = MenuTrans;
			BackPlateSlide[i].name ="Menu BackSlide";
			BackPlateSlide[i].localScale =BackPlateSlide[i].localScale * BackSlideScale;
		}
		// Negating the z scale flips the bottom slide relative to the top one.
		var SSclaeF = BackPlateSlide[1].localScale;
		SSclaeF.z = -1 * BackSlideScale;
		BackPlateSlide[1].localScale = SSclaeF;
		// Viewport (0,0) is the camera's bottom-left corner and (0,1) its top-left, both at depth
		// 1.
		BackPlateSlide[1].position = GuiCam.ViewportToWorldPoint(new Vector3(0,0,1));
		BackPlateSlide[0].position = GuiCam.ViewportToWorldPoint(new Vector3(0,1,1));
		
		// Translate works in local space by default, so these offsets follow each plate's rotated
		// forward axis.
		BackPlateSlide[0].Translate(Vector3.forward * BackSlideMoveUp);
		BackPlateSlide[1].Translate(Vector3.forward * BackSlideMoveDown);
		 BackPlate = (Transform)Instantiate(Resources.Load("Menu/BackPlate", typeof(Transform)));
		BackPlate.localPosition = Vector3.zero;
		BackPlate.parent = MenuTrans;
		BackPlate.name = "BackPlate";
		BackPlate.localEulerAngles = new Vector3(90,180,0);
		BackPlate.localScale = new Vector3(BackPlateScale,BackPlateScale,BackPlateScale);
		// A depth of 1.5 puts the back plate farther from the camera than the slides at depth 1.
		BackPlate.position = GuiCam.ViewportToWorldPoint(new Vector3(0,1,1.5f));
	}

	public void DestroyMenuBackPlate () {
		Destroy(MenuTrans.gameObject);
	}
}
