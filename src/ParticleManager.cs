/*
 * Holds six particle objects and switches each one through its own Show method. Awake registers
 * the first instance as the static instance and hides all six, so every effect starts off until a
 * caller turns it on.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
	private void Awake()
	{
		if (ParticleManager.instance == null)
		{
			ParticleManager.instance = this;
		}
		this.HideAllParticle();
	}

	public void HideAllParticle()
	{
		this.SuperRunParticle.SetActive(false);
		this.MagnetParticle.SetActive(false);
		this.SoulParticle.SetActive(false);
		this.ScoreParticle.SetActive(false);
		this.PickUpParticle.SetActive(false);
		this.ShieldParticle.SetActive(false);
	}

	public void ShowSuperRunPart(bool isshow)
	{
		this.SuperRunParticle.SetActive(isshow);
	}

	public void ShowMagnetPart(bool isshow)
	{
		this.MagnetParticle.SetActive(isshow);
	}

	public void ShowSoulPart(bool isshow)
	{
		this.SoulParticle.SetActive(isshow);
	}

	public void ShowScorePart(bool isshow)
	{
		this.ScoreParticle.SetActive(isshow);
	}

	public void ShowPickUpPart(bool isshow)
	{
		this.PickUpParticle.SetActive(isshow);
	}

	public void ShowShieldPart(bool isshow)
	{
		this.ShieldParticle.SetActive(isshow);
	}

	/// <summary>
	/// Set by the first instance to wake; a later instance hides its own particles but does not
	/// replace this reference.
	/// </summary>
	public static ParticleManager instance;

	public GameObject SuperRunParticle;

	public GameObject MagnetParticle;

	public GameObject SoulParticle;

	public GameObject ScoreParticle;

	public GameObject ShieldParticle;

	public GameObject PickUpParticle;
}
