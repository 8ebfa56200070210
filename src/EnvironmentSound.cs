/*
 * Serializable set of audio clips for one environment: footsteps for the normal and morphed
 * states, a list of hit sounds, and slide and turn sounds.
 */
using System;
using UnityEngine;

[Serializable]
public class EnvironmentSound
{
	public AudioClip Footsteps;
	public AudioClip FootstepsMorph;
	public AudioClip[] Hits;
	
	
	
	public AudioClip Slide;
	
	public AudioClip Turn;
	
	
}
