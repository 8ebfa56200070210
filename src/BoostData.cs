/*
 * Serializable shop entry for a boost: name, power, description texts, price with a flag choosing
 * gem pricing, texture name and level.
 */
using System.Xml.Serialization;

using UnityEngine;

[System.Serializable]
public class BoostData
{
	public string Name;

	public BoostPower BoostPower;

	public string Discrition;

	public string RewardDiscrition;

	public bool GemPrice;

	public int Price;

	public string BoostTexture;

	public int Level;
}
