/*
 * Drives the main menu through the Game and Engine helpers. Each test starts a fresh profile with
 * Game.Start, opens pages with Game.Open (a button name and the level it should lead to) or clicks
 * objects by name, and advances simulated time with Engine.Step or Engine.Run. It then checks the
 * loaded level, the preferences file, shared player data, layout and the last opened URL.
 * Game.Start(keepProfile: true) restarts with the saved preferences kept, which is how persistence
 * across sessions is checked.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
	[Fact]
	public void EachMenuPageSavesTheProfileAndOpensItsLevel() {
		Game.Start();
		// A fresh start has written no preferences file yet; the first page change is what creates
		// it.
		Assert.False(File.Exists(PlayerPrefs.Path));
		Game.Open("SelectSettings", "Settings");
		Assert.True(File.Exists(PlayerPrefs.Path));
		Game.Open("SelectMenu", "Menu");
		Game.Open("SelectScores", "Highscore");
		Game.Open("SelectMenu", "Menu");
		Game.Open("SelectSingle", "MenuSingle");
		// Opening the single-player menu sets solo mode.
		Assert.True(ShareData.modeSolo);
	}

	[Fact]
	public void EscapeWithNoChoiceOnlySaves() {
		Game.Start();
		Engine.Press(KeyCode.Escape);
		// One frame with Escape down is enough to write the profile.
		Engine.Step(1 / 60f);
		Assert.True(File.Exists(PlayerPrefs.Path));
		// Deleting the file lets the next check tell whether a second save happens.
		File.Delete(PlayerPrefs.Path);
		Engine.Press(KeyCode.Escape); // still held: saved once only
		Engine.Run(1);
		// Escape with no menu choice does not leave the menu level.
		Assert.Equal("Menu", Engine.LevelName);
		Assert.False(File.Exists(PlayerPrefs.Path));
	}

	[Fact]
	public void TheSoundButtonBeepsAndTheLightBeamsTurn() {
		Game.Start();
		Transform beam = GameObject.Find("Faisceau").transform;
		Game.Click("playMachin");
		Assert.Equal("beep", Game.Find<ManageSoundButton>("SoundButton").audio.clip.name);
		Assert.True(Game.Find<ManageSoundButton>("SoundButton").audio.isPlaying);
		// Two seconds after start the beam has turned away from zero.
		Engine.Run(2);
		Assert.NotEqual(0, beam.eulerAngles.z);
		// Runs sixty seconds in 0.05 s steps before the angle is sampled.
		Engine.Run(60, 0.05f);
		float before = beam.eulerAngles.z;
		Engine.Run(0.25f, 0.05f);
		// Adding 540, taking modulo 360 and subtracting 180 wraps the difference into -180..180,
		// so crossing zero still counts as small: 359.99 to 0.005 gives 0.005 - 359.99 + 540 =
		// 180.015, then 0.015.
		Assert.True(System.Math.Abs((beam.eulerAngles.z - before + 540) % 360 - 180) <= 0.02f); // the same slow drift
	}

	[Fact]
	public void LinksOpenTheirAddressesTheHouseAdClosesAndExitQuits() {
		Game.Start();
		Game.Click("SelectFaceBook");
		// Each link click gets a tenth of a second before its URL is read.
		Engine.Run(0.1f);
		Assert.Equal("https://www.facebook.com/example.game.page", Engine.LastUrl);
		Game.Click("SelectContact");
		Engine.Run(0.1f);
		Assert.StartsWith("mailto:contact@mail.example", Engine.LastUrl);
		// The house ad panel is taken from the Loading component and shown by hand so its buttons
		// can be clicked.
		GameObject houseAd = Game.Find<Loading>("Loading").MaPub;
		houseAd.SetActive(true);
		// Clicking the ad both hides the panel and opens the store page of the advertised app.
		Game.Click("ProjectR");
		Assert.False(houseAd.activeSelf);
		Assert.Equal("https://play.google.com/store/apps/details?id=net.beltevel.projectr", Engine.LastUrl);
		houseAd.SetActive(true);
		Game.Click("CloseMaPub");
		Assert.False(houseAd.activeSelf);
		// Exit asks the engine to quit instead of changing level.
		Game.Click("SelectExit");
		Engine.Run(0.1f);
		Assert.True(Engine.QuitRequested);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, "https://play.google.com/store/apps/details?id=net.beltevel.deathdust")]
	[InlineData(RuntimePlatform.IPhonePlayer, "https://itunes.apple.com/us/app/death-and-dust/idYOUR_APPLE_APP_ID?l=fr&ls=1&mt=8")]
	[InlineData(RuntimePlatform.WP8Player, "http://www.windowsphone.com/s?appid=YOUR_WINDOWS_PHONE_APP_ID")]
	[InlineData(RuntimePlatform.LinuxPlayer, null)]
	public void UpdateOpensTheStorePageOfThePlatform(RuntimePlatform platform, string url) {
		Game.Start();
		// The platform is set after start and before the click, so the click reads it; a platform
		// with no store page opens nothing and LastUrl stays null.
		Engine.Platform = platform;
		Game.Click("SelectUpdate");
		Engine.Run(0.1f);
		Assert.Equal(url, Engine.LastUrl);
	}

	[Fact]
	public void SettingsAreSetShownAndKeptByTheNextStart() {
		Game.Start();
		// 2048 MB allows the higher graphics levels, compared with the clamp test below.
		Engine.MemoryMB = 2048;
		Game.Open("SelectSettings", "Settings");
		Game.Find<Scrollbar>("SOUND").value = 0.5f;
		Game.Find<Scrollbar>("AIM").value = 0.2f;
		Game.Find<Scrollbar>("GFX").value = 0.5f;
		// 0.6 s of running lets the settings page read the three bars.
		Engine.Run(0.6f);
		// A bar of 0.5 gives a sound volume of 25 and 0.2 an aim speed of 10, fifty times the bar
		// value in both cases.
		Assert.Equal(25, ShareData.getSoundVolume());
		Assert.Equal(10, ShareData.getAIMSpeed());
		Assert.Equal(2, ShareData.gfx);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		// The stats line stays empty until InverserStats is clicked; a second click clears it
		// again.
		Assert.Equal("", Game.Text("FPS"));
		Game.Click("InverserStats");
		Engine.Step(1 / 60f);
		// Offline, the stats line shows zero ping, players and packet counts.
		Assert.Contains("FPS  ping 0  player 0  sent 0  received 0", Game.Text("FPS"));
		Game.Click("InverserStats");
		Engine.Step(1 / 60f);
		Assert.Equal("", Game.Text("FPS"));
		// The click sound source is captured before leaving Settings; back on Menu it and the
		// listener are both at 0.5, the volume 25 out of 50.
		AudioSource click = Game.Find<Loading>("Loading").audio;
		Game.Open("SelectMenu", "Menu");
		Assert.Equal(0.5f, click.volume);
		Assert.Equal(0.5f, AudioListener.volume);

		// After a restart that keeps the profile, the bars show the saved values again.
		Game.Start(keepProfile: true);
		Game.Open("SelectSettings", "Settings");
		Assert.Equal(0.5f, Game.Find<Scrollbar>("SOUND").value);
		Assert.Equal(0.2f, Game.Find<Scrollbar>("AIM").value);
		Assert.Equal(0.5f, Game.Find<Scrollbar>("GFX").value);
	}

	[Theory]
	[InlineData(2048, 1f, 3)]
	[InlineData(512, 1f, 0)]
	public void GraphicsLevelIsClampedAndFollowsMemory(int memory, float bar, int level) {
		Game.Start();
		Engine.MemoryMB = memory;
		Game.Open("SelectSettings", "Settings");
		Game.Find<Scrollbar>("GFX").value = bar;
		Engine.Step(1 / 60f);
		Assert.Equal(level, ShareData.gfx);
		Assert.Equal(level, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void AReturningPlayerGetsBackWhatWasSaved() {
		Game.Start();
		int uid = ShareData.uid;
		ShareData.bank = 1234;
		ShareData.niveauPUMP = 1;
		ShareData.nbFusilPump = 40;
		ShareData.setAIMSpeed(7);
		ShareData.setSoundVolume(30);
		ShareData.gfx = 2;
		ShareData.setName("Zed");
		ShareData.rank = 4;
		ShareData.kill = 21;
		ShareData.save();

		Game.Start(keepProfile: true);
		Assert.Equal(uid, ShareData.uid);
		Assert.Equal(1234, ShareData.bank);
		// newBank holds an encoded copy of bank; decoding it yields the balance as a decimal
		// string.
		Assert.Equal("1234", ShareData.decode(ShareData.newBank));
		Assert.Equal(1, ShareData.niveauPUMP);
		Assert.Equal(1, ShareData.niveauM4);
		Assert.Equal(40, ShareData.nbFusilPump);
		Assert.Equal(100, ShareData.nbM4);
		Assert.Equal(7, ShareData.getAIMSpeed());
		Assert.Equal(30, ShareData.getSoundVolume());
		Assert.Equal(2, ShareData.gfx);
		Assert.Equal("Zed", ShareData.getName());
		Assert.Equal(4, ShareData.rank);
		Assert.Equal(21, ShareData.kill);

		ShareData.bank = 999;
		// saveMoney followed by an explicit PlayerPrefs.Save is enough for the new balance to
		// survive a restart.
		ShareData.saveMoney();
		PlayerPrefs.Save(); // as the host does when the application quits
		Game.Start(keepProfile: true);
		Assert.Equal(999, ShareData.bank);
	}

	[Fact]
	public void LayoutScalesFrom800x480AndShowsFrenchLabels() {
		Game.Start();
		Engine.ScreenWidth = 1600;
		Engine.ScreenHeight = 960;
		Engine.Language = SystemLanguage.French;
		Game.Open("SelectMenu", "Menu");
		RectTransform multi = (RectTransform)GameObject.Find("MenuMULTI").transform;
		Assert.Equal("MULTIJOUEUR", Game.Text("MenuMULTI"));
		Assert.Equal("OPTIONS", Game.Text("MenuSETTINGS"));
		Assert.Equal("MAGASIN", Game.Text("MenuSHOP"));
		Assert.Equal("QUITTER", Game.Text("MenuEXIT"));
		Assert.Equal(40, Game.Find<Text>("MenuMULTI").fontSize);
		Assert.Equal(400, multi.sizeDelta.x);
		Assert.Equal(1200, multi.position.x);
		Assert.Equal(660, multi.position.y);
		RectTransform logo = (RectTransform)GameObject.Find("Logo").transform;
		Assert.Equal(600, logo.sizeDelta.x);
		Assert.Equal(160, logo.sizeDelta.y);
		RectTransform wheel = (RectTransform)GameObject.Find("Wheel").transform;
		Assert.Equal(100, wheel.sizeDelta.x);
		Assert.Equal(120, wheel.position.x);
		float angle = wheel.eulerAngles.z;
		Engine.Step(1 / 60f);
		// The wheel turns 2 degrees backwards per frame; adding 358 modulo 360 keeps the expected
		// angle in 0..360, so 1 becomes 359.
		Assert.Equal((angle + 358) % 360, wheel.eulerAngles.z, 2);

		Game.Open("Multiplayer", "MenuServer");
		RectTransform server1 = (RectTransform)GameObject.Find("Server1").transform;
		Assert.Equal(360, server1.sizeDelta.x);
		Assert.Equal(160, server1.sizeDelta.y);
		Assert.Equal(200, server1.position.x);
		Assert.Equal(40, Game.Find<UnityEngine.UI.Text>("PingFrance").fontSize);

		// At 1600 by 480 the x scale is 2 and the y scale 1; a ratio-kept 50 square comes out 100
		// high, so it follows the x scale.
		Engine.ScreenHeight = 480;
		positionImage square = new GameObject("Square", typeof(Image), typeof(positionImage)).GetComponent<positionImage>();
		square.respectRatio = true;
		square.tailleX = square.tailleY = 50;
		Engine.Step(1 / 60f);
		Assert.Equal(100, ((RectTransform)square.transform).sizeDelta.y);
		Engine.ScreenHeight = 960;

		// A moving, always-on text with emptyOnStart clears itself on the first frame and slides
		// left; posX 100 at scale 2 is 200, and after 2.5 s it sits above 180 and at most 200.
		positionText sliding = new GameObject("Sliding", typeof(Text), typeof(positionText)).GetComponent<positionText>();
		sliding.type = "";
		sliding.always = true;
		sliding.bouger = true;
		sliding.emptyOnStart = true;
		sliding.GetComponent<Text>().text = "NEWS";
		sliding.posX = 100;
		sliding.posY = 100;
		Engine.Step(1 / 60f);
		Assert.Equal("", sliding.GetComponent<Text>().text);
		float start = sliding.transform.position.x;
		Engine.Run(0.5f);
		Assert.True(sliding.transform.position.x < start);
		Engine.Run(2);
		Assert.True(sliding.transform.position.x <= 200 && sliding.transform.position.x > 180);

		// A text with deleteAfter, once reactivated, switches itself off again within 1.1 s of
		// running.
		positionText fading = new GameObject("Fading", typeof(Text), typeof(positionText)).GetComponent<positionText>();
		fading.type = "";
		fading.deleteAfter = 3;
		Engine.Step(1 / 60f);
		fading.gameObject.SetActive(true);
		Engine.Step(1 / 60f);
		Assert.True(fading.gameObject.activeSelf);
		Engine.Run(1.1f);
		Assert.False(fading.gameObject.activeSelf);
	}
}
