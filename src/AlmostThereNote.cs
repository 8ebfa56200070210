/*
 * Serializable record tying a note's description text and icon name to the transform, text meshes
 * and material that show it on screen.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class AlmostThereNote
{
	public string Descr;

	public string Icon;

	public Transform Trans;

	public TextMesh anim_text;

	public TextMesh anim_shadow;

	public Material anim_icon;
}
