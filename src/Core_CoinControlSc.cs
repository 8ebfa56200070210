using System;
using System.Collections.Generic;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class Core_CoinControlSc : UnityEngine.MonoBehaviour
{
	public float CoinSpwnRate;
	
	private System.Collections.Generic.List<Core_CoinSc> CoinPool;
	
	private System.Collections.Generic.List<UnityEngine.GameObject> ShardPool;
	
	private Core_SesStatControlSc SSC;
	
	private Core_TutorialControlSc TC;
	
	private Core_BoostDataSc BD;
	
	private BirdPoolSc BP;
	
	private Core_LevelControlSc LC;
	
	public UnityEngine.Transform CoinPref;
	
	public UnityEngine.Transform ShardPref;
	
	private UnityEngine.Transform CoinDispenser;
	
	private float Path_Pos;
	
	public float CoinDispence_Distanse;
	
	public float CoinDispence_RotSpeed;
	
	public bool CoinDispence_CurveAffectRot;
	
	public float CoinDispence_LineChangeSpeed;
	
	public float CoinDispence_SpinDifference;
	
	public UnityEngine.AnimationCurve CoinDispence_DefaultJump;
	
	private Core_CoinSc LastCoin;
	
	private Core_CoinSc LastCoinL;
	
	private Core_CoinSc LastCoinR;
	
	private int LastPickUp;
	
	private float LastMovment;
	
	private int CoinXPos;
	
	private int CoinXPosL;
	
	private int CoinXPosR;
	
	private int TrgXPos;
	
	private float RoadWith;
	
	private bool ChangePos;
	
	private float LastCoinSpawn;
	
	private UnityEngine.GUIText CoinsDebugDisp;
	
	public bool PickUpPending;
	
	public int CoinsForPlasement;
	
	public Core_PickUpMasterSc PickUpM;
	
	private float coinTimer;
	
	private int c_level_1Counter;
	
	private int c_level_2Counter;
	
	public int[] c_PatternLevel1;
	
	public int[] c_PatternLevel2;
	
	public Core_CoinControlSc() : base()
	{
		// Seconds between coin batches; Update adds up to one second of jitter either way, so the
		// default of 8 gives gaps of 7 to 9 seconds.
		this.CoinSpwnRate = 8.00000000f;
		this.CoinPool = new System.Collections.Generic.List<Core_CoinSc>();
		this.ShardPool = new System.Collections.Generic.List<UnityEngine.GameObject>();
	}
	
	public void Start()
	{
		// Scene objects are looked up by name, so renaming any of these objects in the scene
		// breaks this Start.
		this.SSC = (Core_SesStatControlSc)UnityEngine.GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
		this.TC = (Core_TutorialControlSc)UnityEngine.GameObject.Find("TutorialControl").GetComponent(typeof(Core_TutorialControlSc));
		this.BD = (Core_BoostDataSc)UnityEngine.GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc));
		this.BP = (BirdPoolSc)UnityEngine.GameObject.Find("BirdPool").GetComponent(typeof(BirdPoolSc));
		this.LC = (Core_LevelControlSc)UnityEngine.GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
		// A bare scene object is used as a cursor that walks along each tile's rail path while
		// coins are laid.
		UnityEngine.GameObject LocalGameObject = new UnityEngine.GameObject();
		this.CoinDispenser = LocalGameObject.transform;
		this.CoinDispenser.name = "MainBranch Coin Dispenser";
		this.RoadWith = ((Core_ControlsSc)UnityEngine.GameObject.Find("GameControls").GetComponent(typeof(Core_ControlsSc))).ZWidth;
		// First pick-up attempt comes 40 seconds in, then one every 20 seconds.
		this.InvokeRepeating("PlacePickUp", (float)40, (float)20);
	}
	
	public void Update()
	{
		if (this.coinTimer >= UnityEngine.Time.time)
		{
			return;
		}
		// Each batch only raises the number of coins still owed; ProcessTile lays them as tiles
		// arrive.
		this.coinTimer = UnityEngine.Time.time + this.CoinSpwnRate + UnityEngine.Random.Range((float)-1, (float)1);
		this.RandomCoins();
	}
	
	public void PlacePickUp()
	{
		// The integer Random.Range excludes its upper bound, so "> 3" passes 6 times in 10 and the
		// pick-up index is 0 to 4.
		if (!this.TC.TutorialActive && GameInfo.SessionInProgress && !this.PickUpM.gameObject.active && UnityEngine.Random.Range((int)0, (int)10) > 3 && this.PickUpM.PrepereSpawn(UnityEngine.Random.Range((int)0, (int)5)))
		{
			this.PickUpPending = true;
		}
	}
	
	public void RandomCoins()
	{
		if (this.TC.TutorialActive || !GameInfo.SessionInProgress)
		{
			return;
		}
		// Adds 25 to 44 coins to the backlog.
		this.CoinsForPlasement = this.CoinsForPlasement + UnityEngine.Random.Range((int)25, (int)45);
	}
	
	public void ReturnAllCoins()
	{
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.transform);
		while (enumerator.MoveNext())
		{
			object LocalObject = enumerator.Current;
			if (!(LocalObject is UnityEngine.Transform))
			{
				LocalObject = Boo.Lang.Runtime.RuntimeServices.Coerce(LocalObject, typeof(UnityEngine.Transform));
			}
			UnityEngine.Transform o = (UnityEngine.Transform)LocalObject;
			// Inactive children are already in the pool and are skipped, so a coin is not added to
			// the pool a second time here.
			if (o.gameObject.active)
			{
				this.ReturnCoin((Core_CoinSc)o.GetComponent(typeof(Core_CoinSc)));
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, o);
			}
		}
		this.BP.ReturnAllBirds();
	}
	
	public void ReturnCoin(Core_CoinSc TrgCoin)
	{
		if (!(TrgCoin == null))
		{
			// The pool is a plain list with no duplicate check, so each coin must be returned only
			// once per use.
			this.CoinPool.Add(TrgCoin);
			TrgCoin.gameObject.SetActive(false);
		}
	}
	
	public void ReturnShard(UnityEngine.GameObject TrgShard)
	{
		this.ShardPool.Add(TrgShard);
		TrgShard.SetActive(false);
	}
	
	/// <summary>
	/// Pooled coins are reused oldest first. New coins are parented under this object so that
	/// ReturnAllCoins finds them.
	/// </summary>
	public Core_CoinSc FetchCoin()
	{
		Core_CoinSc result = null;
		if (this.CoinPool.Count > 0)
		{
			result = this.CoinPool[0];
			this.CoinPool.RemoveAt(0);
			result.gameObject.SetActive(true);
			this.LastCoinSpawn = UnityEngine.Time.time;
		}
		else
		{
			UnityEngine.Transform LocalTransform = (UnityEngine.Transform)UnityEngine.Object.Instantiate(this.CoinPref);
			LocalTransform.parent = this.transform;
			LocalTransform.name = this.CoinPref.name;
			result = (Core_CoinSc)LocalTransform.GetComponent(typeof(Core_CoinSc));
			// The coin's first child is the mesh that spins, so the prefab must keep it at index
			// 0.
			result.MyMesh = LocalTransform.GetChild(0);
			result.RotSpeed = this.CoinDispence_RotSpeed;
		}
		// The value is picked again on every fetch, so a reused coin never keeps its old level.
		result.SetLevel(this.GetCoinLevel());
		return result;
	}
	
	/// <summary>
	/// Picks the coin value from upgrade entry 4 and the session distance. At upgrade level 4, a
	/// distance of 1500 gives tier 2 and over 2000 gives tier 3. Tier 2 reads the next entry of
	/// c_PatternLevel1 and tier 3 the next entry of c_PatternLevel2; each counter wraps to 0 at the
	/// end of its array. Upgrade levels above 5 leave the tier at 0, and 0 is returned.
	/// </summary>
	public int GetCoinLevel()
	{
		int LocalInt = this.BD.PickUpData[4].CurrentLevel;
		int LocalInt2 = 0;
		int LocalInt3 = 0;
		{
			int LocalInt4 = LocalInt;
			if (LocalInt4 == 0)
			{
				LocalInt2 = 1;
			}
			else
			{
				if (LocalInt4 == 1)
				{
					LocalInt2 = ((this.SSC.Distance <= 2000) ? 1 : 2);
				}
				else
				{
					if (LocalInt4 == 2)
					{
						LocalInt2 = ((this.SSC.Distance <= 1500) ? 1 : 2);
					}
					else
					{
						if (LocalInt4 == 3)
						{
							LocalInt2 = ((this.SSC.Distance <= 1000) ? 1 : 2);
						}
						else
						{
							if (LocalInt4 == 4)
							{
								LocalInt2 = ((this.SSC.Distance <= 2000) ? ((this.SSC.Distance <= 1000) ? 1 : 2) : 3);
							}
							else
							{
								if (LocalInt4 == 5)
								{
									LocalInt2 = ((this.SSC.Distance <= 1500) ? ((this.SSC.Distance <= 1000) ? 1 : 2) : 3);
								}
							}
						}
					}
				}
			}
		}
		{
			int LocalInt5 = LocalInt2;
			if (LocalInt5 == 1)
			{
				LocalInt3 = 1;
			}
			else
			{
				if (LocalInt5 == 2)
				{
					LocalInt3 = this.c_PatternLevel1[this.c_level_1Counter];
					this.c_level_1Counter++;
					if (this.c_level_1Counter == this.c_PatternLevel1.Length)
					{
						this.c_level_1Counter = 0;
					}
				}
				else
				{
					if (LocalInt5 == 3)
					{
						LocalInt3 = this.c_PatternLevel2[this.c_level_2Counter];
						this.c_level_2Counter++;
						if (this.c_level_2Counter == this.c_PatternLevel2.Length)
						{
							this.c_level_2Counter = 0;
						}
					}
				}
			}
		}
		return LocalInt3;
	}
	
	public UnityEngine.GameObject FetchShard()
	{
		UnityEngine.GameObject result = null;
		if (this.ShardPool.Count > 0)
		{
			result = this.ShardPool[0];
			this.ShardPool.RemoveAt(0);
			result.gameObject.SetActive(true);
		}
		else
		{
			UnityEngine.Transform LocalTransform = (UnityEngine.Transform)UnityEngine.Object.Instantiate(this.ShardPref);
			LocalTransform.parent = this.transform;
			LocalTransform.name = this.ShardPref.name;
			result = ((UnityEngine.Component)LocalTransform).gameObject;
		}
		return result;
	}
	
	/// <summary>
	/// True while the next level's challenge has a shard task among its first three tasks whose
	/// counter is still below its limit.
	/// </summary>
	public bool GetSoulShardsMod()
	{
		if (!this.LC)
		{
			this.LC = (Core_LevelControlSc)UnityEngine.GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
		}
		MainTask LocalMainTask = null;
		// The task list of the level after the player's current one is read, and it must hold at
		// least three tasks whenever the first two are not shard tasks.
		if (this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks[0].type == MainTask.Type.TASK_SHARDS)
		{
			LocalMainTask = this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks[0];
		}
		else
		{
			if (this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks[1].type == MainTask.Type.TASK_SHARDS)
			{
				LocalMainTask = this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks[1];
			}
			else
			{
				if (this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks[2].type == MainTask.Type.TASK_SHARDS)
				{
					LocalMainTask = this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks[2];
				}
			}
		}
		return !(LocalMainTask == null) && LocalMainTask.limmit > LocalMainTask.counter;
	}
	
	/// <summary>
	/// CoinPlacement picks the lane as an offset of CoinPlacement - 1 road widths; the value 4
	/// means no coins on this tile.
	/// </summary>
	public void ProcessTile(Tile TrgTile, int CoinPlacement)
	{
		bool LocalBool = false;
		if (this.PickUpPending && !this.PickUpM.gameObject.active && TrgTile.TileInfo.PickUp)
		{
			// A pick-up spawn with mode 0 keeps the tile free of coins.
			if ((int)TrgTile.TileInfo.PickUpMod == 0)
			{
				LocalBool = true;
			}
			this.PickUpPending = false;
			this.PickUpM.transform.position = TrgTile.TileInfo.PickUpSpawn.position;
			UnityEngine.Vector3 LocalVector3 = TrgTile.TileInfo.PickUpSpawn.eulerAngles;
			// The pick-up faces 90 degrees round from its spawn point's yaw.
			float LocalSingle = LocalVector3.y + 90;
			UnityEngine.Vector3 LocalVector32 = this.PickUpM.transform.eulerAngles;
			LocalVector32.y = LocalSingle;
			UnityEngine.Transform LocalTransform = this.PickUpM.transform;
			UnityEngine.Vector3 LocalVector4 = LocalVector32;
			LocalTransform.eulerAngles = LocalVector4;
			this.PickUpM.gameObject.SetActive(true);
		}
		else
		{
			// Shards appear on 4 tiles in 10 while the shard task is open. The soul-shard point is
			// used first, and the pick-up point when that is missing.
			if (this.GetSoulShardsMod() && UnityEngine.Random.Range((int)0, (int)10) > 5)
			{
				if (TrgTile.TileInfo.SoulShard || TrgTile.TileInfo.PickUp)
				{
					UnityEngine.GameObject LocalGameObject = this.FetchShard();
					if (TrgTile.TileInfo.SoulShard)
					{
						LocalGameObject.transform.position = TrgTile.TileInfo.SoulShardPos.position;
					}
					else
					{
						LocalGameObject.transform.position = TrgTile.TileInfo.PickUpSpawn.position;
					}
				}
			}
		}
		if (this.BP.PendingBirds > 0 && TrgTile.TileInfo.BirdPos)
		{
			this.BP.FetchBird(TrgTile);
		}
		// Leftover backlogs are rounded so no tiny run of coins appears: fewer than 4 are dropped
		// and 4 to 9 become 10.
		if (this.CoinsForPlasement < 4)
		{
			this.CoinsForPlasement = 0;
		}
		if (this.CoinsForPlasement >= 4 && this.CoinsForPlasement < 10)
		{
			this.CoinsForPlasement = 10;
		}
		if (!LocalBool && CoinPlacement != 4 && this.CoinsForPlasement > 0)
		{
			UnityEngine.Vector3[] TrgPath = null;
			Core_CoinSc LocalCoinSc = null;
			// Branch 2 and branch 3 keep their own last coin and lane, apart from the main path,
			// so each chain stays continuous across tiles.
			if (TrgTile.TileInfo.Branch == 2 && this.LastCoinL)
			{
				LocalCoinSc = this.LastCoinL;
			}
			else
			{
				if (TrgTile.TileInfo.Branch == 3 && this.LastCoinR)
				{
					LocalCoinSc = this.LastCoinR;
				}
				else
				{
					if (this.LastCoin)
					{
						LocalCoinSc = this.LastCoin;
					}
				}
			}
			int LocalInt = 0;
			if (TrgTile.TileInfo.Branch == 2)
			{
				LocalInt = this.CoinXPosL;
			}
			else
			{
				if (TrgTile.TileInfo.Branch == 3)
				{
					LocalInt = this.CoinXPosR;
				}
				else
				{
					LocalInt = this.CoinXPos;
				}
			}
			bool LocalBool3 = false;
			int LocalInt2 = 0;
			LocalBool3 = TrgTile.TileInfo.CurrentCoinRails != null && TrgTile.TileInfo.CurrentCoinRails.Length > 1;
			LocalInt2 = CoinPlacement - 1;
			bool LocalBool5 = false;
			// Dedicated coin rails are used when they have at least two points; otherwise the
			// tile's normal rails are used.
			TrgPath = (LocalBool3 ? TrgTile.TileInfo.CurrentCoinRails : TrgTile.TileInfo.CurrentRails);
			this.CoinDispenser.position = TrgPath[0];
			this.Path_Pos = 0;
			UnityEngine.Quaternion LocalQuaternion = default(UnityEngine.Quaternion);
			while (!((this.CoinDispenser.position - TrgPath[TrgPath.Length - 1]).magnitude <= this.CoinDispence_Distanse))
			{
				if (this.CoinsForPlasement <= 0)
				{
					break;
				}
				if (LocalBool5 && this.Path_Pos >= 0.30000001f)
				{
					break;
				}
				LocalQuaternion = default(UnityEngine.Quaternion);
				// LastMovment is the gap left between the last coin and the end of the previous
				// tile's path. Taking it off the first step keeps the spacing even across the tile
				// seam; it is cleared right after.
				this.CoinDispenser.position = Spline.MoveOnPath((Spline.Path)TrgPath, this.CoinDispenser.position, ref this.Path_Pos, ref LocalQuaternion, (this.CoinDispence_Distanse - this.LastMovment) / UnityEngine.Time.deltaTime, 100.00000000f, EasingType.Sine, true, true);
				this.LastMovment = 0;
				Core_CoinSc LocalCoinSc2 = this.FetchCoin();
				this.CoinsForPlasement = this.CoinsForPlasement - 1;
				LocalCoinSc2.transform.position = this.CoinDispenser.position + new UnityEngine.Vector3((float)0, 0.15000001f, (float)0);
				if (LocalBool5)
				{
					LocalCoinSc2.transform.position = LocalCoinSc2.transform.position + new UnityEngine.Vector3((float)0, this.CoinDispence_DefaultJump.Evaluate(this.Path_Pos), (float)0);
				}
				if (this.CoinDispence_CurveAffectRot)
				{
					LocalCoinSc2.transform.eulerAngles = LocalQuaternion.eulerAngles;
				}
				else
				{
					UnityEngine.Vector3 LocalVector32 = LocalQuaternion.eulerAngles;
					float LocalSingle3 = LocalVector32.y;
					UnityEngine.Vector3 LocalVector33 = LocalCoinSc2.transform.eulerAngles;
					LocalVector33.y = LocalSingle3;
					UnityEngine.Transform LocalTransform = LocalCoinSc2.transform;
					UnityEngine.Vector3 LocalVector34 = LocalVector33;
					LocalTransform.eulerAngles = LocalVector34;
				}
				UnityEngine.Vector3 LocalVector36 = default(UnityEngine.Vector3);
				UnityEngine.Vector3 LocalVector37 = LocalVector36;
				// With unit scale this moves the coin LocalInt2 road widths along its own local x.
				// For example, CoinPlacement 2 and a RoadWith of 0.5 shift it 0.5 to the side.
				LocalVector37 = LocalCoinSc2.transform.TransformPoint(-LocalInt2 * this.RoadWith, (float)0, (float)0);
				LocalCoinSc2.transform.position = LocalCoinSc2.transform.position + (LocalCoinSc2.transform.position - LocalVector37);
				LocalCoinSc2.MyLastPos = LocalCoinSc2.transform.position;
				if (LocalCoinSc)
				{
					// Each coin's mesh yaw is set CoinDispence_SpinDifference past the previous
					// coin's, so a line of coins spins as a wave.
					UnityEngine.Vector3 LocalVector38 = LocalCoinSc.MyMesh.localEulerAngles;
					float LocalSingle4 = LocalVector38.y + this.CoinDispence_SpinDifference;
					UnityEngine.Vector3 LocalVector39 = LocalCoinSc2.MyMesh.localEulerAngles;
					LocalVector39.y = LocalSingle4;
					UnityEngine.Transform LocalTransform2 = LocalCoinSc2.MyMesh;
					UnityEngine.Vector3 LocalVector310 = LocalVector39;
					LocalTransform2.localEulerAngles = LocalVector310;
				}
				LocalCoinSc = LocalCoinSc2;
			}
			// The lane used here is remembered for this branch's next tile.
			LocalInt = LocalInt2;
			this.LastMovment = (this.CoinDispenser.position - TrgPath[TrgPath.Length - 1]).magnitude;
			if (TrgTile.TileInfo.Branch == 2)
			{
				this.LastCoinL = LocalCoinSc;
			}
			else
			{
				if (TrgTile.TileInfo.Branch == 3)
				{
					this.LastCoinR = LocalCoinSc;
				}
				else
				{
					this.LastCoin = LocalCoinSc;
				}
			}
			if (TrgTile.TileInfo.Branch == 2)
			{
				this.CoinXPosL = LocalInt;
			}
			else
			{
				if (TrgTile.TileInfo.Branch == 3)
				{
					this.CoinXPosR = LocalInt;
				}
				else
				{
					this.CoinXPos = LocalInt;
				}
			}
			bool LocalBool6 = false;
			bool LocalBool7 = false;
			if (TrgTile.TileInfo.CurrentRails_SubR != null && TrgTile.TileInfo.CurrentRails_SubR.Length > 1)
			{
				LocalBool6 = true;
			}
			if (TrgTile.TileInfo.CurrentRails_SubL != null && TrgTile.TileInfo.CurrentRails_SubL.Length > 1)
			{
				LocalBool7 = true;
			}
			// When both side rails exist, only one is filled: "> 5" passes 4 times in 10 and keeps
			// the left one, otherwise the right one is kept.
			if (LocalBool6 && LocalBool7)
			{
				if (UnityEngine.Random.Range((int)0, (int)10) > 5)
				{
					LocalBool6 = false;
				}
				else
				{
					LocalBool7 = false;
				}
			}
			if (LocalBool7)
			{
				// Side rails get 5 extra coins from the shared backlog. The -0.15 start makes the
				// first step 0.15 longer than the normal spacing.
				this.CoinsForPlasement = this.CoinsForPlasement + 5;
				this.LastMovment = -0.15000001f;
				TrgPath = TrgTile.TileInfo.CurrentRails_SubL;
				if (this.CoinsForPlasement > 0)
				{
					this.CoinDispenser.position = TrgPath[0];
					this.Path_Pos = 0;
					while (!((this.CoinDispenser.position - TrgPath[TrgPath.Length - 1]).magnitude <= this.CoinDispence_Distanse) && this.CoinsForPlasement > 0)
					{
						this.CoinDispenser.position = Spline.MoveOnPath((Spline.Path)TrgPath, this.CoinDispenser.position, ref this.Path_Pos, ref LocalQuaternion, (this.CoinDispence_Distanse - this.LastMovment) / UnityEngine.Time.deltaTime, 100.00000000f, EasingType.Sine, true, true);
						this.LastMovment = 0;
						Core_CoinSc LocalCoinSc3 = this.FetchCoin();
						this.CoinsForPlasement = this.CoinsForPlasement - 1;
						LocalCoinSc3.transform.position = this.CoinDispenser.position + new UnityEngine.Vector3((float)0, 0.15000001f, (float)0);
						if (this.CoinDispence_CurveAffectRot)
						{
							LocalCoinSc3.transform.eulerAngles = LocalQuaternion.eulerAngles;
						}
						else
						{
							UnityEngine.Vector3 LocalVector313 = LocalQuaternion.eulerAngles;
							float LocalSingle5 = LocalVector313.y;
							UnityEngine.Vector3 LocalVector314 = LocalCoinSc3.transform.eulerAngles;
							LocalVector314.y = LocalSingle5;
							UnityEngine.Transform LocalTransform3 = LocalCoinSc3.transform;
							UnityEngine.Vector3 LocalVector315 = LocalVector314;
							LocalTransform3.eulerAngles = LocalVector315;
						}
						UnityEngine.Vector3 LocalVector316 = default(UnityEngine.Vector3);
						UnityEngine.Vector3 LocalVector317 = LocalVector316;
						// Side-rail coins use the lane stored for that side's branch before this
						// tile, not the lane just used on the main rail.
						LocalVector317 = LocalCoinSc3.transform.TransformPoint(-this.CoinXPosL * this.RoadWith, (float)0, (float)0);
						LocalCoinSc3.transform.position = LocalCoinSc3.transform.position + (LocalCoinSc3.transform.position - LocalVector317);
						if (this.LastCoinL)
						{
							UnityEngine.Vector3 LocalVector318 = this.LastCoinL.MyMesh.localEulerAngles;
							float LocalSingle6 = LocalVector318.y + this.CoinDispence_SpinDifference;
							UnityEngine.Vector3 LocalVector319 = LocalCoinSc3.MyMesh.localEulerAngles;
							LocalVector319.y = LocalSingle6;
							UnityEngine.Transform LocalTransform4 = LocalCoinSc3.MyMesh;
							UnityEngine.Vector3 LocalVector320 = LocalVector319;
							LocalTransform4.localEulerAngles = LocalVector320;
						}
						this.LastCoinL = LocalCoinSc3;
					}
					this.LastMovment = (this.CoinDispenser.position - TrgPath[TrgPath.Length - 1]).magnitude;
				}
			}
			if (LocalBool6)
			{
				this.CoinsForPlasement = this.CoinsForPlasement + 5;
				this.LastMovment = -0.15000001f;
				TrgPath = TrgTile.TileInfo.CurrentRails_SubR;
				if (this.CoinsForPlasement > 0)
				{
					this.CoinDispenser.position = TrgPath[0];
					this.Path_Pos = 0;
					while (!((this.CoinDispenser.position - TrgPath[TrgPath.Length - 1]).magnitude <= this.CoinDispence_Distanse) && this.CoinsForPlasement > 0)
					{
						this.CoinDispenser.position = Spline.MoveOnPath((Spline.Path)TrgPath, this.CoinDispenser.position, ref this.Path_Pos, ref LocalQuaternion, (this.CoinDispence_Distanse - this.LastMovment) / UnityEngine.Time.deltaTime, 100.00000000f, EasingType.Sine, true, true);
						this.LastMovment = 0;
						Core_CoinSc LocalCoinSc4 = this.FetchCoin();
						this.CoinsForPlasement = this.CoinsForPlasement - 1;
						LocalCoinSc4.transform.position = this.CoinDispenser.position + new UnityEngine.Vector3((float)0, 0.15000001f, (float)0);
						if (this.CoinDispence_CurveAffectRot)
						{
							LocalCoinSc4.transform.eulerAngles = LocalQuaternion.eulerAngles;
						}
						else
						{
							UnityEngine.Vector3 LocalVector323 = LocalQuaternion.eulerAngles;
							float LocalSingle7 = LocalVector323.y;
							UnityEngine.Vector3 LocalVector324 = LocalCoinSc4.transform.eulerAngles;
							LocalVector324.y = LocalSingle7;
							UnityEngine.Transform LocalTransform5 = LocalCoinSc4.transform;
							UnityEngine.Vector3 LocalVector325 = LocalVector324;
							LocalTransform5.eulerAngles = LocalVector325;
						}
						UnityEngine.Vector3 LocalVector326 = default(UnityEngine.Vector3);
						UnityEngine.Vector3 LocalVector327 = LocalVector326;
						LocalVector327 = LocalCoinSc4.transform.TransformPoint(-this.CoinXPosR * this.RoadWith, (float)0, (float)0);
						LocalCoinSc4.transform.position = LocalCoinSc4.transform.position + (LocalCoinSc4.transform.position - LocalVector327);
						if (this.LastCoinR)
						{
							UnityEngine.Vector3 LocalVector328 = this.LastCoinR.MyMesh.localEulerAngles;
							float LocalSingle8 = LocalVector328.y + this.CoinDispence_SpinDifference;
							UnityEngine.Vector3 LocalVector329 = LocalCoinSc4.MyMesh.localEulerAngles;
							LocalVector329.y = LocalSingle8;
							UnityEngine.Transform LocalTransform6 = LocalCoinSc4.MyMesh;
							UnityEngine.Vector3 LocalVector330 = LocalVector329;
							LocalTransform6.localEulerAngles = LocalVector330;
						}
						this.LastCoinR = LocalCoinSc4;
					}
					this.LastMovment = (this.CoinDispenser.position - TrgPath[TrgPath.Length - 1]).magnitude;
				}
			}
			// With nothing owed, the next batch starts at the very start of its path instead of
			// carrying a gap over.
			if (this.CoinsForPlasement == 0)
			{
				this.LastMovment = 0;
			}
		}
	}
	
	/// <summary>
	/// When the path splits, Dir 1 makes the left chain the main one. Any other value uses the
	/// right chain, if it has one.
	/// </summary>
	public void SelectSpin(int Dir)
	{
		if (Dir == 1 && this.LastCoinL)
		{
			this.LastCoin = this.LastCoinL;
		}
		else
		{
			if (Dir != 1 && this.LastCoinR)
			{
				this.LastCoin = this.LastCoinR;
			}
		}
		if (Dir == 1)
		{
			this.CoinXPos = this.CoinXPosL;
		}
		else
		{
			this.CoinXPos = this.CoinXPosR;
		}
	}
	
	public void Main()
	{
	}
}
