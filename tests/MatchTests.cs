using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A second player on the game server stand-in, speaking the game's protocol.
class Bob {
	readonly UdpClient udp = new UdpClient();
	public int slot;
	public string state = "";
	int sent;
	readonly string who;

	public Bob(int port, int uid = 77, string name = "Bob") {
		// This holds the uid and the name. {0} is the slot, {1} the packet count and {2} the
		// target, filled in at each Send.
		who = uid + ";{0};{1};0;1;{2};0;" + name + ";";
		// With no answer within a second, Receive throws instead of blocking the test.
		udp.Client.ReceiveTimeout = 1000;
		udp.Connect("127.0.0.1", port);
	}

	public void Send(string target = "0/0", string chat = "") {
		// The count is raised before use, so the first packet carries 1.
		string packet = string.Format(who, slot, ++sent, target) + chat + ";50;0;0;400000/220000/560000/900000/0";
		byte[] data = Encoding.UTF8.GetBytes(packet);
		udp.Send(data, data.Length);
		IPEndPoint from = null;
		string answer = Encoding.UTF8.GetString(udp.Receive(ref from));
		// The first answer is the slot number the server gives. After that, every answer is the
		// room state.
		if (slot == 0) slot = int.Parse(answer); else state = answer;
	}

	/// <summary>
	/// The room state is split on '#', and the slots start at field 10: slot 1 is [10], slot 2 is
	/// [11].
	/// </summary>
	public string Slot(int s) { return state.Split('#')[9 + s]; }
	/// <summary>
	/// Life is the third ';' field of a slot.
	/// </summary>
	public int Life(int s) { return int.Parse(Slot(s).Split(';')[2]); }
}

public class MatchTests : IDisposable {
	GameServer server = new GameServer(0);

	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets a fresh server, stopped by
	/// Dispose.
	/// </summary>
	public MatchTests() { server.Start(); }
	public void Dispose() { server.Stop(); }

	static PlayerNetwork Join(string button, string level) {
		Game.Start();
		Game.Open("Multiplayer", "MenuServer");
		// The ping wait is capped at 5 real seconds and its result is ignored.
		Game.WaitUntil(() => Internet.pingFrance < 200, 5);
		Engine.Run(1.1f);
		Game.Open(button, level);
		Assert.True(Game.WaitUntil(() => PlayerNetwork.playerNumber > 0));
		return Game.Find<PlayerNetwork>("!!!FPS Player");
	}

	// Frames in real time while Bob keeps playing, until done.
	static bool Play(Bob bob, Func<bool> done, float seconds = 10) {
		// Bob sends once per check, and each Send blocks until the answer, which keeps his state
		// current.
		return Game.WaitUntil(() => { bob.Send(); return done(); }, seconds);
	}

	static EnemyNetwork Enemy() {
		foreach (EnemyNetwork e in Game.Components<EnemyNetwork>()) if (e.gameObject.activeSelf) return e;
		return null;
	}

	[Fact]
	public void OnlineMatchShowsTheOtherPlayerAndCarriesChatAndShots() {
		PlayerNetwork net = Join("Server2", "Serveur1");
		Assert.Equal(1, PlayerNetwork.playerNumber);
		Bob bob = new Bob(9101);
		bob.Send();
		// The game's player took slot 1, so Bob gets slot 2.
		Assert.Equal(2, bob.slot);
		Assert.True(Play(bob, () => Enemy() != null && Game.Text("Score1") == "Bob:0"));
		Assert.Equal(58 / 255f, net.dress.color.r, 3);
		EnemyNetwork enemy = Enemy();
		// Bob's packet ends 400000/220000/560000/900000. The enemy ends at x 40 and z 56, y 1.1
		// below 22, and turns past 89 degrees.
		Assert.True(Play(bob, () => Vector3.Distance(enemy.transform.position, new Vector3(40, 20.9f, 56)) < 0.1f && enemy.transform.eulerAngles.y > 89));
		Assert.True(enemy.animation.IsPlaying("WalkAim"));
		Assert.Equal("Bob", enemy.GetComponentInChildren().text);
		Assert.Equal("0 KILLs", Game.Text("MyScore"));

		Engine.Press(KeyCode.T);
		Engine.Step(1 / 60f);
		Engine.Type("hello");
		Assert.True(Play(bob, () => bob.state.Contains("Player1: hello")));
		bob.Send(chat: "hi");
		Assert.True(Play(bob, () => Game.Text("Chat4") == "Bob: hi" && Game.Text("Chat3") == "Player1: hello"));

		Engine.Press(KeyCode.Mouse0);
		// Each shot takes 35 life: 100, 65, 30, then the third shot kills.
		Assert.True(Play(bob, () => bob.Life(2) == 65));
		Engine.Press(KeyCode.Mouse0);
		Assert.True(Play(bob, () => bob.Life(2) == 30));
		Engine.Press(KeyCode.Mouse0);
		Assert.True(Play(bob, () => Game.Text("MyScore") == "1 KILLs"));
		Assert.Equal(0, bob.Life(2));
		Assert.Equal("Player1 killed Bob", Game.Text("Message"));
	}

