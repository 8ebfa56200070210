/*
 * Runs the game's music fades and timed sound sequences through the static Sound helper. On start
 * it initializes Sound and loads the sound and music on/off flags from PlayerPrefs, setting both
 * to on the first time the game starts. Every frame it forwards Update to Sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class Core_SoundSc : MonoBehaviour {
	public CharacterSound[] CharactersSounds;
	public EnvironmentSound EnvironmentSounds;
	public FXSound FXSounds;
	public MenuSound MenuSounds;
	public AudioClip Music;
	public AudioClip MusicMenu;
	/// <summary>
	/// Raises music volume from 0 to 0.2 at 0.3 of the ramp per second, so the fade takes about 3.3
	/// s; the final assignment pins 0.2 after the last step overshoots.
	/// </summary>
	public IEnumerator AnimateMusicVolume() {
		float volumeAnim;
		Sound.MusicSource.volume = 0.0f;
		volumeAnim = 0.0f;
		while (volumeAnim < 1) {
			Sound.MusicSource.volume = Mathf.Lerp(0.0f, 0.2f, volumeAnim);
			volumeAnim += Time.deltaTime * 0.3f;
			yield return null;
		}
		Sound.MusicSource.volume = 0.2f;
		yield return null;
	}
	/// <summary>
	/// At 2 of the ramp per second this fade takes about 0.5 s.
	/// </summary>
	public IEnumerator AnimateMusicVolumeDown() {
		float volumeAnim;
		Sound.MusicSource.volume = 0.2f;
		volumeAnim = 0.0f;
		while (volumeAnim < 1) {
			Sound.MusicSource.volume = Mathf.Lerp(0.2f, 0.0f, volumeAnim);
			volumeAnim += Time.deltaTime * 2.0f;
			yield return null;
		}
		Sound.MusicSource.volume = 0.0f;
		yield return null;
	}
	public IEnumerator AnimateRunStart() {
		// The fade-down is not awaited, so music stops after 0.4 s, about 80% of the way through
		// the 0.5 s ramp.
		StartCoroutine_Auto(AnimateMusicVolumeDown());
		yield return new WaitForSeconds(0.4f);
		Sound.StopMusic();
		Sound.PlayRunStart();
		yield return new WaitForSeconds(0.4f);
		Sound.PlayMusic();
		yield return null;
	}
	public IEnumerator AnimteMenuTransition() {
		Sound.MenuTransition();
		yield return new WaitForSeconds(0.7f);
		Sound.PlayMenuMusic();
		StartCoroutine_Auto(AnimateMusicVolume());
		yield return null;
	}
	public void Main() {
	}
	public void Start() {
		Sound.IniSound();
		if (PlayerPrefs.GetInt("FirstStart") != 1) {
			PlayerPrefs.SetInt("FirstStart", 1);
			PlayerPrefs.SetInt("SounActive", 1);
			PlayerPrefs.SetInt("MusicActive", 1);
		}
		Sound.SounActive = PlayerPrefs.GetInt("SounActive") == 1;
		Sound.MusicActive = PlayerPrefs.GetInt("MusicActive") == 1;
	}
	public void Update() {
		Sound.Update();
	}
}
