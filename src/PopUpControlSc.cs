/*
 * Queues and shows menu pop-ups one at a time in front of the menu camera, over a darkening
 * backplate. CallPopUp adds a prefab index to a queue; Update starts the next entry only when no
 * pop-up is active or closing. SetPopUp spawns it and fades it in while blocking buttons, and
 * ClosePopUp fades it out, destroys it and unblocks buttons. A pop-up closes when its Pop_Btn sets
 * Active. Start must run before any call, as it creates the queue and finds the backplate and
 * camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PopUpControlSc : MonoBehaviour
{
	public Transform[] PopUpArray;
	public bool PopUpActive = false;

	Transform BlackPlate;
	Material BlackPlateMat;
	Renderer BlackPlateRen;
	Camera menuCamera;
	Transform menuCameraTr;

	/// <summary>
	/// Prefab indexes waiting to be shown, first in first out.
	/// </summary>
	List<int> PopList;

	Transform pop_activeTr;
	Menu_BtnPopSc pop_btn;
	List<Material> pop_Materials = new List<Material>();
	TextMesh pop_Text;
	TextMesh pop_Text2;
	float pop_amin = 0;

	public Menu_MainSc MMSc;

	public void Start()
	{
		BlackPlate = transform.FindChild("BlackPlate");
		BlackPlateRen = BlackPlate.renderer;
		BlackPlateMat = BlackPlateRen.material;
		menuCamera = GameObject.Find("Menu Camera").camera;
		menuCameraTr = menuCamera.transform;

		PopList = new List<int>();
	}

	public void CallPopUp(int index)
	{
		PopList.Add(index);
	}

	public int d_i;
	public string d_textMesh;
	public string d_text;

	/// <summary>
	/// Only one delayed request is stored: a second call before the first fires overwrites index
	/// and texts, and both timers then use the latest values.
	/// </summary>
	public void DelayCallPopUp(int index, float delay, string textMesh, string text)
	{
		d_i = index;
		d_textMesh = textMesh;
		d_text = text;
		Invoke("_delayCallEnd", delay);
	}

	void _delayCallEnd()
	{
		// Waits until no other pop-up is shown, closing or queued, so the text goes into this one.
		if (PopUpActive || ClosePopUpLock || PopList.Count > 0) { Invoke("_delayCallEnd", 0.1f); return; }
		// The second Update starts SetPopUp, which runs up to its first yield at once, so
		// pop_activeTr already refers to the new instance when the text is set.
		Update();
		CallPopUp(d_i);
		Update();
		((TextMesh)pop_activeTr.FindChild(d_textMesh).GetComponent(typeof(TextMesh))).text = d_text;
	}

	public IEnumerator SetPopUp(int index)
	{
		GameInfo.BtnBlock = true;

		if (PopUpArray.Length - 1 < index)
			Debug.LogError("PopUp: Nonexistent index call!");
		pop_activeTr = (Transform)Instantiate(PopUpArray[index]);
		pop_activeTr.parent = transform;
		// Placed 0.05 past the near clip plane, closer to the camera than the backplate at 0.1.
		pop_activeTr.position = menuCameraTr.TransformPoint(0, 0, menuCamera.nearClipPlane + 0.05f);

		pop_Materials = new List<Material>();
		if (pop_activeTr.FindChild("Pop_Btn")) 
			pop_btn = (Menu_BtnPopSc)pop_activeTr.FindChild("Pop_Btn").GetComponent(typeof(Menu_BtnPopSc));

		// Body, button and image materials are gathered so they fade together.
		pop_Materials.Clear();
		pop_Materials.Add(pop_activeTr.renderer.material);
		if (pop_activeTr.FindChild("Pop_Btn"))
			pop_Materials.Add(pop_activeTr.FindChild("Pop_Btn").renderer.material);
		if (pop_activeTr.FindChild("Pop_Image"))
			pop_Materials.Add(pop_activeTr.FindChild("Pop_Image").renderer.material);
		pop_Text = (TextMesh)pop_activeTr.FindChild("Pop_Text").GetComponent(typeof(TextMesh));
		if (pop_activeTr.FindChild("Pop_Text2"))
			pop_Text2 = (TextMesh)pop_activeTr.FindChild("Pop_Text2").GetComponent(typeof(TextMesh));

		Sound.PlayPopUp();

		PopUpActive = true;
		pop_amin = 0;
		pop_amin2 = 1;
		int _i = 0;
		foreach (Material _matforanim in pop_Materials)
		{
			pop_Materials[_i].SetFloat("_Blend", pop_amin);
			_i++;
		}

		if (pop_Text) { Color tempCol = pop_Text.color; tempCol.a = pop_amin; pop_Text.color = tempCol; }

		// At 3 per second the fade-in takes about a third of a second; the last step may pass 1.
		while (pop_amin < 1)
		{
			pop_amin += Time.deltaTime * 3;
			_i = 0;
			foreach (Material _matforanim in pop_Materials)
			{
				pop_Materials[_i].SetFloat("_Blend", pop_amin);
				_i++;
			}

			if (pop_Text)
			{ Color tempCol = pop_Text.color; tempCol.a = pop_amin; pop_Text.color = tempCol; }
			if (pop_Text2)
			{ Color tempCol = pop_Text2.color; tempCol.a = pop_amin; pop_Text2.color = tempCol; }

			yield return null;
		}

		yield return null;
	}

	public IEnumerator CloseLoad()
	{
		yield return new WaitForEndOfFrame();
		StartCoroutine(ClosePopUp());
	}
	
	/// <summary>
	/// Set while a close runs, so a second ClosePopUp started meanwhile exits without effect.
	/// </summary>
	bool ClosePopUpLock = false;
	float pop_amin2 = 1;
	public IEnumerator ClosePopUp()
	{
		if (!ClosePopUpLock)
		{
			ClosePopUpLock = true;

			// With more pop-ups queued, PopUpActive stays true during the fade so the backplate
			// stays dark.
			if (PopList.Count == 0)
				PopUpActive = false;
		}
		else
		{
			yield return null;
			yield break;
		}

		while (pop_amin2 > 0)
		{
			pop_amin2 -= Time.deltaTime * 3;
			int _i = 0;
			foreach (Material _matforanim in pop_Materials)
			{
				pop_Materials[_i].SetFloat("_Blend", pop_amin2);
				_i++;
			}

			if (pop_Text)
			{ Color tempCol = pop_Text.color; tempCol.a = pop_amin2; pop_Text.color = tempCol; }
			if (pop_Text2)
			{ Color tempCol = pop_Text2.color; tempCol.a = pop_amin2; pop_Text2.color = tempCol; }

			yield return null;
		}
		PopUpActive = false;
		pop_amin = 0;
		
		// Clearing the lock last lets Update start the next queued pop-up on a later frame.
		GameInfo.BtnBlock = false;
		if (pop_activeTr) Destroy(pop_activeTr.gameObject);
		pop_activeTr = null;
		pop_btn = null;
		pop_Materials = null;
		pop_Text = null;
		pop_Text2 = null;
		ClosePopUpLock = false;
		yield return null;
	}

	public void UpdatePopBtn()
	{
		if (PopUpActive)
			if (pop_btn)
				if (pop_btn.Active)
				{
					pop_btn.Active = false;
					StartCoroutine(ClosePopUp());
				}
	}

	public void Update()
	{
		// Queued pop-ups are started in order, a new one only after the current close has
		// finished.
		if (!PopUpActive && !ClosePopUpLock && PopList.Count > 0)
		{
			StartCoroutine(SetPopUp(PopList[0]));
			PopList.RemoveAt(0);
		}

		UpdateBackplate();
		UpdatePopBtn();
	}

	float blackplateAnim = 0;
	float backplateMaxDark = 0.5f;
	public void UpdateBackplate()
	{
		// Darkens toward 0.5 at rate 2.5 while a pop-up is active and clears toward 0 at rate 4
		// otherwise.
		if(PopUpActive)
			blackplateAnim = Mathf.Lerp(blackplateAnim, backplateMaxDark, Time.deltaTime * 2.5f);
		else
			blackplateAnim = Mathf.Lerp(blackplateAnim, 0, Time.deltaTime * 4);

		if (!(blackplateAnim <= 0.01f)) if (BlackPlateRen.enabled == false) BlackPlateRen.enabled = true;

		if (!(blackplateAnim >= 0.01f)) if (BlackPlateRen.enabled == true) BlackPlateRen.enabled = false;

		// The plate is turned to face the camera, flipped 180 degrees on x, and placed just past
		// the near clip plane.
		if (!(blackplateAnim <= 0.01f))
			if(!(blackplateAnim >= backplateMaxDark))
		{
			BlackPlate.rotation = menuCameraTr.rotation;
			BlackPlate.eulerAngles = new Vector3(
				BlackPlate.eulerAngles.x + -180, 
				BlackPlate.eulerAngles.y , 
				BlackPlate.eulerAngles.z
			);

			BlackPlate.position = menuCameraTr.TransformPoint(0, 0, menuCamera.nearClipPlane + 0.1f);
			BlackPlateMat.SetFloat("_Blend", blackplateAnim);
		}
	}

	public void Main()
	{
		
	}
}
