// Boot (B1) and the main menu display (M1): the scene as the Player builds it.
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootLoadsEveryTileOfTheManifestIntoThePool()
	{
		Harness.Boot();
		Harness.Run(1);
		Core_PoolSc pool = Harness.Get<Core_PoolSc>("PoolControl");
		Assert.Equal(4, pool.TileName.Count);
		Assert.All(pool.TileName, config => Assert.Equal(7, config.Count));
		Assert.True(pool.TileName[0][0].Count >= 4);
		// one pooled, inactive copy of each manifest tile
		Assert.All(pool.TilePool.SelectMany(c => c).SelectMany(t => t), slot => Assert.Single(slot));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void MainMenuShowsTheSavedSoulsGemsAndLevel()
	{
		Harness.BootSaved(3, 1234, 56);
		Harness.Run(5);
		UiMainMenu ui = Object.FindObjectOfType<UiMainMenu>();
		Assert.Equal("56", ui.CoinText.text);
		Assert.Equal("1234", ui.Diamondnum.text);
		Assert.Equal("3", ui.LvText.text);
		Menu_MainSc menu = Harness.Get<Menu_MainSc>("MenuControl");
		Assert.Equal("1,234", menu.SoulDisplayElements[0].text);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}
}
