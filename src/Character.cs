/*
 * Serializable description of a playable character: names, avatar and mesh names, boost power and
 * slots, sound group, effect color and scale, price and its currency type, shop and free flags,
 * and in-app store references. PriceType defaults to souls in the constructor.
 */
using System;

using System.Xml.Serialization;

using UnityEngine;

[System.Serializable]
public class Character
{
	public string Name;

	public string IOSName;

	public string NamePrefix;

	public string AvatarTexture;

	public string MainMesh;

	public string MorfMesh;

	public BoostPower BoostPower;

	public int BoostSlots;

	public int SoundGroup;

	public Color FxColor;

	public float FxScale;

	public int Price;

	public CharacterPriceType PriceType;

	public bool InShop;

	public bool Free;

	public string InAppRefrence;

	public string AndroidInAppRefrence;

	public string RealName;

	/// <summary>
	/// Marked NonSerialized, so ownership is never written or read with the rest of the data and is
	/// set at runtime.
	/// </summary>
	[NonSerialized]
	public bool Bought;

	public Character()
	{
		PriceType = CharacterPriceType.Souls;
	}
}
