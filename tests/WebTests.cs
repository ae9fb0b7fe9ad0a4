/*
 * Checks the player's web profile, grades and high scores against a local GameServer on
 * Game.WebPort that reports a minimum and a current version. Tests that need the backend start it
 * with Backend and stop it in a finally block, so a failed assertion does not leave it running.
 */
using UnityEngine;
using Xunit;

public class WebTests {
	// A player of this profile killed Bob in room 9100: the backend knows them both.
	static void Fight() {
		Bob bob = new Bob(9100);
		bob.Send();
		Bob me = new Bob(9100, ShareData.uid, "Zed");
		me.Send();
		me.Send(bob.slot + "/100");
	}

	static GameServer Backend(int versionMin = 1, int version = 1) {
		GameServer server = new GameServer(Game.WebPort, versionMin, version);
		server.Start();
		return server;
	}

	[Fact]
	public void TheMenuShowsThePlayersWebProfile() {
		Game.Start();
		GameServer server = Backend();
		try {
			Fight();
			Game.Open("SelectMenu", "Menu");
			// WaitUntil returns whether the condition became true in time; the extra 1.1 s lets
			// the labels refresh.
			Assert.True(Game.WaitUntil(() => ShareData.rank == 1));
			Engine.Run(1.1f);
			// One kill makes this profile's player rank 1 with 1 XP and a score of 1, and the bank
			// stays at the starting 200.
			Assert.Equal("Grade : Lieutenant", Game.Text("Grade"));
			Assert.Equal("1XP", Game.Text("Experience"));
			Assert.Equal("Rank : 1th", Game.Text("Rank"));
			Assert.Equal("Score : 1", Game.Text("Score"));
			Assert.Equal("$200", Game.Text("Bank"));
		} finally { server.Stop(); }
	}

	[Fact]
	public void AnUnknownPlayerHasNoRankAndABackendDownChangesNothing() {
		Game.Start();
		ShareData.rank = 7;
		ShareData.kill = 30;
		Game.Open("SelectScores", "Highscore");
		// With no backend the condition never holds, so this only waits 1.5 s; the high scores
		// stay empty and the saved rank 7 and its grade remain.
		Game.WaitUntil(() => false, 1.5f);
		Assert.Equal("", ShareData.highscore);
		Assert.Equal("", Game.Text("HighscoreNOM1"));
		Game.Open("SelectMenu", "Menu");
		Game.WaitUntil(() => false, 1.5f);
		Assert.Equal(7, ShareData.rank);
		Assert.Equal("Grade : Captain", Game.Text("Grade"));
		// Without a backend no version is received, so it stays 0.
		Assert.Equal(0, ShareData.numeroVersion);

		GameServer server = Backend();
		try {
			// Passing through Settings back to Menu requests the profile again; the backend does
			// not know this uid, so rank, kill and score drop to 0.
			Game.Open("SelectSettings", "Settings");
			Game.Open("SelectMenu", "Menu");
			Assert.True(Game.WaitUntil(() => ShareData.rank == 0));
			Assert.Equal(0, ShareData.kill);
			Assert.Equal(0, ShareData.score);
		} finally { server.Stop(); }
	}

	[Theory]
	[InlineData(19, "Lieutenant")]
	[InlineData(20, "Captain")]
	[InlineData(100, "Major")]
	[InlineData(5000, "Colonel")]
	[InlineData(20000, "General")]
	public void TheGradeFollowsTheKills(int kills, string grade) {
		Game.Start();
		ShareData.kill = kills;
		Engine.Run(1.1f);
		Assert.Equal("Grade : " + grade, Game.Text("Grade"));
		Assert.Equal(kills + "XP", Game.Text("Experience"));
	}

	[Fact]
	public void TheHighScoresShowTheBestPlayers() {
		Game.Start();
		GameServer server = Backend();
		try {
			Fight();
			Game.Open("SelectScores", "Highscore");
			Assert.True(Game.WaitUntil(() => Game.Text("HighscoreNOM2") == "Bob"));
			// Columns are rank, name, XP, kills and deaths: the killer's row comes first, and the
			// victim's row has one death.
			string[] row1 = { "1", "Zed", "1", "1", "0" }, row2 = { "2", "Bob", "0", "0", "1" };
			string[] columns = { "RANK", "NOM", "XP", "KILL", "DEATH" };
			for (int c = 0; c < columns.Length; c++) {
				Assert.Equal(row1[c], Game.Text("Highscore" + columns[c] + 1));
				Assert.Equal(row2[c], Game.Text("Highscore" + columns[c] + 2));
			}
			Assert.Equal("", Game.Text("HighscoreNOM3"));
		} finally { server.Stop(); }
	}

	[Fact]
	public void ASingleHighScoreRowLeavesTheOthersEmpty() {
		Game.Start();
		GameServer server = Backend();
		try {
			// Only one player is known, so the second row stays empty.
			new Bob(9100).Send();
			Game.Open("SelectScores", "Highscore");
			Assert.True(Game.WaitUntil(() => Game.Text("HighscoreNOM1") == "Bob"));
			Engine.Run(1.1f);
			Assert.Equal("0", Game.Text("HighscoreDEATH1"));
			Assert.Equal("", Game.Text("HighscoreRANK2"));
			Assert.Equal("", Game.Text("HighscoreNOM2"));
		} finally { server.Stop(); }
	}

	[Fact]
	public void TheVersionComesFromTheBackend() {
		Game.Start();
		// The backend reports 3 as the minimum version and 5 as the current one.
		GameServer server = Backend(3, 5);
		try {
			Game.Open("SelectSettings", "Settings");
			Game.Open("SelectMenu", "Menu");
			Assert.True(Game.WaitUntil(() => ShareData.numeroVersion == 5));
			Assert.Equal(3, ShareData.numeroVersionMinimum);
		} finally { server.Stop(); }
	}
}
