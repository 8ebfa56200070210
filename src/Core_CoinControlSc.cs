/*
 * Spawns and recycles the coins, soul shards and timed pick-up for a runner track, and lays coins
 * along each tile's rail splines. Update adds a random batch to CoinsForPlasement every few
 * seconds, and the invoked PlacePickUp may flag a pick-up as pending. ProcessTile spends both on a
 * given tile. Coins and shards come from list pools via FetchCoin and FetchShard and go back
 * through ReturnCoin and ReturnShard, which Core_CoinSc also calls on itself. Per-branch state
 * (last coin, lane, leftover spacing) persists between ProcessTile calls so rows continue across
 * tiles, and SelectSpin copies a side branch's state into the main one.
 */
using System;
using System.Collections.Generic;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class Core_CoinControlSc : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Seconds between coin batches, jittered by up to one second either way in Update.
	/// </summary>
	public float CoinSpwnRate;
	
	/// <summary>
	/// Inactive coins waiting for reuse; FetchCoin takes from the front and ReturnCoin appends to
	/// the back.
	/// </summary>
	private System.Collections.Generic.List<Core_CoinSc> CoinPool;
	
	/// <summary>
	/// Inactive shards, pooled the same way as coins.
	/// </summary>
	private System.Collections.Generic.List<UnityEngine.GameObject> ShardPool;
	
	private Core_SesStatControlSc SSC;
	
	private Core_TutorialControlSc TC;
	
	private Core_BoostDataSc BD;
	
	private BirdPoolSc BP;
	
	private Core_LevelControlSc LC;
	
	public UnityEngine.Transform CoinPref;
	
	public UnityEngine.Transform ShardPref;
	
	/// <summary>
	/// Empty scene object moved along a tile's rail to find each coin position; it is created in
	/// Start, so ProcessTile needs Start to have run.
	/// </summary>
	private UnityEngine.Transform CoinDispenser;
	
	/// <summary>
	/// Spline progress of the dispenser, reset to 0 at the start of each rail and advanced by
	/// Spline.MoveOnPath.
	/// </summary>
	private float Path_Pos;
	
	public float CoinDispence_Distanse;
	
	public float CoinDispence_RotSpeed;
	
	public bool CoinDispence_CurveAffectRot;
	
	public float CoinDispence_LineChangeSpeed;
	
	public float CoinDispence_SpinDifference;
	
	public UnityEngine.AnimationCurve CoinDispence_DefaultJump;
	
	/// <summary>
	/// Last coin laid on the main branch, used to continue the mesh spin offset on the next tile;
	/// LastCoinL and LastCoinR do the same for branch 2 and branch 3 tiles.
	/// </summary>
	private Core_CoinSc LastCoin;
	
	private Core_CoinSc LastCoinL;
	
	private Core_CoinSc LastCoinR;
	
	private int LastPickUp;
	
	/// <summary>
	/// Gap left between the last coin and its rail end, subtracted from the first step on the next
	/// rail so spacing carries over; set to -0.15 before a side rail.
	/// </summary>
	private float LastMovment;
	
	/// <summary>
	/// Lane offset (CoinPlacement minus one) of the last main-branch row; CoinXPosL and CoinXPosR
	/// hold the branch 2 and branch 3 values.
	/// </summary>
	private int CoinXPos;
	
	private int CoinXPosL;
	
	private int CoinXPosR;
	
	private int TrgXPos;
	
	/// <summary>
	/// Lane spacing, read from the controls' ZWidth in Start.
	/// </summary>
	private float RoadWith;
	
	private bool ChangePos;
	
	private float LastCoinSpawn;
	
	private UnityEngine.GUIText CoinsDebugDisp;
	
	/// <summary>
	/// Set by PlacePickUp once the pick-up master has prepared a spawn; cleared when ProcessTile
	/// places it.
	/// </summary>
	public bool PickUpPending;
	
	/// <summary>
	/// Coins still owed to the track: grows in RandomCoins and by 5 per side row, shrinks by one
	/// per coin laid.
	/// </summary>
	public int CoinsForPlasement;
	
	public Core_PickUpMasterSc PickUpM;
	
	private float coinTimer;
	
	/// <summary>
	/// Read positions in c_PatternLevel1 and c_PatternLevel2, wrapped back to 0 at each array's
	/// end.
	/// </summary>
	private int c_level_1Counter;
	
	private int c_level_2Counter;
	
	/// <summary>
	/// Coin level sequences for tiers 2 and 3; entries other than 1 to 3 make SetLevel change
	/// nothing.
	/// </summary>
	public int[] c_PatternLevel1;
	
	public int[] c_PatternLevel2;
	
	public Core_CoinControlSc() : base()
	{
		this.CoinSpwnRate = 8f;
		this.CoinPool = new System.Collections.Generic.List<Core_CoinSc>();
		this.ShardPool = new System.Collections.Generic.List<UnityEngine.GameObject>();
	}
	
	public void Start()
	{
		// Collaborators are found by scene object name; GetSoulShardsMod finds LC again if it is
		// still missing.
		this.SSC = (Core_SesStatControlSc)UnityEngine.GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
		this.TC = (Core_TutorialControlSc)UnityEngine.GameObject.Find("TutorialControl").GetComponent(typeof(Core_TutorialControlSc));
		this.BD = (Core_BoostDataSc)UnityEngine.GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc));
		this.BP = (BirdPoolSc)UnityEngine.GameObject.Find("BirdPool").GetComponent(typeof(BirdPoolSc));
		this.LC = (Core_LevelControlSc)UnityEngine.GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
		UnityEngine.GameObject dispenserObject = new UnityEngine.GameObject();
		this.CoinDispenser = dispenserObject.transform;
		this.CoinDispenser.name = "MainBranch Coin Dispenser";
		this.RoadWith = ((Core_ControlsSc)UnityEngine.GameObject.Find("GameControls").GetComponent(typeof(Core_ControlsSc))).ZWidth;
		// First pick-up attempt after 40 seconds, then one every 20 seconds.
		this.InvokeRepeating("PlacePickUp", 40f, 20f);
	}
	
	public void Update()
	{
		// RandomCoins runs once time passes coinTimer; with the default CoinSpwnRate of 8 the next
		// batch comes 7 to 9 seconds later.
		if (this.coinTimer >= UnityEngine.Time.time)
		{
			return;
		}
		this.coinTimer = UnityEngine.Time.time + this.CoinSpwnRate + UnityEngine.Random.Range(-1f, 1f);
		this.RandomCoins();
	}
	
	public void PlacePickUp()
	{
		// Needs no tutorial, a running session and an inactive pick-up, then passes 6 times in 10
		// (values 4 to 9 of 0 to 9). Only then is PrepereSpawn asked with a random index 0 to 4,
		// and only its true result marks the pick-up pending.
		if (!this.TC.TutorialActive && GameInfo.SessionInProgress && !this.PickUpM.gameObject.active && UnityEngine.Random.Range(0, 10) > 3 && this.PickUpM.PrepereSpawn(UnityEngine.Random.Range(0, 5)))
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
		// Adds 25 to 44 coins, as the integer Range excludes its upper bound; batches pile up if
		// ProcessTile has not spent earlier ones.
		this.CoinsForPlasement = this.CoinsForPlasement + UnityEngine.Random.Range(25, 45);
	}
	
	public void ReturnAllCoins()
	{
		// Walks the children of this object, where FetchCoin and FetchShard parent new instances,
		// and returns the active ones through ReturnCoin; a child without Core_CoinSc yields null,
		// which ReturnCoin ignores.
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.transform);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is UnityEngine.Transform))
			{
				current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(UnityEngine.Transform));
			}
			UnityEngine.Transform coinTransform = (UnityEngine.Transform)current;
			if (coinTransform.gameObject.active)
			{
				this.ReturnCoin((Core_CoinSc)coinTransform.GetComponent(typeof(Core_CoinSc)));
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, coinTransform);
			}
		}
		// Birds are cleared along with the coins.
		this.BP.ReturnAllBirds();
	}
	
	/// <summary>
	/// Pooled coins stay parented and are only hidden; FetchCoin reactivates them.
	/// </summary>
	public void ReturnCoin(Core_CoinSc TrgCoin)
	{
		if (!(TrgCoin == null))
		{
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
	/// Reuses the oldest pooled coin. If the pool is empty it instantiates CoinPref under this
	/// object, wires its first child as MyMesh and sets its spin speed. Either way GetCoinLevel
	/// re-rolls the level, which can advance a pattern counter.
	/// </summary>
	public Core_CoinSc FetchCoin()
	{
		Core_CoinSc result = null;
		if (this.CoinPool.Count > 0)
		{
			result = this.CoinPool[0];
			this.CoinPool.RemoveAt(0);
			result.gameObject.SetActive(true);
			// Only reused coins stamp LastCoinSpawn.
			this.LastCoinSpawn = UnityEngine.Time.time;
		}
		else
		{
			UnityEngine.Transform coinTransform = (UnityEngine.Transform)UnityEngine.Object.Instantiate(this.CoinPref);
			coinTransform.parent = this.transform;
			coinTransform.name = this.CoinPref.name;
			result = (Core_CoinSc)coinTransform.GetComponent(typeof(Core_CoinSc));
			result.MyMesh = coinTransform.GetChild(0);
			result.RotSpeed = this.CoinDispence_RotSpeed;
		}
		result.SetLevel(this.GetCoinLevel());
		return result;
	}
	
	public int GetCoinLevel()
	{
		// The upgrade level chooses the distance thresholds for the tier. For example, upgrade 4
		// at distance 1500 gives tier 2, and upgrade 5 at 1600 gives tier 3. Upgrade 0 is always
		// tier 1, and a level outside 0 to 5 leaves tier 0.
		int upgradeLevel = this.BD.PickUpData[4].CurrentLevel;
		int tier = 0;
		int coinLevel = 0;
		{
			if (upgradeLevel == 0)
			{
				tier = 1;
			}
			else
			{
				if (upgradeLevel == 1)
				{
					tier = ((this.SSC.Distance <= 2000) ? 1 : 2);
				}
				else
				{
					if (upgradeLevel == 2)
					{
						tier = ((this.SSC.Distance <= 1500) ? 1 : 2);
					}
					else
					{
						if (upgradeLevel == 3)
						{
							tier = ((this.SSC.Distance <= 1000) ? 1 : 2);
						}
						else
						{
							if (upgradeLevel == 4)
							{
								tier = ((this.SSC.Distance <= 2000) ? ((this.SSC.Distance <= 1000) ? 1 : 2) : 3);
							}
							else
							{
								if (upgradeLevel == 5)
								{
									tier = ((this.SSC.Distance <= 1500) ? ((this.SSC.Distance <= 1000) ? 1 : 2) : 3);
								}
							}
						}
					}
				}
			}
		}
		{
			// Tier 1 gives level 1. Tiers 2 and 3 read the next entry of their pattern and advance
			// its counter, so repeated calls cycle through the arrays. Tier 0 returns 0, and
			// SetLevel then keeps the coin's previous level.
			if (tier == 1)
			{
				coinLevel = 1;
			}
			else
			{
				if (tier == 2)
				{
					coinLevel = this.c_PatternLevel1[this.c_level_1Counter];
					this.c_level_1Counter++;
					if (this.c_level_1Counter == this.c_PatternLevel1.Length)
					{
						this.c_level_1Counter = 0;
					}
				}
				else
				{
					if (tier == 3)
					{
						coinLevel = this.c_PatternLevel2[this.c_level_2Counter];
						this.c_level_2Counter++;
						if (this.c_level_2Counter == this.c_PatternLevel2.Length)
						{
							this.c_level_2Counter = 0;
						}
					}
				}
			}
		}
		return coinLevel;
	}
	
	/// <summary>
	/// Same pooling as FetchCoin but without level or spin setup; a reused shard keeps its old
	/// position until the caller moves it.
	/// </summary>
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
			UnityEngine.Transform shardTransform = (UnityEngine.Transform)UnityEngine.Object.Instantiate(this.ShardPref);
			shardTransform.parent = this.transform;
			shardTransform.name = this.ShardPref.name;
			result = shardTransform.gameObject;
		}
		return result;
	}
	
	/// <summary>
	/// Checks the first three tasks of the next player level's challenge, in order 0, 1, 2. It
	/// reports whether the first shard task found is still incomplete.
	/// </summary>
	public bool GetSoulShardsMod()
	{
		if (!this.LC)
		{
			this.LC = (Core_LevelControlSc)UnityEngine.GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
		}
		MainTask shardTask = null;
		if (this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks[0].type == MainTask.Type.TASK_SHARDS)
		{
			shardTask = this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks[0];
		}
		else
		{
			if (this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks[1].type == MainTask.Type.TASK_SHARDS)
			{
				shardTask = this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks[1];
			}
			else
			{
				if (this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks[2].type == MainTask.Type.TASK_SHARDS)
				{
					shardTask = this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks[2];
				}
			}
		}
		// No shard task gives false, and so does a task whose counter has reached limmit, e.g.
		// limmit 10 with counter 10.
		return !(shardTask == null) && shardTask.limmit > shardTask.counter;
	}
	
	public void ProcessTile(Tile TrgTile, int CoinPlacement)
	{
		bool skipCoins = false;
		// A pending pick-up takes precedence over shards and only goes onto tiles flagged for it;
		// PickUpOnly tiles then get no coins.
		if (this.PickUpPending && !this.PickUpM.gameObject.active && TrgTile.TileInfo.PickUp)
		{
			if (TrgTile.TileInfo.PickUpMod == PickUpMod.PickUpOnly)
			{
				skipCoins = true;
			}
			this.PickUpPending = false;
			this.PickUpM.transform.position = TrgTile.TileInfo.PickUpSpawn.position;
			// Turns the pick-up 90 degrees from the spawn point's yaw.
			float pickUpYaw = TrgTile.TileInfo.PickUpSpawn.eulerAngles.y + 90;
			UnityEngine.Vector3 pickUpAngles = this.PickUpM.transform.eulerAngles;
			pickUpAngles.y = pickUpYaw;
			this.PickUpM.transform.eulerAngles = pickUpAngles;
			this.PickUpM.gameObject.SetActive(true);
		}
		else
		{
			// Shards appear only while a shard task is open, 4 times in 10. They prefer the tile's
			// shard point and fall back to its pick-up spawn.
			if (this.GetSoulShardsMod() && UnityEngine.Random.Range(0, 10) > 5)
			{
				if (TrgTile.TileInfo.SoulShard || TrgTile.TileInfo.PickUp)
				{
					UnityEngine.GameObject shard = this.FetchShard();
					if (TrgTile.TileInfo.SoulShard)
					{
						shard.transform.position = TrgTile.TileInfo.SoulShardPos.position;
					}
					else
					{
						shard.transform.position = TrgTile.TileInfo.PickUpSpawn.position;
					}
				}
			}
		}
		// Birds are checked on every tile, whichever pick-up branch ran.
		if (this.BP.PendingBirds > 0 && TrgTile.TileInfo.BirdPos)
		{
			this.BP.FetchBird(TrgTile);
		}
		// Small leftovers are adjusted: 1 to 3 coins are dropped, and 4 to 9 are raised to 10, so
		// 7 becomes 10.
		if (this.CoinsForPlasement < 4)
		{
			this.CoinsForPlasement = 0;
		}
		if (this.CoinsForPlasement >= 4 && this.CoinsForPlasement < 10)
		{
			this.CoinsForPlasement = 10;
		}
		// CoinPlacement 4 lays no coins; other values become a lane offset of CoinPlacement minus
		// one, so 0 gives -1 and 2 gives +1.
		if (!skipCoins && CoinPlacement != 4 && this.CoinsForPlasement > 0)
		{
			UnityEngine.Vector3[] TrgPath = null;
			Core_CoinSc prevCoin = null;
			// The spin chain continues from the last coin of this tile's branch, falling back to
			// the main-branch coin.
			if (TrgTile.TileInfo.Branch == 2 && this.LastCoinL)
			{
				prevCoin = this.LastCoinL;
			}
			else
			{
				if (TrgTile.TileInfo.Branch == 3 && this.LastCoinR)
				{
					prevCoin = this.LastCoinR;
				}
				else
				{
					if (this.LastCoin)
					{
						prevCoin = this.LastCoin;
					}
				}
			}
			int lane = 0;
			if (TrgTile.TileInfo.Branch == 2)
			{
				lane = this.CoinXPosL;
			}
			else
			{
				if (TrgTile.TileInfo.Branch == 3)
				{
					lane = this.CoinXPosR;
				}
				else
				{
					lane = this.CoinXPos;
				}
			}
			// Dedicated coin rails are used only with at least two points; otherwise coins follow
			// the tile's ordinary rail.
			bool hasCoinRails = TrgTile.TileInfo.CurrentCoinRails != null && TrgTile.TileInfo.CurrentCoinRails.Length > 1;
			int laneOffset = CoinPlacement - 1;
			bool jumpArc = false;
			TrgPath = (hasCoinRails ? TrgTile.TileInfo.CurrentCoinRails : TrgTile.TileInfo.CurrentRails);
			this.CoinDispenser.position = TrgPath[0];
			this.Path_Pos = 0;
			UnityEngine.Quaternion pathRotation = default(UnityEngine.Quaternion);
			// Lays one coin per step until the dispenser is within one spacing of the rail end or
			// the budget runs out; a rail shorter than that gets no coins and keeps the budget.
			while (!((this.CoinDispenser.position - TrgPath[TrgPath.Length - 1]).magnitude <= this.CoinDispence_Distanse))
			{
				if (this.CoinsForPlasement <= 0)
				{
					break;
				}
				if (jumpArc && this.Path_Pos >= 0.3f)
				{
					break;
				}
				pathRotation = default(UnityEngine.Quaternion);
				// The first step is shortened by LastMovment, the gap left on the previous rail,
				// so spacing continues across tiles; after it LastMovment is zeroed.
				this.CoinDispenser.position = Spline.MoveOnPath(TrgPath, this.CoinDispenser.position, ref this.Path_Pos, ref pathRotation, (this.CoinDispence_Distanse - this.LastMovment) / UnityEngine.Time.deltaTime, 100f, EasingType.Sine, true, true);
				this.LastMovment = 0;
				Core_CoinSc coin = this.FetchCoin();
				this.CoinsForPlasement = this.CoinsForPlasement - 1;
				// Coins sit 0.15 above the rail point.
				coin.transform.position = this.CoinDispenser.position + new UnityEngine.Vector3(0f, 0.15f, 0f);
				if (jumpArc)
				{
					coin.transform.position = coin.transform.position + new UnityEngine.Vector3(0f, this.CoinDispence_DefaultJump.Evaluate(this.Path_Pos), 0f);
				}
				// Applies either the full path rotation or only its yaw, which keeps the coin's
				// other angles.
				if (this.CoinDispence_CurveAffectRot)
				{
					coin.transform.eulerAngles = pathRotation.eulerAngles;
				}
				else
				{
					UnityEngine.Vector3 coinAngles = coin.transform.eulerAngles;
					coinAngles.y = pathRotation.eulerAngles.y;
					coin.transform.eulerAngles = coinAngles;
				}
				// With unit scale this moves the coin laneOffset road widths along its own local x.
				// For example, CoinPlacement 2 and a RoadWith of 0.5 shift it 0.5 to the side.
				UnityEngine.Vector3 lanePoint = coin.transform.TransformPoint(-laneOffset * this.RoadWith, 0f, 0f);
				coin.transform.position = coin.transform.position + (coin.transform.position - lanePoint);
				coin.MyLastPos = coin.transform.position;
				// Each coin's mesh is turned CoinDispence_SpinDifference degrees past the previous
				// one's; a first coin with no predecessor keeps its mesh angle.
				if (prevCoin)
				{
					float meshYaw = prevCoin.MyMesh.localEulerAngles.y + this.CoinDispence_SpinDifference;
					UnityEngine.Vector3 meshAngles = coin.MyMesh.localEulerAngles;
					meshAngles.y = meshYaw;
					coin.MyMesh.localEulerAngles = meshAngles;
				}
				prevCoin = coin;
			}
			lane = laneOffset;
			// Gap left to the rail end, carried into the next rail's first step.
			this.LastMovment = (this.CoinDispenser.position - TrgPath[TrgPath.Length - 1]).magnitude;
			// Stores the chain end and lane for this tile's branch: 2 writes the L fields, 3 the R
			// fields, any other value the main ones.
			if (TrgTile.TileInfo.Branch == 2)
			{
				this.LastCoinL = prevCoin;
			}
			else
			{
				if (TrgTile.TileInfo.Branch == 3)
				{
					this.LastCoinR = prevCoin;
				}
				else
				{
					this.LastCoin = prevCoin;
				}
			}
			if (TrgTile.TileInfo.Branch == 2)
			{
				this.CoinXPosL = lane;
			}
			else
			{
				if (TrgTile.TileInfo.Branch == 3)
				{
					this.CoinXPosR = lane;
				}
				else
				{
					this.CoinXPos = lane;
				}
			}
			// Side sub-rails need at least two points. If both exist only one is used, the left
			// one 4 times in 10.
			bool fillRight = false;
			bool fillLeft = false;
			if (TrgTile.TileInfo.CurrentRails_SubR != null && TrgTile.TileInfo.CurrentRails_SubR.Length > 1)
			{
				fillRight = true;
			}
			if (TrgTile.TileInfo.CurrentRails_SubL != null && TrgTile.TileInfo.CurrentRails_SubL.Length > 1)
			{
				fillLeft = true;
			}
			if (fillRight && fillLeft)
			{
				if (UnityEngine.Random.Range(0, 10) > 5)
				{
					fillRight = false;
				}
				else
				{
					fillLeft = false;
				}
			}
			if (fillLeft)
			{
				// The side row gets 5 more coins and a LastMovment of -0.15, which lengthens its
				// first step by 0.15. Its lane comes from CoinXPosL rather than laneOffset, and
				// its spin chain from LastCoinL.
				this.CoinsForPlasement = this.CoinsForPlasement + 5;
				this.LastMovment = -0.15f;
				TrgPath = TrgTile.TileInfo.CurrentRails_SubL;
				if (this.CoinsForPlasement > 0)
				{
					this.CoinDispenser.position = TrgPath[0];
					this.Path_Pos = 0;
					while (!((this.CoinDispenser.position - TrgPath[TrgPath.Length - 1]).magnitude <= this.CoinDispence_Distanse) && this.CoinsForPlasement > 0)
					{
						this.CoinDispenser.position = Spline.MoveOnPath(TrgPath, this.CoinDispenser.position, ref this.Path_Pos, ref pathRotation, (this.CoinDispence_Distanse - this.LastMovment) / UnityEngine.Time.deltaTime, 100f, EasingType.Sine, true, true);
						this.LastMovment = 0;
						Core_CoinSc coin = this.FetchCoin();
						this.CoinsForPlasement = this.CoinsForPlasement - 1;
						coin.transform.position = this.CoinDispenser.position + new UnityEngine.Vector3(0f, 0.15f, 0f);
						if (this.CoinDispence_CurveAffectRot)
						{
							coin.transform.eulerAngles = pathRotation.eulerAngles;
						}
						else
						{
							UnityEngine.Vector3 coinAngles = coin.transform.eulerAngles;
							coinAngles.y = pathRotation.eulerAngles.y;
							coin.transform.eulerAngles = coinAngles;
						}
						UnityEngine.Vector3 lanePoint = coin.transform.TransformPoint(-this.CoinXPosL * this.RoadWith, 0f, 0f);
						coin.transform.position = coin.transform.position + (coin.transform.position - lanePoint);
						if (this.LastCoinL)
						{
							float meshYaw = this.LastCoinL.MyMesh.localEulerAngles.y + this.CoinDispence_SpinDifference;
							UnityEngine.Vector3 meshAngles = coin.MyMesh.localEulerAngles;
							meshAngles.y = meshYaw;
							coin.MyMesh.localEulerAngles = meshAngles;
						}
						this.LastCoinL = coin;
					}
					this.LastMovment = (this.CoinDispenser.position - TrgPath[TrgPath.Length - 1]).magnitude;
				}
			}
			// Mirrors the left row, using CoinXPosR and LastCoinR.
			if (fillRight)
			{
				this.CoinsForPlasement = this.CoinsForPlasement + 5;
				this.LastMovment = -0.15f;
				TrgPath = TrgTile.TileInfo.CurrentRails_SubR;
				if (this.CoinsForPlasement > 0)
				{
					this.CoinDispenser.position = TrgPath[0];
					this.Path_Pos = 0;
					while (!((this.CoinDispenser.position - TrgPath[TrgPath.Length - 1]).magnitude <= this.CoinDispence_Distanse) && this.CoinsForPlasement > 0)
					{
						this.CoinDispenser.position = Spline.MoveOnPath(TrgPath, this.CoinDispenser.position, ref this.Path_Pos, ref pathRotation, (this.CoinDispence_Distanse - this.LastMovment) / UnityEngine.Time.deltaTime, 100f, EasingType.Sine, true, true);
						this.LastMovment = 0;
						Core_CoinSc coin = this.FetchCoin();
						this.CoinsForPlasement = this.CoinsForPlasement - 1;
						coin.transform.position = this.CoinDispenser.position + new UnityEngine.Vector3(0f, 0.15f, 0f);
						if (this.CoinDispence_CurveAffectRot)
						{
							coin.transform.eulerAngles = pathRotation.eulerAngles;
						}
						else
						{
							UnityEngine.Vector3 coinAngles = coin.transform.eulerAngles;
							coinAngles.y = pathRotation.eulerAngles.y;
							coin.transform.eulerAngles = coinAngles;
						}
						UnityEngine.Vector3 lanePoint = coin.transform.TransformPoint(-this.CoinXPosR * this.RoadWith, 0f, 0f);
						coin.transform.position = coin.transform.position + (coin.transform.position - lanePoint);
						if (this.LastCoinR)
						{
							float meshYaw = this.LastCoinR.MyMesh.localEulerAngles.y + this.CoinDispence_SpinDifference;
							UnityEngine.Vector3 meshAngles = coin.MyMesh.localEulerAngles;
							meshAngles.y = meshYaw;
							coin.MyMesh.localEulerAngles = meshAngles;
						}
						this.LastCoinR = coin;
					}
					this.LastMovment = (this.CoinDispenser.position - TrgPath[TrgPath.Length - 1]).magnitude;
				}
			}
			// With the budget spent, the next rail starts with a full step.
			if (this.CoinsForPlasement == 0)
			{
				this.LastMovment = 0;
			}
		}
	}
	
	/// <summary>
	/// Copies a side branch's state into the main branch: Dir 1 takes the L chain and lane, any
	/// other value the R ones. The chain coin is copied only when one exists, while the lane is
	/// always copied.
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
