/*
 * Exercises the shop scene: browsing weapons, buying ammo and weapons with the shared bank, and
 * in-app purchases through the purchase API, where MarkPaid makes an item's purchase succeed. Each
 * test opens the shop from a fresh profile, which starts with a bank of 200.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests {
	/// <summary>
	/// Store IDs of the coin pack and the no-ads item.
	/// </summary>
	const string Coins = "net.beltevel.dd_1000", NoAds = "net.beltevel.dd_ads";

	static void OpenShop() {
		Game.Start();
		Game.Open("SelectShop", "Shop");
	}

	[Fact]
	public void BrowsingAndBuyingAmmoAndAWeapon() {
		OpenShop();
		Assert.Equal("M4", Game.Text("WeaponName"));
		Game.Click("nextClick");
		Engine.Step(1 / 60f);
		// From the M4, Next shows the PUMP, whose ammo pack gives 20 rounds.
		Assert.Equal("PUMP", Game.Text("WeaponName"));
		Assert.Equal("x20", Game.Text("AmmoFor50"));
		Assert.True(GameObject.Find("ImagePUMP").activeSelf);
		Assert.Null(GameObject.Find("ImageM4"));
		Assert.Equal("CLIP SIZE : 5", Game.Text("Stat1"));
		Assert.Equal("RANGE : 50", Game.Text("Stat2"));
		Assert.Equal("SPEED : 1", Game.Text("Stat3"));
		Assert.Equal("BONUS : 60", Game.Text("Stat4"));
		Assert.Equal("BUY IT FOR $1000", Game.Text("Stat10"));
		Assert.Equal(12, ((RectTransform)GameObject.Find("Bar2").transform).sizeDelta.x);

		// PUMP ammo costs 50 here: the bank goes from 200 to 150.
		Game.Click("buyAmmoClick");
		Engine.Step(1 / 60f);
		Assert.Equal(150, ShareData.bank);
		Assert.Equal("Total ammo : 20", Game.Text("AmmoNumber"));
		Assert.Equal("$150", Game.Text("Stat9"));
		// At 150 the weapon priced 1000 cannot be bought, and nothing changes.
		Game.Click("buyClick");
		Assert.Equal(0, ShareData.niveauPUMP);
		Assert.Equal(150, ShareData.bank);

		// At 1200 the purchase leaves 200 and hides the Buy button; an upgrade at 200 buys
		// nothing.
		ShareData.bank = 1200;
		Game.Click("buyClick");
		Assert.Equal(1, ShareData.niveauPUMP);
		Assert.Equal(200, ShareData.bank);
		Assert.Null(GameObject.Find("Buy"));
		Game.Click("upgradeClick");
		Assert.Equal(200, ShareData.bank);

		// Leaving the shop saves, so the restart still has the PUMP, its 20 rounds and 200.
		Game.Open("SelectMenu", "Menu");
		Game.Start(keepProfile: true);
		Assert.Equal(1, ShareData.niveauPUMP);
		Assert.Equal(20, ShareData.nbFusilPump);
		Assert.Equal(200, ShareData.bank);
	}

	[Fact]
	public void BrowsingGoesRoundAndTheBuyButtonIsOnlyForWeaponsNotOwned() {
		OpenShop();
		Assert.Null(GameObject.Find("Buy"));
		// The list wraps: Previous from the first weapon, M4, reaches MP5, and three Next clicks
		// pass PUMP and AK47 to reach SNIPER.
		Game.Click("previousClick");
		Assert.Equal("MP5", Game.Text("WeaponName"));
		Assert.NotNull(GameObject.Find("Buy"));
		Game.Click("nextClick");
		Assert.Equal("M4", Game.Text("WeaponName"));
		// Buy shows for the unowned MP5 and is hidden for M4 and for SNIPER once its level is 1.
		ShareData.niveauSNIPER = 1;
		for (int i = 0; i < 3; i++) Game.Click("nextClick");
		Assert.Equal("SNIPER", Game.Text("WeaponName"));
		Assert.Null(GameObject.Find("Buy"));
	}

	[Fact]
	public void TooLittleMoneyBuysNothing() {
		OpenShop();
		// 40 is below the ammo price of 50, and 1499 is below the AK47 price, so neither purchase
		// changes anything.
		ShareData.bank = 40;
		Game.Click("buyAmmoClick");
		Assert.Equal(40, ShareData.bank);
		Assert.Equal(100, ShareData.nbM4);
		Game.Click("nextClick");
		Game.Click("nextClick");
		ShareData.bank = 1499;
		Game.Click("buyClick");
		Assert.Equal(0, ShareData.niveauAK47);
		Assert.Equal(1499, ShareData.bank);
	}

	[Fact]
	public void PurchasesAreAnsweredUnpaidUnlessPaid() {
		OpenShop();
		// After 2.2 s the shop has reported a restore of the unpaid no-ads item.
		Engine.Run(2.2f);
		Assert.Contains("Restore Status: " + NoAds + ": False Index: 1", Game.Text("StatusText"));
		// Unpaid purchases report False and leave the bank and freeApp unchanged.
		Game.Click("buyConsumableClicked");
		Assert.Equal("Buy Status: " + Coins + ": False Index: 0", Game.Text("StatusText"));
		Game.Click("buyDurableClicked");
		Assert.Equal(200, ShareData.bank);
		Assert.Equal(0, ShareData.freeApp);

		// Once paid, the coin pack adds 1000 (200 to 1200) and the no-ads item sets freeApp to 1;
		// both survive a restart.
		Reign.InAppPurchaseAPI.MarkPaid(Coins);
		Game.Click("buyConsumableClicked");
		Assert.Equal(1200, ShareData.bank);
		Reign.InAppPurchaseAPI.MarkPaid(NoAds);
		Game.Click("buyDurableClicked");
		Assert.Equal(1, ShareData.freeApp);
		Game.Start(keepProfile: true);
		Assert.Equal(1200, ShareData.bank);
		Assert.Equal(1, ShareData.freeApp);
	}

	[Fact]
	public void ARestoreOfTheNoAdsItemRemovesTheAds() {
		OpenShop();
		// Marking the no-ads item paid before the restore runs makes the restore report True and
		// set freeApp.
		Reign.InAppPurchaseAPI.MarkPaid(NoAds);
		Engine.Run(2.2f);
		Assert.Contains("Restore Status: " + NoAds + ": True Index: 1", Game.Text("StatusText"));
		Assert.Equal(1, ShareData.freeApp);
		Game.Start(keepProfile: true);
		Assert.Equal(1, ShareData.freeApp);
	}

	[Fact]
	public void AnItemTheStoreDoesNotKnowFails() {
		OpenShop();
		Reign.InAppPurchaseDesc desc = new Reign.InAppPurchaseDesc();
		// Reinitialising with only the coin pack makes the no-ads purchase fail with its ID.
		desc.Editor_InAppIDs = new[] { new Reign.InAppPurchaseID(Coins, 0.99M, "$", Reign.InAppPurchaseTypes.Consumable) };
		Reign.InAppPurchaseManager.Init(desc, ok => { });
		Game.Click("buyDurableClicked");
		Assert.Equal("Failed: " + NoAds + System.Environment.NewLine, Game.Text("StatusText"));
	}
}