	[Fact]
	public void AKilledPlayerRespawnsWithItsLife() {
		PlayerNetwork net = Join("Server2", "Serveur1");
		FPSPlayer player = net.GetComponent<FPSPlayer>();
		Bob bob = new Bob(9101);
		bob.Send();
		Assert.True(Play(bob, () => Enemy() != null));
		bob.Send("1/100");
		Assert.True(Play(bob, () => player.hitPoints < 1));
		Assert.Equal("Bob killed Player1", Game.Text("Message"));
		Assert.True(Play(bob, () => Game.Text("MessageHelp") == "Automatic respaw in 2 seconds"));
		Assert.NotNull(GameObject.Find("Restart"));
		Pub.dt = 5;
		Assert.True(Play(bob, () => player.hitPoints == 100 && !player.askRevive));
		Assert.True(Pub.dt < 5);
		Assert.NotEqual(new Vector3(40, 22, 55), net.transform.position);
		Assert.True(Play(bob, () => bob.Life(1) == 100));
		Assert.True(Play(bob, () => GameObject.Find("Restart") == null && Game.Text("MessageHelp") == ""));
	}

	[Fact]
	public void ChatIsCleanedBeforeItIsSent() {
		Join("Server2", "Serveur1");
		Bob bob = new Bob(9101);
		Engine.Press(KeyCode.T);
		Engine.Step(1 / 60f);
		Engine.Type("hi; you#there! ok?" + new string('x', 100));
		Assert.True(Play(bob, () => bob.slot > 0 && bob.state.Contains("Player1: ")));
		// Chat lines sit in the fourth '#' field of the state, separated by '/'.
		string line = bob.state.Split('#')[3].Split('/')[0];
		// ';' and '#' separate packet fields, so they are cleaned out along with '!'. The cleaned
		// text is 15 characters plus 100 x's, and it is cut to 88, which leaves 73 x's. "Player1:
		// " is added after the cut.
		Assert.Equal("Player1: hi youthere ok?" + new string('x', 88 - 15), line);
	}

	[Fact]
	public void LeavingSavesAndFreesTheSlot() {
		// A one-second slot timeout lets the freed slot show within the wait at the end.
		server.SlotTimeout = TimeSpan.FromSeconds(1);
		Join("Server2", "Serveur1");
		ShareData.bank = 321;
		Engine.Press(KeyCode.Escape);
		Engine.Step(1 / 60f);
		File.Delete(PlayerPrefs.Path);
		Engine.Press(KeyCode.Escape); // still held: saved once only
		Engine.Run(0.1f);
		Assert.False(File.Exists(PlayerPrefs.Path));
		Assert.NotEqual("Server timeout", Game.Text("MyScore"));
		// The file was deleted above. This writes back the values the Escape press stored, so the
		// next start can read the bank.
		PlayerPrefs.Save();
		Assert.True(Game.RunUntil(() => Engine.LevelName == "MenuServer", 1));
		Assert.Equal(1, GestionMusique.askMusique);
		Game.Start(keepProfile: true);
		Assert.Equal(321, ShareData.bank);
		Game.Open("Multiplayer", "MenuServer");
		Assert.True(Game.WaitUntil(() => Internet.pingFrance < 200 && Game.Text("ListeServeur2") == "0/8", 5));
	}

	[Fact]
	public void BeingDroppedShowsTheTimeoutAndGoesBack() {
		Join("Server2", "Serveur1");
		// A new server does not know this player, so the game is dropped.
		server.Stop();
		server = new GameServer(0);
		server.Start();
		Assert.True(Game.WaitUntil(() => Game.Text("MyScore") == "Server timeout"));
		Assert.Equal("You have been disconnected", Game.Text("MessageHelp"));
		// The timeout is shown on the match level before it goes back to the server list.
		Assert.Equal("Serveur1", Engine.LevelName);
		Assert.True(Game.WaitUntil(() => Engine.LevelName == "MenuServer", 5));
	}

	[Fact]
	public void AloneInRoom9100TheBotComesWithItsNameTagFacingTheCamera() {
		PlayerNetwork net = Join("Server1", "Serveur1");
		Assert.True(Game.WaitUntil(() => GameObject.Find("PlayerBot") != null));
		Text tag = GameObject.Find("PlayerBot").GetComponentInChildren();
		net.camera.rotation = Quaternion.Euler(10, 70, 0);
		Engine.Step(1 / 60f);
		Assert.Equal("Player Bot", tag.text);
		// The tag takes the camera's yaw and pitch.
		Assert.Equal(70, tag.transform.eulerAngles.y, 2);
		Assert.Equal(10, tag.transform.eulerAngles.x, 2);
		Assert.Equal(133 / 255f, net.dress.color.r, 3);
	}
}

static class Children {
	public static Text GetComponentInChildren(this Component c) { return c.transform.Find().GetComponent<Text>(); }
	public static Text GetComponentInChildren(this GameObject go) { return go.transform.Find().GetComponent<Text>(); }
	static GameObject Find(this Transform t) {
		foreach (GameObject go in Engine.Objects()) if (go.transform.parent == t && go.name == "NameTag") return go;
		return null;
	}
}
