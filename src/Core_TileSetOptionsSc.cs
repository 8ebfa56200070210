/*
 * Holds one inspector-editable Length value for a tile set.
 */
using System;
using UnityEngine;

[Serializable]
public class Core_TileSetOptionsSc : MonoBehaviour {
	public float Length;
	public void Main() {
	}
}
