/*
 * Manages one pooled track tile. On each activation it finds optional child markers, refreshes the
 * rail points in world space and registers the tile in the GameInfo run-path lists that match its
 * branch. A SlowUpdate repeating every 0.02 s returns the tile to GameInfo.Pool once the player
 * has passed its end. The same loop shows the ForceRoad child while GameInfo.ForceRoads is
 * positive, and plays the tile's animation once per spawn when the player comes within
 * TriggerDistance.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Core_Tile_ControlSc : MonoBehaviour {
	[NonSerialized]
	public bool TileActive;
	public int Config;
	public int Type;
	public int Var;
	public int Branch;
	[NonSerialized]
	public bool PickUp;
	[NonSerialized]
	public bool SoulShard;
	[NonSerialized]
	public Transform SoulShardPos;
	[NonSerialized]
	public Transform BirdPos;
	public PickUpMod PickUpMod;
	[NonSerialized]
	public Transform PickUpSpawn;
	bool ChildCheck;
	[NonSerialized]
	public Transform MyTransform;
	[NonSerialized]
	public Vector3 DestroyPoint;
	[NonSerialized]
	public Core_Tile_RailsSc Rails;
	[NonSerialized]
	public Vector3[] CurrentRails;
	[NonSerialized]
	public Vector3[] CurrentRails_SubL;
	[NonSerialized]
	public Vector3[] CurrentRails_SubR;
	[NonSerialized]
	public Vector3[] CurrentCoinRails;
	Transform ForceRoad;
	bool ForceRoadSwitch;
	public bool AffectPlayerXangle;
	public bool NoLeftBumpRails;
	public bool NoRightBumpRails;
	public float TriggerDistance;
	bool TileHaveAnimatedObject;
	Animation Animator;
	bool AnimatedThisSpwn;
	public CoinSet[] CoinSetup;
	[NonSerialized]
	public Vector3[] TileChain;
	/// <summary>
	/// Defaults are a 3-unit animation trigger radius and three coin sets.
	/// </summary>
	public Core_Tile_ControlSc() {
		this.TriggerDistance = 3.0f;
		this.CoinSetup = new CoinSet[3];
	}
	public void Start() {
		this.MyTransform = this.transform;
		this.InvokeRepeating("SlowUpdate", 0.0f, 0.02f);
	}
	/// <summary>
	/// Runs on every activation and returns the rail step used to place the next tile. ChildCheck
	/// limits the child lookup to the first call, but run-path registration repeats on every call.
	/// </summary>
	public StepInfo TileAwake() {
		this.TileActive = true;
		if (!(this.ChildCheck)) {
			this.ChildCheck = true;
			if (this.transform.FindChild("ForceRoad")) {
				this.ForceRoad = this.transform.FindChild("ForceRoad");
				this.ForceRoadSwitch = false;
				this.ForceRoad.gameObject.SetActive(false);
			}
			if (this.transform.FindChild("PickUpSpawn")) {
				this.PickUp = true;
				this.PickUpSpawn = this.transform.FindChild("PickUpSpawn");
			}
			if (this.transform.FindChild("AnimatedObject")) {
				this.TileHaveAnimatedObject = true;
				this.Animator = this.transform.FindChild("AnimatedObject").animation;
			}
			if (this.transform.FindChild("BirdSpwn")) {
				this.BirdPos = this.transform.FindChild("BirdSpwn");
			}
			if (this.transform.FindChild("SoulShardSpawn")) {
				this.SoulShard = true;
				this.SoulShardPos = this.transform.FindChild("SoulShardSpawn").transform;
			}
		}
		StepInfo stepInfo = this.Rails.UpdateRails();
		this.CurrentRails = this.Rails.LocalPath;
		// The last world point of the main path; SlowUpdate measures it against the player to
		// decide when the tile is behind.
		this.DestroyPoint = this.Rails.LocalPath[this.Rails.LocalPath.Length - 1];
		if (this.Rails.CoinPathLocal.Length > 1) {
			this.CurrentCoinRails = this.Rails.CoinPathLocal;
		}
		if (this.Branch == 1) {
			GameInfo.RunPath_Main.Add(this);
		}
		else if (this.Branch == 2) {
			GameInfo.RunPath_Sub_Left.Add(this);
		}
		else if (this.Branch == 3) {
			GameInfo.RunPath_Sub_Right.Add(this);
		}
		else if (this.Branch == 0) {
			GameInfo.RunPath_Main.Add(this);
			if (this.Rails.CornerPathLocal_Left.Length > 0) {
				GameInfo.RunPath_Sub_Left.Add(this);
				this.CurrentRails_SubL = this.Rails.CornerPathLocal_Left;
			}
			if (this.Rails.CornerPathLocal_Right.Length > 0) {
				GameInfo.RunPath_Sub_Right.Add(this);
				this.CurrentRails_SubR = this.Rails.CornerPathLocal_Right;
			}
		}
		// Rewinds "Take 001" to time 0 and samples it with the state disabled, which poses the
		// object at its first frame without playing it; clearing AnimatedThisSpwn lets the
		// proximity trigger fire again this spawn.
		if (this.Animator) {
			Debug.Log("anim " + this.Animator["Take 001"]);
			this.Animator["Take 001"].time = 0;
			this.Animator["Take 001"].enabled = true;
			this.Animator.Sample();
			this.Animator["Take 001"].enabled = false;
			this.AnimatedThisSpwn = false;
		}
		return stepInfo;
	}
	public void SlowUpdate() {
		if (this.gameObject.active) {
			// This is the x offset of the end point in the player's local space; negative values
			// lie behind the player on that axis.
			float destroyPointDistance = GameInfo.PlayerT.InverseTransformPoint(this.DestroyPoint).x;
			if (this.Branch == 0) {
				// The +1 delays recycling of branch-0 tiles until x < -2 instead of x < -1. For
				// example, at x = -1.5 a branch-1 tile is returned, while a branch-0 tile reads
				// -0.5 and stays.
				destroyPointDistance++;
			}
			if (!(destroyPointDistance >= -1.0)) {
				GameInfo.Pool.ReturnPart(this.MyTransform);
			}
			if (this.ForceRoad) {
				// ForceRoadSwitch records the shown state, so SetActive is called only when
				// GameInfo.ForceRoads crosses zero.
				if (!(this.ForceRoadSwitch) && !(GameInfo.ForceRoads <= 0.0f)) {
					this.ForceRoadSwitch = true;
					this.ForceRoad.gameObject.SetActive(true);
				}
				if (this.ForceRoadSwitch && !(GameInfo.ForceRoads > 0.0f)) {
					this.ForceRoadSwitch = false;
					this.ForceRoad.gameObject.SetActive(false);
				}
			}
			// Plays at most once per spawn, as soon as the animated object is closer than
			// TriggerDistance (3 by default) to the player.
			if (this.TileHaveAnimatedObject && !(this.AnimatedThisSpwn) && this.Animator) {
				float distance = (this.Animator.transform.position - GameInfo.PlayerT.position).magnitude;
				if (!(distance >= this.TriggerDistance)) {
					this.Animator.Play();
					this.AnimatedThisSpwn = true;
				}
			}
		}
	}
	public void Main() {
	}
}
