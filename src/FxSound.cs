/*
 * Serializable set of audio clips for pickups, shouts, resurrection, power-ups, and looping magnet
 * and wind sounds; it holds no logic.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class FXSound
{
	public AudioClip Pickup_Soul;

	public AudioClip[] GolemShouts;

	public AudioClip RessurectChoir;

	public AudioClip MagnetSound;

	public AudioClip ShieldSound;

	public AudioClip SpeedBoostSound;

	public AudioClip MagnetLoopSound;

	public AudioClip WindLoopSound;

	public AudioClip PickUp;

	public FXSound()
	{
	}
}
