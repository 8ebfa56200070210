/*
 * Holds separate parrot and crow lists of BirdSc, the prefabs for each type and a pending-bird
 * counter. Birds hand themselves back through ReturnBird when their own checks decide they are
 * done.
 */
using Boo.Lang.Runtime;

using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BirdPoolSc : MonoBehaviour
{
	private List<BirdSc> ParrotPool;

	private List<BirdSc> CrowPool;

	public int PendingBirds;

	private Core_TutorialControlSc TC;

	public Transform ParrotPref;

	public Transform CrowPref;

	/// <summary>
	/// The lists are created in the constructor, so they already exist before Start or any pool
	/// call runs.
	/// </summary>
	public BirdPoolSc()
	{
		ParrotPool = new List<BirdSc>();
		CrowPool = new List<BirdSc>();
	}

	public void Start()
	{
	}

	public void GetBirds()
	{
	}

	public void ReturnAllBirds()
	{
	}

	public void ReturnBird(BirdSc TrgBird)
	{
	}

	public void FetchBird(Tile TrgTile)
	{
	}

	public void Main()
	{
	}
}
