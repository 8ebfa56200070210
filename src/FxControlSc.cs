using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// Finds three effect anchors on the character rig and on the morph rig. Slot 0 is the spine, 1 the
/// left digit, leg or tail, 2 the right one.
/// </summary>
[Serializable]
public class FxControlSc : MonoBehaviour
{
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

	/// <summary>
	/// CR is looked up on first use, so this works before ScanRig has run.
	/// </summary>
	public Color GetFxColor()
	{
		if (!(bool)CR)
		{
			CR = (Core_CharacteReaderSc)GameObject.Find("CharacterReader").GetComponent(typeof(Core_CharacteReaderSc));
		}
		return CR.CharacterData[CR.ActiveChar].FxColor;
	}

	public float GetFxScale()
	{
		if (!(bool)CR)
		{
			CR = (Core_CharacteReaderSc)GameObject.Find("CharacterReader").GetComponent(typeof(Core_CharacteReaderSc));
		}
		return CR.CharacterData[CR.ActiveChar].FxScale;
	}

	/// <summary>
	/// Character anchors are used unless morphed with boost time of at least 0.001. Otherwise morph
	/// anchors are used when morphed or when boost time is above 0. With no usable set, returns
	/// (0,-1000,0), placing effects far below the scene.
	/// </summary>
	public Vector3 GetAnchorPos(int trgAnchore)
	{
		if ((bool)CC)
		{
			Vector3 position;
			if (AnchorsCharScan)
			{
				if (!CC.Morfed || !(CC.ActiveBoostTime >= 0.001f))
				{
					position = AnchorsChar[trgAnchore].position;
					return position;
				}
			}
			if (AnchorsMorfScan)
			{
				if (CC.Morfed || !(CC.ActiveBoostTime <= 0f))
				{
					position = AnchorsMorf[trgAnchore].position;
					return position;
				}
			}
		}
		return new Vector3(0f, -1000f, 0f);
	}

	/// <summary>
	/// Same selection as GetAnchorPos; falls back to zero rotation.
	/// </summary>
	public Vector3 GetAnchorRot(int trgAnchore)
	{
		if ((bool)CC)
		{
			Vector3 eulerAngles;
			if (AnchorsCharScan)
			{
				if (!CC.Morfed || !(CC.ActiveBoostTime >= 0.001f))
				{
					eulerAngles = AnchorsChar[trgAnchore].eulerAngles;
					return eulerAngles;
				}
			}
			if (AnchorsMorfScan)
			{
				if (CC.Morfed || !(CC.ActiveBoostTime <= 0f))
				{
					eulerAngles = AnchorsMorf[trgAnchore].eulerAngles;
					return eulerAngles;
				}
			}
		}
		return new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// Clears both flags and all slots before scanning, so anchors from a previous rig never
	/// remain. A set counts as usable only when all three slots were found. CC must be set here,
	/// since both Get methods return fallbacks while it is missing.
	/// </summary>
	public void ScanRig(Transform CharRigRoot, Transform MorfRigRoot)
	{
		if (!(bool)CS)
		{
			CS = (Core_CharacterSubSc)GameObject.Find("CharacterSubController").GetComponent(typeof(Core_CharacterSubSc));
		}
		if (!(bool)CC)
		{
			CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
		}
		AnchorsCharScan = false;
		AnchorsMorfScan = false;
		FxColor = GetFxColor();
		FxScale = GetFxScale();
		for (int i = 0; i < Extensions.get_length((Array)AnchorsChar); i++)
		{
			AnchorsChar[i] = null;
		}
		for (int j = 0; j < Extensions.get_length((Array)AnchorsMorf); j++)
		{
			AnchorsMorf[j] = null;
		}
		if ((bool)CharRigRoot)
		{
			TraverseHierarchy(CharRigRoot, true);
			bool flag = false;
			int num = 0;
			while (num < Extensions.get_length((Array)AnchorsChar))
			{
				if ((bool)AnchorsChar[num])
				{
					num++;
					continue;
				}
				flag = true;
				break;
			}
			if (!flag)
			{
				AnchorsCharScan = true;
			}
			else
			{
				Debug.LogWarning((object)"FxContainer: Insufficient anchor points in current Character rig.");
			}
		}
		else
		{
			Debug.LogError((object)"FxContainer: Charater Transfrm is Null.");
		}
		if ((bool)MorfRigRoot)
		{
			TraverseHierarchy(MorfRigRoot, false);
			bool flag2 = false;
			int num2 = 0;
			while (num2 < Extensions.get_length((Array)AnchorsMorf))
			{
				if ((bool)AnchorsMorf[num2])
				{
					num2++;
					continue;
				}
				flag2 = true;
				break;
			}
			if (!flag2)
			{
				AnchorsMorfScan = true;
			}
			else
			{
				Debug.LogWarning((object)"FxContainer: Insufficient anchor points in current Morf rig.");
			}
		}
		else
		{
			Debug.LogError((object)"FxContainer: Morf Transfrm is Null.");
		}
	}

	/// <summary>
	/// Depth-first over every descendant, not including root itself.
	/// </summary>
	public void TraverseHierarchy(Transform root, bool isChar)
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(root);
		while (enumerator.MoveNext())
		{
			object obj = enumerator.Current;
			if (!(obj is Transform))
			{
				obj = RuntimeServices.Coerce(obj, typeof(Transform));
			}
			Transform transform = (Transform)obj;
			CheckNameForAnchore(transform, isChar);
			UnityRuntimeServices.Update(enumerator, transform);
			TraverseHierarchy(transform, isChar);
			UnityRuntimeServices.Update(enumerator, transform);
		}
	}

