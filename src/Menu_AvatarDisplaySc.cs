/*
 * Cross-fades the menu avatar's material to the active character's texture whenever that character
 * changes, but only while no session is running. Each frame the last seen character is compared
 * with the reader's active one. On a change, AnimateTo puts the new texture in _BlendTex, and
 * UpdateAnimation eases _Blend toward 1. When the fade completes, the new texture is copied into
 * _MainTex and the blend is reset.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("ForTheCrown/MenuScripts/Menu_AvatarDisplaySc")]
public class Menu_AvatarDisplaySc : MonoBehaviour {
	private Material myMat;
	private Core_CharacteReaderSc CR;
	private int CurrentCharacter = -1;
	private bool ActiveAnim;
	private float Blend = 0;
	private Texture2D trgTex;

	public void Start () {
		myMat = transform.renderer.material;
		CR = GameObject.Find("CharacterReader").GetComponent<Core_CharacteReaderSc>();
	}

	public void Update () {
		if (!GameInfo.SessionInProgress) {
			CheckLastCharacter();
			UpdateAnimation();
		}
	}

	public void CheckLastCharacter () {
		if (CurrentCharacter != CR.ActiveChar) {
			CurrentCharacter = CR.ActiveChar;
			AnimateTo(CR.GetCharTexture(CR.ActiveChar));
		}
	}

	public void AnimateTo(Texture2D newTex) {
		Blend = 0;
		// If a previous fade is still running, its target is committed to _MainTex first, so the
		// new fade starts from it.
		if (trgTex)
			myMat.SetTexture("_MainTex", trgTex);
		trgTex = newTex;
		myMat.SetTexture("_BlendTex", newTex);
		ActiveAnim = true;
	}

	public void ChangeTo(Texture2D newTex) {
		Blend = 0;
		trgTex = newTex;
		myMat.SetTexture("_MainTex", newTex);
	}

	public void UpdateAnimation() {
		if (ActiveAnim) {
			// The lerp only approaches 1, so the 0.96 threshold is what ends the fade, after
			// roughly 0.65 s.
			Blend = Mathf.Lerp(Blend, 1, Time.deltaTime * 5);
			if (Blend > 0.96f) {
				Blend = 0;
				ActiveAnim = false;
				myMat.SetTexture("_MainTex", trgTex);
			}
		}
		myMat.SetFloat("_Blend", Blend);
	}
}
