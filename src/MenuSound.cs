/*
 * Groups the audio clips used by the main menu into one serializable set of fields.
 */
using System;
using UnityEngine;

[AddComponentMenu ("ForTheCrown/AudioGroup/MainMenu")]
[Serializable]
public class MenuSound {
	public AudioClip ScoreStart;
	public AudioClip BtnSound;
	public AudioClip PopUp;
	public AudioClip InAppMini;
	public AudioClip RunIntro;
	public AudioClip RunOutro;
}
