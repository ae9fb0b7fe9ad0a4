/*
 * Checks a brand-new profile: start lands on Menu with a bank of 200, a nonzero uid and an encoded
 * copy of the bank.
 */
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void StartLoadsANewPlayersProfileAndOpensTheMenu() {
		Game.Start();
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(200, ShareData.bank);
		Assert.NotEqual(0, ShareData.uid);
		Assert.Equal("200", ShareData.decode(ShareData.newBank));
	}
}
