/*
 * Pools environment tile instances and loads their catalogue. Tiles are addressed by 1-based
 * Config, Type and Id, stored 0-based in nested lists: TileName holds each variant's resource name
 * and TilePool holds the inactive instances ready for reuse. LoadTileDatabase fills these lists
 * from the "TileSetManifest" text asset and prewarms one instance per variant, so it must run
 * before FetchPart picks a random variant. FetchPart reuses or instantiates a tile and hands it to
 * a Tile, and ReturnPart puts it back. The branch methods return or merge tiles by branch and keep
 * the GameInfo path lists in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class Core_PoolSc : MonoBehaviour 
{
    string[] TileDataBase_Lines;
    string[] TileDataBase_NameRef;
	
    /// <summary>
    /// Every tile this pool instantiates, whether active or pooled; the branch methods scan it.
    /// </summary>
    public List<Core_Tile_ControlSc> InfoPool = new List<Core_Tile_ControlSc>();
    /// <summary>
    /// Mirroring mode per variant, read by ScalePart.
    /// </summary>
    public List<List<List<int>>> TilingType = new List<List<List<int>>>();
    public List<List<List<List<Transform>>>> TilePool = new List<List<List<List<Transform>>>>();
    public List<List<List<Core_Tile_ControlSc>>> TileScDic = new List<List<List<Core_Tile_ControlSc>>>();
    public List<List<List<string>>> TileName = new List<List<List<string>>>();

    // Use this for initialization
    public void Start() 
    {
	}

    public void FetchPart(Tile TrgTile, int Config, int Type)
    {
        // Random.Range with int bounds excludes the upper bound, so with 3 variants Id is 1, 2 or
        // 3.
        int Id = Random.Range(1, TilePool[Config - 1][Type - 1].Count + 1);
        FetchPart(TrgTile, Config, Type, Id);
    }
    public void FetchPart(Tile TrgTile, int Config, int Type, int Id)
    {
        FetchPart(TrgTile,  Config,  Type,  Id, false);
    }
    public void FetchPart(Tile TrgTile, int Config, int Type, int Id, bool FetchToPool)
    {
        Transform ReturnTrans = null;
        // Reuses the first pooled instance of this variant if there is one; otherwise a new
        // instance is created below.
        if (TilePool[Config-1][Type-1][Id-1].Count > 0)
        {
            ReturnTrans = TilePool[Config - 1][Type - 1][Id - 1][0];
            TilePool[Config - 1][Type - 1][Id - 1].RemoveAt(0);
        }
        if(ReturnTrans == null)
        {
            string TileName = this.TileName[Config - 1][Type - 1][Id-1];
			// The path is "Environment/TileSet_<Config>/<name>". A missing resource is logged with
			// its name before the instantiate attempt.
			if (!(Transform)Resources.Load ("Environment/TileSet_" + Config.ToString() + "/" + TileName, typeof(Transform))) {

				Debug.LogError ("No Tile - " + TileName);

			}
			ReturnTrans = (Transform)Instantiate((Transform)Resources.Load("Environment/TileSet_" + Config.ToString() + "/" + TileName, typeof(Transform)), transform.position, transform.rotation);
            ReturnTrans.name = TileName;
            Core_Tile_ControlSc ptr = (Core_Tile_ControlSc)ReturnTrans.GetComponent(typeof(Core_Tile_ControlSc));
            // Only new instances are recorded, each tagged with Config, Type and Var so that
            // ReturnPart can find its list.
            InfoPool.Add(ptr);
            ptr.Config = Config;
            ptr.Type = Type;
            ptr.Var = Id;
            ptr.MyTransform = ReturnTrans;
            ptr.Rails = (Core_Tile_RailsSc)ReturnTrans.FindChild("Rails").GetComponent(typeof(Core_Tile_RailsSc));

        }
        // FetchToPool puts the instance straight back, which is how prewarming works. TrgTile is
        // then left untouched and may be null.
        if(FetchToPool)
        {
            ReturnPart(ReturnTrans);
        }
        if (!FetchToPool)
        {
            ReturnTrans.gameObject.SetActive(true);
            TrgTile.Trans = ReturnTrans;
            TrgTile.TileInfo = (Core_Tile_ControlSc)ReturnTrans.GetComponent(typeof(Core_Tile_ControlSc));
        }
    }
	public void ReturnBranch(int BranchNo)
    {
        int TmpCount = InfoPool.Count;


        // ReturnPart leaves InfoPool unchanged, so the count captured above stays valid. Branch
        // numbers 1, 2 and 3 match the main, left and right path lists cleared below.
        for (int i = 0; i < TmpCount; i++)
        {
            if (InfoPool[i].TileActive)
                if (InfoPool[i].Branch == BranchNo)
                {
    
                    ReturnPart(InfoPool[i].MyTransform); 
                }
        }

        if(BranchNo == 1)
        {
            GameInfo.RunPath_Main.Clear();
        }

        if (BranchNo == 2)
        {
            GameInfo.RunPath_Sub_Left.Clear();
        }
        if (BranchNo == 3)
        {
            GameInfo.RunPath_Sub_Right.Clear();
        }
	}
	public void ChangeBranch(int BranchNo)
	{
	int TmpCount = InfoPool.Count;
        // Every active tile on a nonzero branch is moved to BranchNo; tiles on branch 0 keep it.
        for (int i = 0; i < TmpCount; i++)
        {
            if (InfoPool[i].TileActive)
                if (InfoPool[i].Branch != 0)
                {

                    InfoPool[i].Branch = BranchNo; 
                }
        }
        List<Core_Tile_ControlSc> LooseEndList = null; 
        if (BranchNo == 2)
        {
            LooseEndList = GameInfo.RunPath_Sub_Left;
        }
        if (BranchNo == 3)
        {
            LooseEndList = GameInfo.RunPath_Sub_Right;
        }

        // Both side paths are appended to the main path, left first, and then emptied, whatever
        // BranchNo is.
        int ListCount = GameInfo.RunPath_Sub_Left.Count;

        for (int i = 0; i < ListCount; i++)
        {
            GameInfo.RunPath_Main.Add(GameInfo.RunPath_Sub_Left[i]);
        }

        ListCount = GameInfo.RunPath_Sub_Right.Count;

        for (int i = 0; i < ListCount; i++)
        {
            GameInfo.RunPath_Main.Add(GameInfo.RunPath_Sub_Right[i]);
        }

        GameInfo.RunPath_Sub_Left.Clear();
        GameInfo.RunPath_Sub_Right.Clear();
	}

	public void ScalePart(Transform TrgPart, int Config, int Type, int Id)
	{
        // Mode 2 flips z at random, mode 3 flips x and z independently, and any other mode leaves
        // the scale alone. Each flip sets the axis to exactly 1 or -1.
        int Mod = TilingType[Config - 1][Type - 1][Id - 1];
        if (Mod == 2)
        {
            // Range(0, 10) >= 5 covers 5 to 9, so each sign is equally likely.
            if (Random.Range(0, 10) >= 5)
            {
                TrgPart.localScale = new Vector3(TrgPart.localScale.x, TrgPart.localScale.y, 1);
            }
            else
            {
                TrgPart.localScale = new Vector3(TrgPart.localScale.x, TrgPart.localScale.y, -1);
            }
        }
        if (Mod == 3)
        {
            if (Random.Range(0, 10) >= 5)
            {
                TrgPart.localScale = new Vector3(1, TrgPart.localScale.y, TrgPart.localScale.z);
            }
            else
            {
                TrgPart.localScale = new Vector3(-1, TrgPart.localScale.y, TrgPart.localScale.z);
            }
            if (Random.Range(0, 10) >= 5)
            {
                TrgPart.localScale = new Vector3(TrgPart.localScale.x, TrgPart.localScale.y, 1);
            }
            else
            {
                TrgPart.localScale = new Vector3(TrgPart.localScale.x, TrgPart.localScale.y, -1);
            }
        }
	}

    public void LoadTileDatabase()
    {
        TextAsset TmpAsset = (TextAsset)Resources.Load("TileSetManifest");
        // The text is split on newlines and the first two lines are skipped. Each remaining row
        // needs at least three comma-separated fields: Config, Type and resource name.
        TileDataBase_Lines = TmpAsset.text.Split(new char[]{"\n"[0]});

        for (int i = 2; i < TileDataBase_Lines.Length; i++)
        {
            string[] Tmp = TileDataBase_Lines[i].Split(new char[] { "," [0], "\n" [0] });
            if(Tmp.Length > 2)
            {
                int Config = int.Parse(Tmp[0]);
                int Type = int.Parse(Tmp[1]);
                // Only one list is added per new Config or Type, so rows must bring Config and
                // Type values in ascending order from 1 without gaps. For example, a first row
                // with Type 2 would index past the end.
                if(TilePool.Count < Config)
                {
                    TileScDic.Add(new List<List<Core_Tile_ControlSc>>());
                    TilePool.Add(new List<List<List<Transform>>>());
                    TileName.Add(new List<List<string>>());
                }
                if(TilePool[Config-1].Count < Type)
                {
                    TileScDic[Config - 1].Add(new List<Core_Tile_ControlSc>());
                    TilePool[Config - 1].Add(new List<List<Transform>>());
                    TileName[Config - 1].Add(new List<string>());
                }

				TilePool[Config - 1][Type - 1].Add(new List<Transform>());
                TileName[Config - 1][Type - 1].Add(Tmp[2]);
                // Id is the variant count that was just increased, so this prewarms exactly the
                // new variant.
                FetchPart(null, Config, Type, TilePool[Config - 1][Type - 1].Count, true);
                // The prewarmed instance sits at index 0 of its fresh pool list.
                TileScDic[Config - 1][Type - 1].Add
                  ((Core_Tile_ControlSc)TilePool[Config - 1][Type - 1][TilePool[Config - 1][Type - 1].Count - 1][0].GetComponent(typeof(Core_Tile_ControlSc)));
            }
        }
    }
    public void ReturnPart(Transform Part)
    {
        // Reparents the tile under the pool and moves it to the pool's position. The tile's own
        // Config, Type and Var choose the list it rejoins.
        Part.parent = this.transform; 
        Part.gameObject.SetActive(false);
        Part.position = transform.position;
        Core_Tile_ControlSc TmpCore = (Core_Tile_ControlSc)Part.GetComponent(typeof(Core_Tile_ControlSc)); 
        TmpCore.TileActive = false;
        TilePool[TmpCore.Config-1][TmpCore.Type-1][TmpCore.Var-1].Add(Part);
    }
    public Vector3 GetTileOrigin(string SearchName)
    {
        Vector3 TmpVector = default(Vector3);
        bool Found = false;
        // Found stops the outer loops, and the break below stops the innermost one.
        for (int c = 0; c < TileName.Count && !Found; c++)
        {
            for (int d = 0; d < TileName[c].Count && !Found; d++)
            {
                for (int e = 0; e < TileName[c][d].Count; e++)
                {
                    if (TileName[c][d][e] == SearchName)
                    {
                        // Returns the 1-based (Config, Type, Id), so a real match is never zero
                        // and zero means not found.
                        TmpVector = new Vector3((c+1),(d+1),(e+1));
                        Found = true;
                        break;
                    }
                }
            }
        }
        if(TmpVector == Vector3.zero)
        {
            Debug.Log("Warning! Tile origin not found.");
        }

        return TmpVector;
    }

    public void Main()
    {
        
    }
}
