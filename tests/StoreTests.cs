// Issue 3: the store through the game's own code, as the scene joins it to the SDK stand-ins.
using UnityEngine;
using Xunit;
using static Harness;

public class StoreTests
{
	static int GemPack(Core_InAppControlSc store)
	{
		return store.LoadedInAppList.FindIndex(e => e.Type == InAppType.Gems && e.Value > 0);
	}

	// Boots (offline if asked: set before the first frame), runs the given seconds and returns the game's log.
	static string BootAndRun(float seconds, bool offline)
	{
		try { return Logged(() => { Harness.Boot(); InternetReachabilityVerifier.SimulateOffline = offline; Harness.Run(seconds); }); }
		finally { InternetReachabilityVerifier.SimulateOffline = false; }
	}

	[Fact]
	public void ReachabilityCheckTurnsTheStoreOnlineAndInitialisesBilling()
	{
		string log = BootAndRun(2, false);
		Assert.True(Store.connectionEstablished);
		// the product list goes out before the init
		int products = log.IndexOf("Billing: products gems_20"), init = log.IndexOf("Billing: initialised");
		Assert.True(products >= 0 && init > products);
	}

	[Fact]
	public void StoreStaysOfflineAndSendsNoBillingInitWhileTheCheckFails()
	{
		string log = BootAndRun(9, true);
		Assert.False(Store.connectionEstablished);
		Assert.DoesNotContain("Billing: initialised", log);
	}

	[Fact]
	public void RefusedPurchaseClosesTheLoadingPopupAndCreditsNothingButAPaidOneCreditsThePack()
	{
		Harness.Boot();
		Harness.Run(2);
		Core_InAppControlSc store = Store;
		PopUpControlSc popups = Harness.Get<PopUpControlSc>("PopupControl");
		int pack = GemPack(store);
		Assert.True(pack >= 0);
		int before = Saved("Player_Gems");

		store.BuyInApp(pack);
		EngineHost.Frame();
		Assert.NotNull(GameObject.Find("PopUpMesh_Loading(Clone)"));
		Harness.Run(1);
		// well before the 6 s timeout: the refusal itself closed the loading popup
		Assert.False(popups.PopUpActive);
		Assert.Null(GameObject.Find("PopUpMesh_Loading(Clone)"));
		Assert.Equal(before, Saved("Player_Gems"));
		Harness.Run(6);

		PaymentTool.SetPaidForTests(true);
		try
		{
			store.BuyInApp(pack);
			Harness.Run(1);
			Assert.Equal(before + store.LoadedInAppList[pack].Value, Saved("Player_Gems"));
			Assert.False(popups.PopUpActive);
		}
		finally { PaymentTool.SetPaidForTests(false); }
	}
}
