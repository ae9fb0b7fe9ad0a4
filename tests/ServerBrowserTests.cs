/*
 * Checks the multiplayer server list against a local GameServer. xUnit builds a new instance for
 * each test, so the constructor starts a fresh server and Dispose stops it. Browse starts the
 * game, opens the server menu, waits up to five seconds for all three region pings to drop below
 * 200, then waits one more 1.1 s refresh. Tests that stop the server start it again before they
 * return.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServerBrowserTests : IDisposable {
	readonly GameServer server = new GameServer(0);

	public ServerBrowserTests() { server.Start(); }
	public void Dispose() { server.Stop(); }

	static void Browse() {
		Game.Start();
		Game.Open("Multiplayer", "MenuServer");
		Game.WaitUntil(() => Internet.pingFrance < 200 && Internet.pingBresil < 200 && Internet.pingRussie < 200, 5);
		Engine.Run(1.1f);
	}

	[Fact]
	public void TheListShowsEachRoomsPlayersAndEachRegionsPing() {
		// One player record in the answer shows as 1/8 in the first three list entries and leaves
		// the fourth at 0/8.
		server.Answer(1, "55;0;1;0;0;0/0;0;Ann;;50;0;0;0/0/0/0/0");
		Browse();
		Assert.Equal("1/8", Game.Text("ListeServeur1"));
		Assert.Equal("1/8", Game.Text("ListeServeur2"));
		Assert.Equal("1/8", Game.Text("ListeServeur3"));
		Assert.Equal("0/8", Game.Text("ListeServeur4"));
		// With the server stopped, the forced Bresil ping of 150 appears in its label after the
		// next refresh.
		server.Stop();
		Internet.pingBresil = 150;
		Engine.Run(1.1f);
		server.Start();
		Assert.Equal("150", Game.Text("PingBresil"));
		Assert.True(Game.Find<Button>("Server1").interactable);
		Assert.True(Game.Find<Button>("Server5").interactable);

		// The second page replaces the first page's entries with higher-numbered ones and has no
		// Next button; Previous brings the first page back.
		Game.Click("nextServers");
		Engine.Run(1.1f);
		Assert.Null(GameObject.Find("Server1"));
		Assert.Equal("1/8", Game.Text("ListeServeur16"));
		Assert.Equal("0/8", Game.Text("ListeServeur13"));
		Assert.Null(GameObject.Find("Next"));
		Game.Click("previousServers");
		Assert.NotNull(GameObject.Find("Server1"));
		Assert.Null(GameObject.Find("Server16"));
		Assert.NotNull(GameObject.Find("Next"));
	}

	[Fact]
	public void WithNoServerThePingStaysAndTheButtonsStayOff() {
		// With nothing listening, a UDP ping to port 9100 comes back as ConnectionReset.
		server.Stop();
		SocketClientUDP client = new SocketClientUDP();
		client.Connect("127.0.0.1", 9100);
		client.SendUDP("ping");
		client.ReceiveUDP();
		Assert.Equal("ConnectionReset", client.response);
		client.Close();

		Browse();
		// The France ping stays at 1000, so the buttons stay disabled and a click changes nothing.
		Assert.Equal(1000, Internet.pingFrance);
		Assert.False(Game.Find<Button>("Server1").interactable);
		Game.Click("Server1");
		Engine.Run(1);
		Assert.Equal("MenuServer", Engine.LevelName);
		server.Start();
	}

	[Fact]
	public void JoiningARoomSetsItsPortAndAddressAndOpensItsLevel() {
		Browse();
		Game.Open("Server2", "Serveur1");
		// Server n joins port 9100 + n - 1: Server2 gives 9101 and Server6 gives 9105.
		Assert.Equal(9101, ShareData.numeroServeur);
		Assert.Equal("127.0.0.1", ShareData.ipServeur);
		Assert.False(ShareData.modeSolo);
	}

	[Fact]
	public void TheTutorialShowsWhileTheRoomOpens() {
		Browse();
		Game.Click("Server2");
		Engine.Step(1 / 60f);
		Assert.NotNull(GameObject.Find("Tutorial"));
	}

	[Fact]
	public void AFullOrSlowRoomIsNotJoinedAndTheTutorialStaysOff() {
		// Eight player records fill the first room, which then refuses a join.
		for (int uid = 1; uid <= 8; uid++) server.Answer(0, uid + ";0;1;0;0;0/0;0;P;;50;0;0;0/0/0/0/0");
		Browse();
		Assert.Equal("8/8", Game.Text("ListeServeur1"));
		Game.Click("Server1");
		Engine.Run(1);
		Assert.Equal("MenuServer", Engine.LevelName);

		server.Stop();
		// At a France ping of 250, Server2 is not joined either, and the tutorial stays hidden.
		Internet.pingFrance = 250;
		Game.Click("Server2");
		Engine.Run(1);
		Assert.Equal("MenuServer", Engine.LevelName);
		Assert.Null(GameObject.Find("Tutorial"));
		server.Start();
	}

	[Theory]
	[InlineData(2048, "Serveur3")]
	[InlineData(512, "Serveur3-512")]
	public void TheRoomsSceneIsChosenByMemory(int memory, string level) {
		Browse();
		// Memory is set after browsing; at 512 MB the room opens its separate low-memory scene.
		Engine.MemoryMB = memory;
		Game.Open("Server6", level);
		Assert.Equal(9105, ShareData.numeroServeur);
	}
}
