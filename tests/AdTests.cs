using Reign;
using UnityEngine;
using Xunit;

public class AdTests {
	[Fact]
	public void ANewPlayerSeesTheAdsUntilTheNoAdsItemIsBought() {
		Game.Start();
		// MaPub is the house ad; it is already showing when the menu first opens.
		GameObject houseAd = Game.Find<Loading>("Loading").MaPub;
		Assert.True(houseAd.activeSelf);
		Ad banner = AdManager.LastAd;
		Assert.True(banner.Visible);
		Assert.Equal(AdAPIs.Android_AdMob, banner.Desc.Android_AdAPI);
		// The first frame after start shows the interstitial, which hides the house ad.
		Engine.Step(1 / 60f);
		Assert.Equal(1, InterstitialAdManager.LastAd.ShownCount);
		Assert.False(houseAd.activeSelf);
		Assert.Equal("Ad Shown!", Game.Text("MessageText"));
		Engine.Run(4.1f);
		Assert.Null(GameObject.Find("LoadingCanvas"));
		// After about 20 seconds in all, the banner is hidden. Zeroing Pub.dt brings it back on
		// the next frame.
		Engine.Run(16);
		Assert.False(banner.Visible);
		Pub.dt = 0;
		Engine.Step(1 / 60f);
		Assert.True(banner.Visible);

		Game.Open("SelectShop", "Shop");
		// Without MarkPaid the store answers unpaid and the ads stay.
		InAppPurchaseAPI.MarkPaid("net.beltevel.dd_ads");
		Game.Click("buyDurableClicked");
		Game.Open("SelectMenu", "Menu");
		Assert.False(Game.Find<Loading>("Loading").MaPub.activeSelf);
		Assert.False(banner.Visible);
		Assert.Null(GameObject.Find("Pub"));
		Assert.Null(GameObject.Find("NoAds"));
		Assert.Null(GameObject.Find("PubInter"));
		// The banner is hidden, not replaced: it is still the same Ad instance.
		Assert.Same(banner, AdManager.LastAd);
	}

	[Fact]
	public void TheHouseAdAndTheInterstitialComeOnceEveryTenVisits() {
		Game.Start();
		Engine.Step(1 / 60f);
		Game.Open("SelectMenu", "Menu");
		Assert.False(Game.Find<Loading>("Loading").MaPub.activeSelf);
		for (int visit = 3; visit <= 11; visit++) Game.Open("SelectMenu", "Menu");
		Assert.True(Game.Find<Loading>("Loading").MaPub.activeSelf);
		Assert.Equal(1, InterstitialAdManager.LastAd.ShownCount);
		Engine.Step(1 / 60f);
		Assert.Equal(2, InterstitialAdManager.LastAd.ShownCount);
		Engine.Platform = RuntimePlatform.IPhonePlayer;
		for (int visit = 12; visit <= 21; visit++) Game.Open("SelectMenu", "Menu");
		Assert.False(Game.Find<Loading>("Loading").MaPub.activeSelf);
	}

	[Fact]
	public void ARequestFailureRemovesTheBanner() {
		Game.Start();
		AdManager.LastAd.Desc.EventCallback(AdEvents.RequestFail, "no ad to show");
		Engine.Step(1 / 60f);
		Assert.Null(GameObject.Find("Pub"));
	}

	[Fact]
	public void TheLogoMovesDownUnderABannerAtTheTop() {
		Game.Start();
		Assert.Equal(Pub.pubHaut ? 340 : 420, GameObject.Find("Logo").transform.position.y);
		Game.Open("SelectMenu", "Menu");
		Assert.Equal(420, GameObject.Find("Logo").transform.position.y);
		ShareData.freeApp = 1;
		Pub.pubHaut = true;
		Game.Open("SelectMenu", "Menu");
		Assert.Equal(420, GameObject.Find("Logo").transform.position.y);
	}
}
