/*
 * Serializable pairing of a boost power with a display name and its price in souls.
 */
using System.Xml.Serialization;

using UnityEngine;

[System.Serializable]
public class BoostBuildPower
{
	public BoostPower Power;

	public string Name;

	public int SoulPrice;
}
