/*
 * Serializable data for one menu entry: its type, an instruction number, descriptions and icon.
 */
using UnityEngine;

[System.Serializable]
public class MenuOption
{
		public MenuOptionType Type;
		public int typeInstruction;

		public string mainDescr;
		public string subDescr;
		public string btnDescr;
	
		public string icoName;
		}
