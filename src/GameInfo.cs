/*
 * Static shared state for the game. It holds session and input-block flags and references to the
 * player, cameras, pool, coin control and main menu. It also holds time and coin tuning values and
 * the main, left and right run-path tile lists. Because the fields are static, their values
 * persist across scene loads until something overwrites them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

public static class GameInfo
{
	[NonSerialized]
	public static bool SessionInProgress;

	[NonSerialized]
	public static bool Debug_DisplayRails;

	[NonSerialized]
	public static bool BtnBlock;

	[NonSerialized]
	public static Transform PlayerT;

	[NonSerialized]
	public static Transform CharT;

	[NonSerialized]
	public static Core_CharacterControllerSc PlayerSc;

	[NonSerialized]
	public static Core_CharacterSubSc PlayerSubSc;

	[NonSerialized]
	public static Core_PoolSc Pool;

	[NonSerialized]
	public static Core_CoinControlSc CoinControl;

	[NonSerialized]
	public static Camera GuiCamera;

	[NonSerialized]
	public static Camera MainCamera;

	[NonSerialized]
	public static bool RVRessurect;

	[NonSerialized]
	public static Menu_MainSc MainMenu;

	[NonSerialized]
	public static float ForceRoads;

	[NonSerialized]
	public static float TimeFlow;

	[NonSerialized]
	public static float TimeSlowMo;

	[NonSerialized]
	public static float Coin_PickUpDistance;

	[NonSerialized]
	public static float Coin_AnimTime;

	[NonSerialized]
	public static Vector3 Coin_CoinAnimTrg;

	[NonSerialized]
	public static float Coin_BoostMagnet;

	/// <summary>
	/// The three path lists start empty and are never null unless something reassigns them.
	/// </summary>
	[NonSerialized]
	public static List<Core_Tile_ControlSc> RunPath_Main = new List<Core_Tile_ControlSc>();

	[NonSerialized]
	public static List<Core_Tile_ControlSc> RunPath_Sub_Left = new List<Core_Tile_ControlSc>();

	[NonSerialized]
	public static List<Core_Tile_ControlSc> RunPath_Sub_Right = new List<Core_Tile_ControlSc>();

	/// <summary>
	/// The helper GameObject is created during GameInfo's static initialization, at the latest on
	/// first access to one of its static fields.
	/// </summary>
	[NonSerialized]
	public static Transform LookatHelper = new GameObject().transform;
}
