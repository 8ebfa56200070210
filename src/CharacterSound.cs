/*
 * Serializable set of per-character audio clip arrays for jumping, landing and slipping in normal
 * and morphed form, plus a single morph clip.
 */
using System;

using System.Xml.Serialization;

using UnityEngine;

[System.Serializable]
public class CharacterSound
{
	public AudioClip[] Jump;

	public AudioClip[] Land;

	public AudioClip[] Slip;

	public AudioClip[] MorphJump;

	public AudioClip[] MorphLand;

	public AudioClip[] MorphSlip;

	public AudioClip Morph;
}
