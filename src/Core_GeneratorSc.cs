/*
 * Builds the running track ahead of the player from pooled tile objects. GenSet fills TileOrder
 * with a zone's sequence of tile keys, and ProcessCoinPath fills the parallel TileCoinOrder with a
 * coin lane for each tile. Update calls Step when the cursor GenHelper is near the player and
 * roughly beside them. Step pops the front entries and places a plain tile or a corner, then
 * advances the cursor with MoveNextStep. A corner builds one-tile branches on the BranchHelper
 * cursors and sets Branch flags, which halt Step until BranchSelection moves GenHelper onto the
 * chosen side. When the queue empties, NextZone picks a new zone and GenSet refills it.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

#pragma warning disable 0168
#pragma warning disable 0219

/// <summary>
/// This script handles track generation.
/// </summary>
[Serializable]
public class Core_GeneratorSc : MonoBehaviour
{
    /// <summary>
    /// One flag per side while a branch is open; Step places nothing while either is set.
    /// </summary>
    bool[] Branch = new bool[2];
    Transform GenHelper;
    /// <summary>
    /// Cursors for the left branch [0] and the right branch [1].
    /// </summary>
    Transform[] BranchHelper = new Transform[2];
    /// <summary>
    /// Placed at the player each frame and turned toward GenHelper, so its yaw gives the bearing to
    /// the cursor.
    /// </summary>
    Transform VisibilityCheckHelper;
    Core_PoolSc PC;
    Core_CoinControlSc CoinC;
    /// <summary>
    /// Indexed by branch number minus one (main 1, left 2, right 3); holds a random TileChain entry
    /// of the last tile fetched on that branch, or zero.
    /// </summary>
    Vector3[] nextChainInBranch = new Vector3[3];
    /// <summary>
    /// Queue of tile keys: zero-based zone in x, type in y, id in z. Step adds one to each part
    /// before using it.
    /// </summary>
    List<Vector3> TileOrder = new List<Vector3>();
    List<int> TileCoinOrder = new List<int>();
    /// <summary>
    /// The last four keys returned by TileRepCheckF, newest first. The x = -1 set in Start never
    /// matches a real key, whose x is a zone index of 0 or more.
    /// </summary>
    Vector3[] TileRepCheck = new Vector3[4];
    Core_TutorialControlSc TC;
    public int DoubleCleanTileChance = 0;
    public AnimationCurve DoubleCleanTileProgress = null;
    /// <summary>
    /// Counts GenSet loop passes across all calls and is not reset in this class, so the curve is
    /// read at an ever-growing position.
    /// </summary>
    int DoubleCleanTileCounter = 0;
    /// <summary>
    /// Exclusive upper bound of the random gap between corners.
    /// </summary>
    public int CornerRate = 0;
    public bool TestBranchRight = false;
    public bool TestBranchLeft = false;
    bool Active = false;
    public Material[] Skyboxes = null;
    public int curentZone = 0;
    Core_SesStatControlSc SSC = null;
    public int RockZoneFromM = 0;
    public int LavaZoneFromM = 0;

    public void Start()
    {
        CoinC = (Core_CoinControlSc)GameObject.Find("CoinControl").GetComponent(typeof(Core_CoinControlSc));
        GameObject Helper = new GameObject();
        GenHelper = Helper.transform;
        GenHelper.name = "MainBranch";
        // The clones are made from the already-named helper and are then renamed, giving four
        // separate cursors.
        BranchHelper[0] = (Transform)UnityEngine.Object.Instantiate(Helper.transform);
        BranchHelper[0].name = "LeftBranch";
        BranchHelper[1] = (Transform)UnityEngine.Object.Instantiate(Helper.transform);
        BranchHelper[1].name = "RightBranch";
        VisibilityCheckHelper = (Transform)UnityEngine.Object.Instantiate(Helper.transform);
        VisibilityCheckHelper.name = "VisibilityCheck";
        PC = (Core_PoolSc)GameObject.Find("PoolControl").GetComponent(typeof(Core_PoolSc));
        TC = (Core_TutorialControlSc)GameObject.Find("TutorialControl").GetComponent(typeof(Core_TutorialControlSc));
        TileRepCheck[0].x = -1;
        TileRepCheck[1].x = -1;
        TileRepCheck[2].x = -1;
        TileRepCheck[3].x = -1;
    }


    public void ActivateGen()
    {
        // Sets transform to origin, variables to default values and starts the generation by calling for next step and other methods
        GenHelper.position = new Vector3(0.35f, 0f, 0f);
        GenHelper.eulerAngles = Vector3.zero;
        BranchHelper[0].position = Vector3.zero;
        BranchHelper[1].position = Vector3.zero;
        BranchHelper[0].eulerAngles = Vector3.zero;
        BranchHelper[1].eulerAngles = Vector3.zero;
        Active = true;
        nextChainInBranch[0] = new Vector3(1f, 1f, 1f);
        curentZone = 0;
        GenSet(NextZone(), true, true);
        Step();
    }


    public void  Update ()
    {
        if (Active)
        {
            if (TestBranchLeft)
            {
                TestBranchLeft = false;
                BranchSelection(1);
            }
            if (TestBranchRight)
            {
                TestBranchRight = false;
                BranchSelection(2);
            }
            bool BeatCheck1 = false;
            bool BeatCheck2 = false;
            // Within about 8.37 units, since 8.37² ≈ 70.
            if ((GenHelper.position - GameInfo.PlayerT.position).sqrMagnitude < 70f)
            {
                BeatCheck1 = true;
            }
            VisibilityCheckHelper.position = GameInfo.PlayerT.position;
            VisibilityCheckHelper.LookAt(GenHelper.position);
            if (BeatCheck1)
            {
                // The cursor counts as beside the player when its bearing minus 90° lies within
                // 20° of the player's yaw, which means it lies near the player's local +X axis.
                // For example, yaw 0 and bearing 100 gives 10, so Step runs. At most one tile is
                // placed per frame.
                if (Mathf.Abs(Mathf.DeltaAngle(GameInfo.PlayerT.eulerAngles.y, VisibilityCheckHelper.eulerAngles.y - 90)) < 20)
                {
                    BeatCheck2 = true;
                }
            }
            if (BeatCheck1)
            {
                if (BeatCheck2)
                {
                    Step();
                }
            }
        }
    }


    public void  ChangeSkybox (skyboxChangeType trgType)
    {
        // changes the skyboxes to match enviroments
        if (trgType == skyboxChangeType.HeatSkybox)
        {
            // Skyboxes needs at least two entries: index 0 is heat and index 1 is ice.
            RenderSettings.skybox = Skyboxes[0];
            RenderSettings.fogColor = new Color32(162, 121, 88, 255);
        }
        if (trgType == skyboxChangeType.IceSkybox)
        {
            RenderSettings.skybox = Skyboxes[1];
            RenderSettings.fogColor = new Color32(101, 141, 174, 255);
        }
    }


    public void  Step ()
    {
        // A step in track generation.
        // When it is called from outside, it fetch new track tile object from the pool.
        if (!TC.TutorialActive && !Branch[0] && !Branch[1])
        {
            // The queue cannot be empty here, because the refill below runs as soon as the last
            // entry is removed.
            Vector3 Curent = TileOrder[0];
            int TileConfig = (int)(Curent.x + 1);
            int TileType = (int)(Curent.y + 1);
            int TileID = (int)(Curent.z + 1);
            int CoinData = TileCoinOrder[0];
            TileOrder.RemoveAt(0);
            TileCoinOrder.RemoveAt(0);
            if (TileOrder.Count == 0)
            {
                GenSet(NextZone());
            }
            // Raw corner types 1 to 3 become 2 to 4, and CreateCorner gets 1 (left), 2 (right) or
            // 3 (both).
            if (TileType == 2 || TileType == 3 || TileType == 4)
            {
                CreateCorner(TileType - 1, TileConfig, TileType, GenHelper, CoinData);
            }
            else
            {
                FetchPart(TileConfig, TileType, TileID, 1, GenHelper, CoinData);
            }
        }
        if (TC.TutorialActive && !Branch[0] && !Branch[1])
        {
            // The tutorial supplies the tile directly: config in x, type in y, id in z, coin data
            // in w, with no offset.
            Vector4 Tile = TC.GetTile(GenHelper);
            if (Tile.y == 2 || Tile.y == 3 || Tile.y == 4)
            {
                CreateCorner((int)(Tile.y - 1), (int)Tile.x, (int)Tile.y, GenHelper, (int)Tile.w);
            }
            else
            {
                FetchPart((int)Tile.x, (int)Tile.y, (int)Tile.z, 1, GenHelper, (int)Tile.w);
            }
        }
    }


    public void  FetchPart (int Config, int Type, int Id, int Branch, Transform GenTransform)
    {
        // Coin data 4 is the value ProcessCoinPath gives to tiles outside a coin run.
        FetchPart(Config, Type, Id, Branch, GenTransform, 4);
    }


    public void  FetchPart (int Config, int Type, int Id, int Branch, Transform GenTransform, int CoinData)
    {
        // Fetch a part from the pool with set requirements and calls awake methods on tile
        Tile Selected = new Tile();
        // An id of 0 lets the pool choose; any other value asks for that exact tile.
        if (Id == 0)
        {
            PC.FetchPart(Selected, Config, Type);
        }
        else
        {
            PC.FetchPart(Selected, Config, Type, Id);
        }
        // Branch numbers are 1 for main, 2 for left and 3 for right, as BranchPath passes 1 + Dir.
        // Corners use 0.
        Selected.TileInfo.Branch = Branch;
        if (Selected.TileInfo.TileChain != null && Selected.TileInfo.TileChain.Length > 0)
            nextChainInBranch[Branch - 1] = Selected.TileInfo.TileChain[UnityEngine.Random.Range(0, Selected.TileInfo.TileChain.Length)];
        else
            nextChainInBranch[Branch - 1] = Vector3.zero;
        // Only the yaw is copied from the cursor; the tile keeps its own x and z rotation.
        Selected.Trans.position = GenTransform.position;
        float YRot = GenTransform.eulerAngles.y;
        Vector3 NewRot = Selected.Trans.eulerAngles;
        NewRot.y = YRot;
        Selected.Trans.eulerAngles = NewRot;
        // TileAwake returns the exit point of the tile, and the cursor jumps there, ready for the
        // next tile.
        MoveNextStep(GenTransform, Selected.TileInfo.TileAwake());
        CoinC.ProcessTile(Selected, CoinData);
    }


    public void  CreateCorner (int CornerType, int Config, int Type, Transform GenTransform)
    {
        CreateCorner(CornerType, Config, Type, GenTransform, 4);
    }

    public void  CreateCorner (int CornerType, int Config, int Type, Transform GenTransform, int CoinData)
    {
        // A method that places corners
        Tile Selected = new Tile();
        PC.FetchPart(Selected, Config, Type);
        Selected.TileInfo.Branch = 0;
        Selected.Trans.position = GenTransform.position;
        float YRot = GenTransform.eulerAngles.y;
        Vector3 NewRot = Selected.Trans.eulerAngles;
        NewRot.y = YRot;
        Selected.Trans.eulerAngles = NewRot;
        Selected.TileInfo.TileAwake();
        CoinC.ProcessTile(Selected, CoinData);
        // GenHelper is not moved here: it waits until BranchSelection puts it on the chosen
        // branch. The player is given the first corner-path point of the matching side.
        if (CornerType == 1)
        {
            MoveNextStep(BranchHelper[0],Selected.TileInfo.Rails.GetStepPoint(1));
            BranchPath(Config, 1);
            GameInfo.PlayerSc.NextCornerPos = Selected.TileInfo.Rails.CornerPathLocal_Left[0];
            GameInfo.PlayerSc.NextCorner = true;
            GameInfo.PlayerSc.NextCornerType = 1;
        }
        if (CornerType == 2)
        {
            MoveNextStep(BranchHelper[1],Selected.TileInfo.Rails.GetStepPoint(2));
            BranchPath(Config, 2);
            GameInfo.PlayerSc.NextCornerPos = Selected.TileInfo.Rails.CornerPathLocal_Right[0];
            GameInfo.PlayerSc.NextCorner = true;
            GameInfo.PlayerSc.NextCornerType = 2;
        }
        // A two-way corner builds both branches but gives the player the left corner path,
        // together with type 3.
        if (CornerType == 3)
        {
            MoveNextStep(BranchHelper[1], Selected.TileInfo.Rails.GetStepPoint(2));
            BranchPath(Config, 2);
            MoveNextStep(BranchHelper[0], Selected.TileInfo.Rails.GetStepPoint(1));
            BranchPath(Config, 1);
            GameInfo.PlayerSc.NextCornerPos = Selected.TileInfo.Rails.CornerPathLocal_Left[0];
            GameInfo.PlayerSc.NextCorner = true;
            GameInfo.PlayerSc.NextCornerType = 3;
        }
    }


    public int  NextZone ()
    {
        // Method that determines new zone used to generate tiles on
        if (!SSC)
        {
            SSC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
        }
        bool Complete = false;
        int ZoneNew = 1;
        int LoopProtectionGlobal = 0;
        while (!Complete)
        {
            // Candidates are 1 to 4, since the integer upper bound is exclusive.
            ZoneNew = UnityEngine.Random.Range(1, 5);
            if (!RuntimeServices.EqualityOperator(Singleton<ChallengeController>.Instance.challenge, null) && !RuntimeServices.EqualityOperator(Singleton<ChallengeController>.Instance.challenge.tasks, null))
            {
                foreach (var task in Singleton<ChallengeController>.Instance.challenge.tasks)
                {
                    // The first unfinished challenge task whose location is open at the current
                    // distance has a roughly even chance of replacing the random candidate.
                    if (!task.isCompleted && task.GetLocation() > 0 && (task.GetLocation() == 1 || (task.GetLocation() == 2 && SSC.Distance > RockZoneFromM) || (task.GetLocation() == 3 && SSC.Distance > LavaZoneFromM) || (task.GetLocation() == 4 && SSC.Distance > LavaZoneFromM)))
                    {
                        ZoneNew = UnityEngine.Random.Range(-1f, 1f) > 0 ? ZoneNew : task.GetLocation();
                        break;
                    }
                }
            }
            // Zones 2 to 4 need to differ from the current zone and to have passed their distance
            // threshold. Zone 1 also passes with no change while neither threshold is reached. For
            // example, with RockZoneFromM 500, LavaZoneFromM 1000 and Distance 300, only zone 1
            // can pass.
            if (ZoneNew == 4 && ZoneNew != curentZone && SSC.Distance > LavaZoneFromM)
            {
                Complete = true;
            }
            if (ZoneNew == 3 && ZoneNew != curentZone && SSC.Distance > LavaZoneFromM)
            {
                Complete = true;
            }
            if (ZoneNew == 2 && ZoneNew != curentZone && SSC.Distance > RockZoneFromM)
            {
                Complete = true;
            }
            if (ZoneNew == 1 && (ZoneNew != curentZone || (SSC.Distance <= RockZoneFromM && SSC.Distance <= LavaZoneFromM)))
            {
                Complete = true;
            }
            LoopProtectionGlobal++;
            // After 51 tries the last candidate is returned even if it failed the checks.
            if (LoopProtectionGlobal > 50)
            {
                break;
            }
        }
        return ZoneNew;
    }


    public void  GenSet (int Config)
    {
        GenSet(Config, false, false);
    }

    public void  GenSet (int Config, bool GenAddClearTiles)
    {
        GenSet(Config, GenAddClearTiles, false);
    }


    public void  GenSet (int Config, bool GenAddClearTiles, bool TampleTransition)
    {
        TileOrder.Clear();
        int TileCleanCap = PC.TilePool[Config - 1][6].Count;
        int PartCapASM = 13;
        // CornerCounter grows by two on each plain pass (tile plus padding), so the first corner
        // comes on the third pass: counts 2 and then 4, with 3 <= 4.
        int CornerTimer = 3;
        int CornerCounter = 0;
        curentZone = Config;
        if (!TampleTransition)
        {
            // A normal set opens with a type-4 key of the zone, which Step reads as type 5.
            TileOrder.Add(new Vector3(Config - 1, 4, 0));
        }
        else
        {
            TileOrder.Add(new Vector3(0, 0, 3));
        }
        if (GenAddClearTiles)
        {
            for (int i = 0; i < 4; i++)
            {
                TileOrder.Add(TileRepCheckF(new Vector3(Config - 1, 0, 0)));
            }
        }
        for (int i = 0; i < PartCapASM; i++)
        {
            Vector3 TileNext = new Vector3();
            bool CleanTile = false;
            if (CornerTimer <= CornerCounter)
            {
                TileNext = new Vector3(Config - 1, UnityEngine.Random.Range(1, 4), 0);
                CornerCounter = 0;
                CornerTimer = UnityEngine.Random.Range(1, CornerRate);
            }
            else
            {
                CornerCounter++;
                // TileRepCheckF replaces the z given here with its own random id.
                TileNext = TileRepCheckF(new Vector3(Config - 1, 6, UnityEngine.Random.Range(1, TileCleanCap)));
                CleanTile = true;
            }
            TileOrder.Add(TileNext);
            if (CleanTile)
            {
                // With a chance of 3, rolls 0 to 3 of 0 to 9 (40%) add one type-0 padding tile,
                // and the rest add two.
                if (UnityEngine.Random.Range(0, 10) <= DoubleCleanTileChance)
                {
                    CornerCounter++;
                    TileOrder.Add(TileRepCheckF(new Vector3(Config - 1, 0, 0)));
                }
                else
                {
                    CornerCounter++;
                    TileOrder.Add(TileRepCheckF(new Vector3(Config - 1, 0, 0)));
                    TileOrder.Add(TileRepCheckF(new Vector3(Config - 1, 0, 0)));
                }
            }
            DoubleCleanTileCounter++;
            DoubleCleanTileChance = (int)DoubleCleanTileProgress.Evaluate(DoubleCleanTileCounter);
        }
        // Each set ends with a type-5 key, read as type 6, and its coin plan is rebuilt from
        // scratch.
        TileOrder.Add(new Vector3(Config - 1, 5, 0));
        ProcessCoinPath();
    }

    public void  ProcessCoinPath ()
    {
        int RequiredFreeSpace = 0;
        int[] OpDepth = new int[3];
        int PathOrder = 0;
        Core_Tile_ControlSc eval = null;
        int Special = 0;
        string DebugLog = null;
        int CheckRadius = 7;
        bool LastPart = false;
        TileCoinOrder.Clear();
        for (; PathOrder < TileOrder.Count; PathOrder++)
        {
            // A new coin run is planned only where the previous one ended.
            if (RequiredFreeSpace == PathOrder)
            {
                OpDepth[0] = 0;
                OpDepth[1] = 0;
                OpDepth[2] = 0;
                DebugLog += " \n";
                DebugLog += "Processing next on " + RequiredFreeSpace + "\n";
                LastPart = false;
                for (int Op = 0; Op < 3; Op++)
                {
                    int Cycle = PathOrder;
                    eval = PC.TileScDic[(int)TileOrder[PathOrder].x][(int)TileOrder[PathOrder].y][(int)TileOrder[PathOrder].z];
                    // Each lane is walked forward until a tile marks it as Obstacle, the list
                    // ends, or 7 tiles have been checked. The depth is the distance reached, and
                    // it is 0 when the current tile blocks that lane.
                    while (eval.CoinSetup[Op] != CoinSet.Obstacle && Cycle != TileOrder.Count - 1 && Cycle - PathOrder < CheckRadius)
                    {
                        Cycle++;
                        eval = PC.TileScDic[(int)TileOrder[Cycle].x][(int)TileOrder[Cycle].y][(int)TileOrder[Cycle].z];
                        if (Cycle - PathOrder >= CheckRadius)
                        {
                            LastPart = true;
                        }
                    }
                    OpDepth[Op] = Cycle - PathOrder;
                }
                // A tile where every lane is blocked, or one that directly follows a run, gets 4
                // and planning moves to the next tile. This puts a 4 between runs: after a run
                // over tiles 0 to 2, tile 3 sees 2 before it and is skipped.
                if (OpDepth[0] + OpDepth[1] + OpDepth[2] == 0 || (RequiredFreeSpace > 0 && TileCoinOrder[RequiredFreeSpace - 1] != 4))
                {
                    DebugLog += "DeadLock on " + RequiredFreeSpace + ", Skipped.\n";
                    Special = 4;
                    RequiredFreeSpace = PathOrder + 1;
                }
                else
                {
                    DebugLog += "Calculated Depth " + OpDepth[0] + " " + OpDepth[1] + " " + OpDepth[2] + " \n";
                    int Depth = OpDepth[0];
                    Special = 0;
                    // The deepest lane wins, and ties go to the lower lane. When all three are
                    // equal, rolls 6 to 9 (40%) pick lane 1 and the rest pick a lane at random.
                    if (Depth < OpDepth[1])
                    {
                        Depth = OpDepth[1];
                        Special = 1;
                    }
                    if (OpDepth[Special] < OpDepth[2])
                    {
                        Depth = OpDepth[2];
                        Special = 2;
                    }
                    if (OpDepth[0] == OpDepth[1] && OpDepth[1] == OpDepth[2])
                    {
                        if (UnityEngine.Random.Range(0, 10) > 5)
                        {
                            Depth = OpDepth[1];
                            Special = 1;
                        }
                        else
                        {
                            int Forced = UnityEngine.Random.Range(0, 3);
                            Depth = OpDepth[Forced];
                            Special = Forced;
                        }
                    }
                    DebugLog += "Selected Op " + Special + "\n";
                    RequiredFreeSpace = PathOrder + Depth;
                }
            }
            // When any lane reached the 7-tile radius, the last tile of the run gets 4 instead.
            // For a run from tile 0 with depth 7, tiles 0 to 5 carry the lane, tile 6 gets 4, and
            // tile 7 starts a new run.
            if (LastPart && RequiredFreeSpace == PathOrder + 1)
            {
                LastPart = false;
                TileCoinOrder.Add(4);
            }
            else
            {
                TileCoinOrder.Add(Special);
            }
            DebugLog += PathOrder + " Path: " + TileCoinOrder[TileCoinOrder.Count - 1].ToString() + " " + TileOrder[TileCoinOrder.Count - 1] + "   " + PC.TileName[(int)TileOrder[TileCoinOrder.Count - 1].x][(int)TileOrder[TileCoinOrder.Count - 1].y][(int)TileOrder[TileCoinOrder.Count - 1].z] + "\n";
        }
    }

    public Vector3 TileRepCheckF (Vector3 TrgTile)
    {
        int Cap = PC.TilePool[(int)TrgTile.x][(int)TrgTile.y].Count;
        TrgTile = new Vector3(TrgTile.x, TrgTile.y, UnityEngine.Random.Range(0, Cap));
        // Rerolls until the key is not among the last four picks. This only happens when the pool
        // holds more than 4 ids, since with 4 or fewer all of them could be in the history and the
        // loop might not end. For example, with a cap of 6 and history 0, 2, 3 and 5, only 1 or 4
        // is accepted.
        if (Cap > 4)
        {
            while (TrgTile == TileRepCheck[0] || TrgTile == TileRepCheck[1] || TrgTile == TileRepCheck[2] || TrgTile == TileRepCheck[3])
            {
                TrgTile = new Vector3(TrgTile.x, TrgTile.y, UnityEngine.Random.Range(0, Cap));
            }
        }
        TileRepCheck[3] = TileRepCheck[2];
        TileRepCheck[2] = TileRepCheck[1];
        TileRepCheck[1] = TileRepCheck[0];
        TileRepCheck[0] = TrgTile;
        return TrgTile;
    }


    public void  MoveNextStep (Transform Gen, StepInfo NextStep)
    {
        // Method that moves generator to the next part using StepInfo results from the set awake method.
        Gen.position = NextStep.position;
        // Only the yaw is set; the cursor's x and z rotation stay unchanged.
        float YRot = NextStep.rotation;
        Vector3 NewRot = Gen.eulerAngles;
        NewRot.y = YRot;
        Gen.eulerAngles = NewRot;
    }


    public void  BranchPath (int Config, int Dir)
    {
        // Generates a short branch.
        Branch[Dir - 1] = true;
        int Length = 1;
        for (int j = 0; j < Length; j++)
        {
            Vector3 EvalTile = TileRepCheckF(new Vector3(Config - 1, 1, 0));
            // The zone was passed one-based, so Config - 1 + 1 restores it. The tile is type 1 on
            // branch 2 (left) or 3 (right), and it advances that side's cursor.
            FetchPart((int)EvalTile.x + 1, (int)EvalTile.y, (int)EvalTile.z, 1 + Dir, BranchHelper[Dir - 1]);
        }
    }



    public void  BranchSelection (int Dir)
    {
        // A method that selects a branch after a corner has been completed. Also takes care of returning unused materials and draws selected branch
        Branch[0] = false;
        // Clearing both flags lets Step resume from the chosen cursor.
        Branch[1] = false;
        GenHelper.position = BranchHelper[Dir - 1].position;
        float YRot = BranchHelper[Dir - 1].eulerAngles.y;
        Vector3 NewRot = GenHelper.eulerAngles;
        NewRot.y = YRot;
        GenHelper.eulerAngles = NewRot;
        CoinC.SelectSpin(Dir);
        switch (Dir)
        {
            // Going left hands back the pool branches for main and right, using the same numbers
            // as TileInfo.Branch. Going right hands back main and left.
            case 1:
                PC.ReturnBranch(1);
                PC.ReturnBranch(3);
                PC.ChangeBranch(1);
                break;
            case 2:
                PC.ReturnBranch(1);
                PC.ReturnBranch(2);
                PC.ChangeBranch(1);
                break;
        }
    }

    public void  DeactivateGen ()
    {
        // Sets variables to default values and returns all material to the pool
        PC.ReturnBranch(0);
        PC.ReturnBranch(1);
        PC.ReturnBranch(2);
        PC.ReturnBranch(3);
        Branch[0] = false;
        Branch[1] = false;
        GenHelper.position = new Vector3(0,0,0);
        GenHelper.eulerAngles = Vector3.zero;
        Active = false;
        ChangeSkybox(skyboxChangeType.HeatSkybox);
    }


    public void  ResetGen ()
    {
        // Resets the generator and generates a next part
        PC.ReturnBranch(0);
        PC.ReturnBranch(1);
        PC.ReturnBranch(2);
        PC.ReturnBranch(3);
        Branch[0] = false;
        Branch[1] = false;
        GenHelper.position = new Vector3(0,0,0);
        GenHelper.eulerAngles = Vector3.zero;
        // Keeps the current zone, refills the queue with clear tiles first, and places three tiles
        // ahead of the player.
        GenSet(curentZone, true);
        Step();
        Step();
        Step();
    }
}
