/*
 * Plays the single-player missions. Mission opens mission n from the single menu and returns the
 * player's PlayerNetwork, and the tests then move the player, advance time and read shared data,
 * audio and UI.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SingleTests {
	static PlayerNetwork Mission(int number) {
		Game.Start();
		Game.Open("SelectSingle", "MenuSingle");
		Game.Open("SelectSingle" + number, "Single" + number);
		return Game.Find<PlayerNetwork>("!!!FPS Player");
	}

	[Fact]
	public void AMissionRunsThePlayerOfflineWithMoneyAndRevive() {
		PlayerNetwork net = Mission(2);
		Assert.Equal(2, FPSPlayer.mission);
		Assert.True(ShareData.modeSolo);
		Engine.Run(3);
		// Offline, no UDP thread is started and no packet is sent; the private static field is
		// read by reflection.
		Assert.Null(typeof(PlayerNetwork).GetField("threadUDP", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
		Assert.Equal(0, net.nbPaquetEnvoye);
		Assert.Equal(0, PlayerNetwork.playerNumber);

		// This spot holds money: the bank goes from 200 to 220, the pickup disappears and the
		// money sound plays.
		net.transform.position = new Vector3(45, 22, 50.5f);
		Engine.Run(0.1f);
		Assert.Equal(220, ShareData.bank);
		Assert.Null(GameObject.Find("Money"));
		Assert.Equal("money", net.audio.lastOneShot.name);

		FPSPlayer player = net.GetComponent<FPSPlayer>();
		// After 60 damage, moving to this spot brings hit points back to 100.
		player.ApplyDamage(60);
		net.transform.position = new Vector3(45, 10, 50);
		Engine.Run(0.1f);
		Assert.Equal(100, player.hitPoints);
	}

	[Fact]
	public void TheMatchEffectsFollowTheCameraAndThePlayer() {
		PlayerNetwork net = Mission(1);
		ShareData.afficherStat = true;
		AudioSource music = Game.Find<GestionMusique>("Musique").audio;
		Assert.StartsWith("match", music.clip.name);
		Assert.True(music.isPlaying);

		Image flare = Game.Find<Image>("Bloom");
		Transform sun = GameObject.Find("Sun").transform;
		// Looking toward the sun raises the flare alpha above 0.3; looking along -z drops it below
		// 0.01.
		net.camera.rotation = Quaternion.LookRotation(-sun.forward);
		Engine.Run(1);
		Assert.True(flare.color.a > 0.3f);
		net.camera.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
		Engine.Run(1);
		Assert.True(flare.color.a < 0.01f);

		net.transform.position = new Vector3(10, 30, 10);
		Engine.Step(1 / 60f);
		// The preview object stays one unit from the player.
		Assert.Equal(1, Vector3.Distance(GameObject.Find("Preview").transform.position, net.transform.position), 3);
		Assert.Contains("FPS  ping 0  player 0  sent 0  received 0", Game.Text("FPS"));

		Engine.Press(KeyCode.Escape);
		Engine.Run(0.1f);
		// Escape swaps the match music for the menu clip.
		Assert.Equal("menu", music.clip.name);
	}
}
