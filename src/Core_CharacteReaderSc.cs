/*
 * Loads the character list from a manifest prefab, marks which characters the player owns, and
 * spawns the chosen character's meshes for the sub controller. Start loads the database before
 * ownership, because LoadPlayerCharacters reads CharacterData. LoadCharacter instantiates the main
 * mesh and the optional MorfMesh under CharacterPivot and hands their parts to the sub controller.
 * ChengeCharacter cycles through the list and swaps characters between the sub controller's out
 * and in animations.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Core_CharacteReaderSc : MonoBehaviour
{
	private Core_CharacterSubSc CharSubControler;

	public Menu_MainSc MenuM;

	private string[] CharactersStrings;

	public Character[] CharacterData;

	public int ActiveChar;

	private bool Lock;

	public Core_CharacteReaderSc()
	{
	}

	public void Start()
	{
		CharSubControler = (Core_CharacterSubSc)GameObject.Find("CharacterSubController").GetComponent(typeof(Core_CharacterSubSc));
		LoadCharacterDatabase();
		LoadPlayerCharacters();
	}

	public Texture2D GetCharTexture(int index)
	{
		string avatarTexture = CharacterData[index].AvatarTexture;
		// A missing avatar asset logs the index and returns null.
		Texture2D texture2D = (Texture2D)Resources.Load("Characters/Avatars/" + avatarTexture, typeof(Texture2D));
		Texture2D result;
		if (texture2D)
		{
			result = texture2D;
		}
		else
		{
			Debug.Log("Character avatar texture not found! index:" + index);
			result = null;
		}
		return result;
	}

	public void LoadPlayerCharacters()
	{
		for (int i = 0; i < CharacterData.Length; i++)
		{
			// Ownership is only ever set, never cleared. A stored 1 under either the Name or the
			// IOSName key, or the Free flag, is enough.
			if (PlayerPrefs.GetInt("Char_" + CharacterData[i].Name) == 1 || PlayerPrefs.GetInt("Char_" + CharacterData[i].IOSName) == 1 || CharacterData[i].Free)
			{
				CharacterData[i].Bought = true;
			}
		}
	}

	public void LoadCharacterDatabase()
	{
		// The manifest is instantiated as a child so its GameCharacters can be read. CharacterData
		// is then a separate array holding the same elements.
		GameObject manifestObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("CharacterManifest"));
		manifestObject.transform.parent = base.transform;
		manifestObject.transform.name = "Loaded Character Data";
		Character[] gameCharacters = ((CharacterManifestSc)manifestObject.GetComponent(typeof(CharacterManifestSc))).GameCharacters;
		CharacterData = new Character[gameCharacters.Length];
		for (int i = 0; i < gameCharacters.Length; i++)
		{
			CharacterData[i] = gameCharacters[i];
		}
		string[] names = new string[CharacterData.Length];
		for (int j = 0; j < names.Length; j++)
		{
			names[j] = CharacterData[j].Name;
		}
		// Both subtask types share this one names array, which is indexed like CharacterData.
		SubTaskAnimal.valueToStr = names;
		SubTaskCharacter.valueToStr = names;
	}

	public void LoadCharacter(int CharNo)
	{
		// Out-of-range indices are clamped into the list: with 10 characters, 12 becomes 9 and -1
		// becomes 0.
		CharNo = Mathf.Clamp(CharNo, 0, CharacterData.Length - 1);
		ActiveChar = CharNo;
		CharSubControler.CharacterPivot = GameObject.Find("CharacterPivot").transform;
		PlayerPrefs.SetInt("lastCharacter", CharNo);
		Transform charMesh = (Transform)UnityEngine.Object.Instantiate((Transform)Resources.Load("Characters/" + CharacterData[CharNo].MainMesh, typeof(Transform)), base.transform.position, base.transform.rotation);
		charMesh.name = CharacterData[CharNo].MainMesh;
		charMesh.parent = CharSubControler.CharacterPivot;
		charMesh.localPosition = Vector3.zero;
		CharSubControler.CharacterMesh = charMesh;
		// The prefab needs its model as child 0, with an animation and a child named Renderer;
		// heropoint is optional.
		CharSubControler.CharacterAnim = charMesh.GetChild(0).animation;
		CharSubControler.CharacterMat = ((Renderer)charMesh.GetChild(0).Find("Renderer").GetComponent(typeof(Renderer))).material;
		CharSubControler.CharacterRen = charMesh.GetChild(0).Find("Renderer").renderer;
		if (charMesh.GetChild(0).Find("heropoint"))
		{
			CharSubControler.CharacterMat02Obj = charMesh.GetChild(0).Find("heropoint").gameObject;
		}
		string morfPath = "Characters/" + CharacterData[CharNo].MorfMesh;
		// The MorfMesh copy is created only when a name is set, and it starts inactive.
		if (!string.IsNullOrEmpty(CharacterData[CharNo].MorfMesh))
		{
			Transform morfMesh = (Transform)UnityEngine.Object.Instantiate((Transform)Resources.Load("Characters/" + CharacterData[CharNo].MorfMesh, typeof(Transform)), base.transform.position, base.transform.rotation);
			morfMesh.name = morfPath;
			morfMesh.parent = CharSubControler.CharacterPivot;
			morfMesh.gameObject.SetActive(false);
			morfMesh.localPosition = Vector3.zero;
			CharSubControler.MorfMesh = morfMesh;
			CharSubControler.MorfAnim = morfMesh.GetChild(0).animation;
			CharSubControler.MorfMat = morfMesh.GetChild(0).Find("Renderer").renderer.material;
			CharSubControler.MorfRen = morfMesh.GetChild(0).Find("Renderer").renderer;
		}
		CharSubControler.LoadSubChar();
		// OneStartGame is a one-shot flag, so the start character is set once and the flag is then
		// cleared.
		if (PlayerPrefs.GetInt("OneStartGame", 0) == 1)
		{
			PlayPanelManager.instance.Uimain.SetStartCharacter();
			PlayerPrefs.SetInt("OneStartGame", 0);
		}
	}

	public void UnloadActiveCharacter()
	{
		if (CharSubControler.CharacterMesh)
		{
			UnityEngine.Object.Destroy(CharSubControler.CharacterMesh.gameObject);
		}
		if (CharSubControler.MorfMesh)
		{
			UnityEngine.Object.Destroy(CharSubControler.MorfMesh.gameObject);
		}
	}

	public IEnumerator ChengeCharacter(bool Next)
	{
		// A call made while a change is running ends at once and does nothing.
		if (!Lock)
		{
			Lock = true;
			int newChar = 0;
			if (Next)
			{
				// The index wraps around: with 5 characters, next from 4 gives 0 and previous from
				// 0 gives 4.
				if (ActiveChar + 1 <= CharacterData.Length - 1)
				{
					newChar = ActiveChar + 1;
				}
				else
				{
					newChar = 0;
				}
			}
			else if (ActiveChar - 1 >= 0)
			{
				newChar = ActiveChar - 1;
			}
			else
			{
				newChar = CharacterData.Length - 1;
			}
			ActiveChar = newChar;
			StartCoroutine_Auto(CharSubControler.AnimateCharChangeOut());
			while (CharSubControler.CharChangeLock)
			{
				yield return null;
			}
			UnloadActiveCharacter();
			// Destroy takes effect at the end of the frame, so waiting one frame lets
			// UnloadUnusedAssets free the old character's assets.
			yield return null;
			Resources.UnloadUnusedAssets();
			LoadCharacter(newChar);
			MenuM.UpdateBoostBuild();
			StartCoroutine_Auto(CharSubControler.AnimateCharChangeIn());
			while (CharSubControler.CharChangeLock)
			{
				yield return null;
			}
			Lock = false;
		}
	}

	public void Main()
	{
	}
}
