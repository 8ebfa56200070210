/*
 * Serializable bundle of the animation timers, text meshes, materials, root transform and particle
 * system used to animate one reward display, plus a flag recording whether its particles were
 * spawned.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class AnimatedRewardObject
{
	public float Anim;

	public float Anim2;

	public TextMesh DiscrText;

	public TextMesh DiscrTextShadow;

	public Transform Root;

	public TextMesh LevelText;

	public Material levelBackPlate;

	public Material RewardTex;

	public ParticleSystem Partcles;

	public bool ParticlesSpawned;
}