	/// <summary>
	/// Character bones match either the whole name or the part after the first ':', e.g.
	/// "Rig:Base_HumanSpine4" gives "Base_HumanSpine4". A later match overwrites an earlier one, so
	/// the last bone found wins.
	/// </summary>
	public void CheckNameForAnchore(Transform bone, bool isChar)
	{
		string text = bone.name;
		string text2 = null;
		string[] array = bone.name.Split(new char[]
		{
			':'
		});
		if (array.Length > 1)
		{
			text2 = array[1];
		}
		if (isChar)
		{
			if (text == "Base HumanSpine4" || (!string.IsNullOrEmpty(text2) && text2 == "Base_HumanSpine4"))
			{
				AnchorsChar[0] = bone;
			}
			else if (text == "Base HumanLDigit11" || (!string.IsNullOrEmpty(text2) && text2 == "Base_HumanLDigit11"))
			{
				AnchorsChar[1] = bone;
			}
			else
			{
				if (!(text == "Base HumanRDigit11"))
				{
					if (string.IsNullOrEmpty(text2))
					{
						return;
					}
					if (!(text2 == "Base_HumanRDigit11"))
					{
						return;
					}
				}
				AnchorsChar[2] = bone;
			}
			return;
		}
		// Morph bones match whole names only, one name per supported rig for each slot.
		if (text == "DogSpine3" || text == "PantherSpine3" || text == "Horse001Spine3" || text == "bigfoot-bones-41" || text == "lion-bones-45" || text == "Base HumanSpine3" || text == "CATRigSpine3")
		{
			AnchorsMorf[0] = bone;
		}
		else if (text == "DogLLegDigit01" || text == "PantherLLegDigit01" || text == "Horse001LRearHoof" || text == "bigfoot-bones-49" || text == "lion-bones-13" || text == "Base HumanLDigit11" || text == "CATRigTail3")
		{
			AnchorsMorf[1] = bone;
		}
		else
		{
			if (!(text == "DogRLegDigit01") && !(text == "PantherRLegDigit01") && !(text == "Horse001RRearHoof") && !(text == "bigfoot-bones-45") && !(text == "lion-bones-37") && !(text == "Base HumanRDigit11") && !(text == "CATRigTail4"))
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
