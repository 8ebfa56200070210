/*
 * Finds three effect anchor bones, by bone name, in both a character rig and a morph rig, and
 * tells effects where to place themselves. ScanRig clears both anchor sets and walks each rig
 * through TraverseHierarchy and CheckNameForAnchore. It marks a set usable only when all three of
 * its slots are filled. GetAnchorPos and GetAnchorRot then choose a set from the character's morph
 * and boost state, so ScanRig must run first; until it does, they return fallback values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class FxControlSc : MonoBehaviour
{
	/// <summary>
	/// The slot indices are the trgAnchore values that GetAnchorPos and GetAnchorRot accept, so the
	/// valid range is 0 to 2.
	/// </summary>
	private Transform[] AnchorsChar;

	private Transform[] AnchorsMorf;

	private bool AnchorsCharScan;

	private bool AnchorsMorfScan;

	private Core_CharacterSubSc CS;

	private Core_CharacterControllerSc CC;

	private Core_CharacteReaderSc CR;

	public Color FxColor;

	public float FxScale;

	public FxControlSc()
	{
		AnchorsChar = new Transform[3];
		AnchorsMorf = new Transform[3];
	}

	public Color GetFxColor()
	{
		if (!CR)
		{
			CR = (Core_CharacteReaderSc)GameObject.Find("CharacterReader").GetComponent(typeof(Core_CharacteReaderSc));
		}
		return CR.CharacterData[CR.ActiveChar].FxColor;
	}

	public float GetFxScale()
	{
		if (!CR)
		{
			CR = (Core_CharacteReaderSc)GameObject.Find("CharacterReader").GetComponent(typeof(Core_CharacteReaderSc));
		}
		return CR.CharacterData[CR.ActiveChar].FxScale;
	}

	public Vector3 GetAnchorPos(int trgAnchore)
	{
		// Character anchors are used when the character is not morphed or its boost time is under
		// 0.001. Otherwise morph anchors are used when it is morphed or its boost time is above
		// zero. For example, a morphed character with boost 0.5 gets the morph set. An unmorphed
		// character with no character scan and zero boost gets (0, -1000, 0).
		if (CC)
		{
			if (AnchorsCharScan)
			{
				if (!CC.Morfed || !(CC.ActiveBoostTime >= 0.001f))
				{
					return AnchorsChar[trgAnchore].position;
				}
			}
			if (AnchorsMorfScan)
			{
				if (CC.Morfed || !(CC.ActiveBoostTime <= 0f))
				{
					return AnchorsMorf[trgAnchore].position;
				}
			}
		}
		return new Vector3(0f, -1000f, 0f);
	}

	public Vector3 GetAnchorRot(int trgAnchore)
	{
		// This uses the same selection as GetAnchorPos, but the fallback is a zero rotation.
		if (CC)
		{
			if (AnchorsCharScan)
			{
				if (!CC.Morfed || !(CC.ActiveBoostTime >= 0.001f))
				{
					return AnchorsChar[trgAnchore].eulerAngles;
				}
			}
			if (AnchorsMorfScan)
			{
				if (CC.Morfed || !(CC.ActiveBoostTime <= 0f))
				{
					return AnchorsMorf[trgAnchore].eulerAngles;
				}
			}
		}
		return new Vector3(0f, 0f, 0f);
	}

	public void ScanRig(Transform CharRigRoot, Transform MorfRigRoot)
	{
		if (!CS)
		{
			CS = (Core_CharacterSubSc)GameObject.Find("CharacterSubController").GetComponent(typeof(Core_CharacterSubSc));
		}
		if (!CC)
		{
			CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
		}
		// Flags and slots are cleared first so that bones from a previously scanned rig cannot
		// count toward the new one.
		AnchorsCharScan = false;
		AnchorsMorfScan = false;
		FxColor = GetFxColor();
		FxScale = GetFxScale();
		for (int i = 0; i < Extensions.get_length(AnchorsChar); i++)
		{
			AnchorsChar[i] = null;
		}
		for (int j = 0; j < Extensions.get_length(AnchorsMorf); j++)
		{
			AnchorsMorf[j] = null;
		}
		if (CharRigRoot)
		{
			TraverseHierarchy(CharRigRoot, true);
			bool missingAnchor = false;
			int slot = 0;
			// The check stops at the first empty slot, and the set is marked usable only if no
			// slot is empty.
			while (slot < Extensions.get_length(AnchorsChar))
			{
				if (AnchorsChar[slot])
				{
					slot++;
					continue;
				}
				missingAnchor = true;
				break;
			}
			if (!missingAnchor)
			{
				AnchorsCharScan = true;
			}
			else
			{
				Debug.LogWarning("FxContainer: Insufficient anchor points in current Character rig.");
			}
		}
		else
		{
			Debug.LogError("FxContainer: Charater Transfrm is Null.");
		}
		if (MorfRigRoot)
		{
			TraverseHierarchy(MorfRigRoot, false);
			bool missingAnchor = false;
			int slot = 0;
			while (slot < Extensions.get_length(AnchorsMorf))
			{
				if (AnchorsMorf[slot])
				{
					slot++;
					continue;
				}
				missingAnchor = true;
				break;
			}
			if (!missingAnchor)
			{
				AnchorsMorfScan = true;
			}
			else
			{
				Debug.LogWarning("FxContainer: Insufficient anchor points in current Morf rig.");
			}
		}
		else
		{
			Debug.LogError("FxContainer: Morf Transfrm is Null.");
		}
	}

	public void TraverseHierarchy(Transform root, bool isChar)
	{
		// Walks every descendant of root depth-first; root itself is not checked. Each child is
		// tested before its own subtree, so when several bones match the same slot, the last one
		// visited wins.
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(root);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			Transform child = (Transform)current;
			CheckNameForAnchore(child, isChar);
			UnityRuntimeServices.Update(enumerator, child);
			TraverseHierarchy(child, isChar);
			UnityRuntimeServices.Update(enumerator, child);
		}
	}

	public void CheckNameForAnchore(Transform bone, bool isChar)
	{
		string boneName = bone.name;
		string rigBoneName = null;
		// A name such as Rig:Base_HumanSpine4 splits into Rig and Base_HumanSpine4, and the second
		// part becomes rigBoneName. A name without a colon leaves rigBoneName null.
		string[] nameParts = bone.name.Split(new char[]
		{
			':'
		});
		if (nameParts.Length > 1)
		{
			rigBoneName = nameParts[1];
		}
		// Character rigs match either the plain name with a space or the colon-prefixed name with
		// an underscore. Slot 0 takes the spine bone, slot 1 the left digit and slot 2 the right
		// digit.
		if (isChar)
		{
			if (boneName == "Base HumanSpine4" || (!string.IsNullOrEmpty(rigBoneName) && rigBoneName == "Base_HumanSpine4"))
			{
				AnchorsChar[0] = bone;
			}
			else if (boneName == "Base HumanLDigit11" || (!string.IsNullOrEmpty(rigBoneName) && rigBoneName == "Base_HumanLDigit11"))
			{
				AnchorsChar[1] = bone;
			}
			else
			{
				if (!(boneName == "Base HumanRDigit11"))
				{
					if (string.IsNullOrEmpty(rigBoneName))
					{
						return;
					}
					if (!(rigBoneName == "Base_HumanRDigit11"))
					{
						return;
					}
				}
				AnchorsChar[2] = bone;
			}
			return;
		}
		// Morph rigs compare only the full bone name, with one accepted name per rig naming scheme
		// for each slot.
		if (boneName == "DogSpine3" || boneName == "PantherSpine3" || boneName == "Horse001Spine3" || boneName == "bigfoot-bones-41" || boneName == "lion-bones-45" || boneName == "Base HumanSpine3" || boneName == "CATRigSpine3")
		{
			AnchorsMorf[0] = bone;
		}
		else if (boneName == "DogLLegDigit01" || boneName == "PantherLLegDigit01" || boneName == "Horse001LRearHoof" || boneName == "bigfoot-bones-49" || boneName == "lion-bones-13" || boneName == "Base HumanLDigit11" || boneName == "CATRigTail3")
		{
			AnchorsMorf[1] = bone;
		}
		else
		{
			if (!(boneName == "DogRLegDigit01") && !(boneName == "PantherRLegDigit01") && !(boneName == "Horse001RRearHoof") && !(boneName == "bigfoot-bones-45") && !(boneName == "lion-bones-37") && !(boneName == "Base HumanRDigit11") && !(boneName == "CATRigTail4"))
			{
				return;
			}
			AnchorsMorf[2] = bone;
		}
	}

	public void Main()
	{
	}
}
