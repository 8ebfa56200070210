// Player: the prefabs the game loads by Resources path (tiles, character manifest and meshes, menu mesh, menu plates),
// built in code and registered with the engine stand-in (stands in for the project's prefab assets).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Prefabs
{
	// Tiles run along local +x from the origin and are flat at rail height (y 0). Lanes: 0 is +z (left), 1 the middle,
	// 2 is -z (right), Lane apart (CoinControl.RoadWith = the scene's ZWidth 0.08); Edge is the half width of the ground.
	const float Len = 4f, CornerAt = 2f, Lane = 0.08f, Edge = 1f;

	public static void RegisterAll()
	{
		string[] lines = ((TextAsset)Resources.Load("TileSetManifest", typeof(TextAsset))).text.Split('\n');
		Dictionary<string, int> variants = new Dictionary<string, int>();
		for (int i = 2; i < lines.Length; i++)
		{
			string[] f = lines[i].Split(',');
			if (f.Length < 3) continue;
			int config = int.Parse(f[0]), type = int.Parse(f[1]), v;
			string name = f[2];
			variants.TryGetValue(f[0] + "," + f[1], out v);
			variants[f[0] + "," + f[1]] = v + 1;
			EngineHost.RegisterPrefab("Environment/TileSet_" + config + "/" + name, () => Tile(name, config, type, v));
		}
		EngineHost.RegisterPrefab("CharacterManifest", Manifest);
		foreach (Character c in Characters())
		{
			string main = c.MainMesh, morf = c.MorfMesh;
			EngineHost.RegisterPrefab("Characters/" + main, () => CharMesh(main, true));
			EngineHost.RegisterPrefab("Characters/" + morf, () => CharMesh(morf, false));
		}
		EngineHost.RegisterPrefab("MenuMesh", MenuMesh);
		EngineHost.RegisterPrefab("Menu/BackPlate", () => Plate("BackPlate"));
		EngineHost.RegisterPrefab("Menu/BackPlate_Slide", () => { GameObject p = Plate("BackPlate_Slide"); Build.Child(p, "WidthPoint", 0.5f, 0, 0); return p; });
	}

	// ---- Tiles (types: 1 clear, 2/3/4 left/right/two-way corner, 5 zone-set opener, 6 closer, 7 obstacles) ----

	static GameObject Tile(string name, int config, int type, int v)
	{
		bool corner = type >= 2 && type <= 4;
		GameObject t = Build.Go(name);
		Core_Tile_ControlSc tc = Build.Add<Core_Tile_ControlSc>(t);
		tc.Config = config; tc.Type = type; tc.Var = v + 1; tc.TriggerDistance = 3f;
		tc.PickUpMod = PickUpMod.PickUpOnly;
		tc.CoinSetup = new CoinSet[] { CoinSet.Free, CoinSet.Free, CoinSet.Free };
		Core_Tile_RailsSc rails = Build.Add<Core_Tile_RailsSc>(Build.Child(t, "Rails"));
		rails.CurvePath = Line(corner ? CornerAt + 1f : Len);
		rails.CornerPath_Left = type == 2 || type == 4 ? Turn(1f) : new Vector3[0];
		rails.CornerPath_Right = type == 3 || type == 4 ? Turn(-1f) : new Vector3[0];
		rails.CoinPath = new Vector3[0]; rails.LocalPath = new Vector3[0]; rails.CoinPathLocal = new Vector3[0];
		rails.CornerPathLocal_Left = new Vector3[0]; rails.CornerPathLocal_Right = new Vector3[0];
		// Ground reaches one unit back under the previous tile, so the runner never stands on a gap while tiles are recycled.
		if (corner) Build.Box(Build.Mesh(t, "Ground", CornerAt - 0.5f, -0.05f, 0), new Vector3(CornerAt + 3f, 0.1f, 5.2f));
		else Build.Box(Build.Mesh(t, "Ground", (Len - 1f) / 2f, -0.05f, 0), new Vector3(Len + 1f, 0.1f, 2f * Edge));
		Build.Mesh(t, "ForceRoad", Len / 2f, 0.01f, 0);
		if (type == 1) Build.Child(t, v % 2 == 0 ? "PickUpSpawn" : "SoulShardSpawn", Len / 2f, 0.1f, 0);
		if (type == 5)
		{
			Build.Child(t, "SoulShardSpawn", 3f, 0.1f, 0);
			GameObject sky = Build.Child(t, "SkyboxTrigger", 1f, 0.25f, 0);
			Build.Box(sky, new Vector3(0.2f, 0.5f, 2f * Edge), true);
			Build.Add<SkyboxChanger>(sky).ChangeType = config == 4 ? skyboxChangeType.IceSkybox : skyboxChangeType.HeatSkybox;
		}
		if (type == 7) Obstacles(t, tc, config, v % 4);
		return t;
	}

	// Type-7 variants: 0 a block on the left and middle lanes (steer right), 1 a low log (jump), 2 a bar at head height
	// (slide; it throws in lava and snow), 3 a slippery patch in the middle and a rock on the right (steer left).
	static void Obstacles(GameObject t, Core_Tile_ControlSc tc, int config, int v)
	{
		CoinSet O = CoinSet.Obstacle, F = CoinSet.Free, J = CoinSet.AlwaysJump;
		if (v == 0) { Obstacle(t, "Block", TriggerType.Crush, 0, 1, 0f, 0.4f); tc.CoinSetup = new CoinSet[] { O, O, F }; Build.Child(t, "SoulShardSpawn", 3f, 0.1f, -Lane); }
		if (v == 1) { Obstacle(t, "Log", TriggerType.Crush, 0, 2, 0f, 0.04f); tc.CoinSetup = new CoinSet[] { J, J, J }; }
		if (v == 2) { Obstacle(t, "Bar", config >= 3 ? TriggerType.SlideThrow : TriggerType.Slide, 0, 2, 0.1f, 0.5f); tc.CoinSetup = new CoinSet[] { F, F, F }; }
		if (v == 3)
		{
			Obstacle(t, "Puddle", TriggerType.Slip, 1, 1, 0f, 0.03f);
			Obstacle(t, "Rock", TriggerType.HardCrush, 2, 2, 0f, 0.4f);
			tc.CoinSetup = new CoinSet[] { F, O, O };
			tc.PickUpMod = PickUpMod.PickUpAndCoins;
			Build.Child(t, "PickUpSpawn", 3f, 0.1f, Lane);
		}
	}

	// A trigger box across lanes first..last (an outer lane reaches the tile's edge, an inner side stops 0.3 lane past the
	// lane's middle, so the runner, 0.08 wide, hits it in that lane and passes it from the next), between heights y0 and y1.
	static void Obstacle(GameObject t, string name, TriggerType type, int first, int last, float y0, float y1)
	{
		float zTop = first == 0 ? Edge : (1 - first + 0.3f) * Lane, zBottom = last == 2 ? -Edge : (1 - last - 0.3f) * Lane;
		GameObject o = Build.Mesh(t, name, CornerAt, (y0 + y1) / 2f, (zTop + zBottom) / 2f);
		Build.Box(o, new Vector3(0.1f, y1 - y0, zTop - zBottom), true);
		Build.Add<ObstacleTriggerSc>(o).MyTriggerType = type;
	}

	// Points every unit along +x, 0..length.
	static Vector3[] Line(float length)
	{
		Vector3[] p = new Vector3[(int)length + 1];
		for (int i = 0; i < p.Length; i++) p[i] = new Vector3(i, 0, 0);
		return p;
	}

	// A quarter turn of radius 1 from the corner point (side +1 left to +z, -1 right to -z), then 1.5 units straight.
	static Vector3[] Turn(float side)
	{
		List<Vector3> p = new List<Vector3>();
		for (int i = 0; i <= 4; i++)
		{
			double a = i * Math.PI / 8;
			p.Add(new Vector3(CornerAt + (float)Math.Sin(a), 0, side * (1f - (float)Math.Cos(a))));
		}
		p.Add(new Vector3(CornerAt + 1f, 0, side * 1.75f));
		p.Add(new Vector3(CornerAt + 1f, 0, side * 2.5f));
		return p.ToArray();
	}

	// ---- Characters ----

	static Character[] Characters()
	{
		return new Character[] {
			Ch("Hunter", BoostPower.SoulBonus, 1, 0, CharacterPriceType.Souls, "", true),
			Ch("Shaman", BoostPower.ScoreBonus, 2, 5000, CharacterPriceType.Souls),
			Ch("Warrior", BoostPower.ShieldBoost, 2, 25, CharacterPriceType.Gems),
			Ch("Panda", BoostPower.InviRunBoost, 3, 199, CharacterPriceType.Purchase, "char_panda"),
			Ch("Rhino", BoostPower.BoostRecharge, 3, 199, CharacterPriceType.Purchase, "char_unknown"),
			Ch("Zuperman", BoostPower.MagnetBoost, 2, 0, CharacterPriceType.Promo),
		};
	}

	static Character Ch(string name, BoostPower boost, int slots, int price, CharacterPriceType priceType, string inApp = "", bool free = false)
	{
		Character c = new Character();
		c.Name = name; c.IOSName = name; c.RealName = name; c.NamePrefix = ""; c.AvatarTexture = name;
		c.MainMesh = name + "_Human"; c.MorfMesh = name + "_Beast";
		c.BoostPower = boost; c.BoostSlots = slots; c.SoundGroup = 0; c.FxColor = Color.white; c.FxScale = 1f;
		c.Price = price; c.PriceType = priceType; c.InShop = true; c.Free = free;
		c.InAppRefrence = inApp; c.AndroidInAppRefrence = inApp;
		return c;
	}

	static GameObject Manifest()
	{
		GameObject go = Build.Go("CharacterManifest");
		Build.Add<CharacterManifestSc>(go).GameCharacters = Characters();
		return go;
	}

	static readonly string[] HumanClips = { "IdleSpawn", "Spawn", "Run", "Jump", "Slide", "Slip", "Dead_1", "Dead_2", "Dead_3", "Morph", "Morph_2" };
	static readonly string[] BeastClips = { "Morph", "Run", "Jump", "Slide", "Slip", "Dead_1", "Dead_2" };
	static readonly string[] HumanBones = { "Base HumanSpine4", "Base HumanLDigit11", "Base HumanRDigit11" };
	static readonly string[] BeastBones = { "DogSpine3", "DogLLegDigit01", "DogRLegDigit01" };

	// Root; child(0) with the Animation, its "Renderer", the effect anchor bones and (human form) "heropoint".
	static GameObject CharMesh(string name, bool human)
	{
		GameObject root = Build.Go(name);
		GameObject body = Build.Child(root, "Body");
		Build.Anim(body, human ? HumanClips : BeastClips);
		Build.Mesh(body, "Renderer");
		string[] bones = human ? HumanBones : BeastBones;
		Build.Child(body, bones[0], 0, 0.12f, 0);
		Build.Child(body, bones[1], 0, 0.05f, 0.04f);
		Build.Child(body, bones[2], 0, 0.05f, -0.04f);
		if (human) Build.Off(Build.Mesh(body, "heropoint", 0, 0.2f, 0));
		return root;
	}

	// ---- Menu pieces ----

	// The menu scene: CamAnim (clips BasePos, Switch) -> pyramid-camera-bone -> CamFix -> MenuCamPivot, in front of the altar.
	static GameObject MenuMesh()
	{
		GameObject root = Build.Go("MenuMesh");
		Build.Mesh(root, "Altar");
		GameObject cam = Build.Child(root, "CamAnim");
		Build.Anim(cam, "BasePos", "Switch");
		GameObject bone = Build.Child(cam, "pyramid-camera-bone", 0, 0.6f, -2.2f);
		bone.transform.localEulerAngles = new Vector3(10f, 0, 0);
		Build.Child(Build.Child(bone, "CamFix"), "MenuCamPivot");
		return root;
	}

	static GameObject Plate(string name)
	{
		GameObject p = Build.Go(name);
		Build.Rend(p);
		return p;
	}
}
