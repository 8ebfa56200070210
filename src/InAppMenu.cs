/*
 * Inspector-wired handles for one popup layout: root, row texts, row buttons, cancel button,
 * header and edge elements that Gui_InRunInappSc positions and fills.
 */
using System;
using UnityEngine;

[Serializable]
public class InAppMenu
{
	public GameObject Root;
	public TextMesh[] MenuText;
	public Menu_BtnSc[] MenuBtn;
	public Menu_BtnSc CancelBtn;
	public TextMesh HeaderText;
	public Transform[] ScalebleElements;

	/// <summary>
	/// For each row, sets a fixed local x for the text and button and loads an icon from Resources
	/// under Menu/InnAppIcons. The icon is shown on an inAppIco child of the text's parent, reusing
	/// any existing child and SpriteRenderer so repeated calls add no duplicates. A missing texture
	/// leaves the sprite null, and icoName needs one entry per row.
	/// </summary>
	public void AddInAppIcon(string[] icoName)
	{
		for (int i = 0; i < MenuText.Length; i++)
		{
			Transform par = MenuText[i].transform.parent;
			Vector3 buffV = MenuText[i].transform.localPosition;
			buffV.x = 0.128f;
			MenuText[i].transform.localPosition = buffV;

			buffV = MenuBtn[i].transform.localPosition;
			buffV.x = -0.178f;
			MenuBtn[i].transform.localPosition = buffV;

			Texture2D tex = (Texture2D)Resources.Load ("Menu/InnAppIcons/" + icoName[i]);
			Sprite curSprite;
			if(tex == null)
			{
				curSprite = null;
			}
			else
			{
				curSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			}

			Transform buffTrans = par.FindChild("inAppIco");
			GameObject buff_icon = buffTrans == null ? new GameObject() : buffTrans.gameObject;
			buff_icon.name = "inAppIco";
			SpriteRenderer buff_SP = (SpriteRenderer)buff_icon.GetComponent(typeof(SpriteRenderer));
			if (buff_SP == null)
				buff_SP = (SpriteRenderer)buff_icon.AddComponent(typeof(SpriteRenderer));
			
			buff_icon.transform.SetParent(par,false );
			buff_icon.transform.localRotation = Quaternion.Euler (new Vector3 (-90, 0, 0));
			buff_icon.transform.localScale = new Vector3(0.07f, 0.07f, 0.07f);
			buff_icon.transform.localPosition = new Vector3 (0.188f, 0.081f,0.006f);

			buff_SP.sprite = curSprite;
		}
	}
}
