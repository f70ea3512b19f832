/*
 * Drives the menu through a Game harness whose Do runs named commands and returns text that
 * includes the screen, while Restart opens a new game over the saved state. The tests check that
 * saved gold, record and language come back after a restart, that the logo cycles, that clouds
 * wrap, and that Escape steps back out of windows.
 */
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class MenuTests {
	[Fact]
	public void StartShowsTheMenuWithSavedProgressAndLanguage() {
		Game first = new Game();
		Assert.Contains("[9] logo | character 0 logo_anim_greeting", first.host.ScreenText());
		first.Do("ShowProporties", "ChangeLang");
		GD.goldSumm = 37;
		GD.pointsRec = 12;
		// Saving before Restart is what makes gold 37, record 12 and the switched language show up
		// in the new game.
		first.game.save.SaveGame();

		Game g = first.Restart();
		string screen = g.host.ScreenText();
		Assert.Contains("[3] gold | 37", screen);
		Assert.Contains("[22] record | record: 12", screen);
		Assert.Contains("[9] logo | character 0 logo_anim_greeting", screen);
		Assert.Equal("km/h", GD.someTexts[10]);
		Assert.True(NPBinding.GameServices.LocalUser.IsAuthenticated);
		Assert.Contains("ads: banner shown", g.output.ToString());
		Assert.True(g.scene.audio.mSource.isPlaying);
		g.Do("ShowShop");
		Assert.Contains("name: Drop", g.host.ScreenText());
	}

	[Fact]
	public void LogoCyclesAndEveryIdleLastsTheIdleTime() {
		Game g = new Game();
		g.Do("wait 720");
		string[] changes = g.output.ToString().Split('\n').Where(l => l.Contains(" s: logo ")).Select(l => l.Trim()).ToArray();
		// Idle lasts about three seconds and waiting about one: idle from 1.00 to 4.02 s, waiting
		// to 5.02 s, then idle again to 8.03 s.
		Assert.Equal(new string[] {
			"1.00 s: logo logo_anim_idle", "4.02 s: logo logo_anim_waiting", "5.02 s: logo logo_anim_idle",
			"8.03 s: logo logo_anim_waiting", "9.03 s: logo logo_anim_idle"}, changes.Take(5));
	}

	[Fact]
	public void CloudsDriftLeftAndWrapAround() {
		Game g = new Game();
		Transform cloud = g.game.uiObjects[31].transform.GetChild(0);
		float x = cloud.position.x;
		g.Do("wait 60");
		// After 60 frames the cloud is 100 units further left, and once x jumps back up it has
		// wrapped to -10 + 1290 = 1280.
		Assert.Equal(x - 100f, cloud.position.x, 0.5f);
		g.Until(() => cloud.position.x > x);
		Assert.Equal(-10f + 1290f, cloud.position.x, 2f);
	}

	[Fact]
	public void EscapeGoesBackFromSettingsAndShopAndQuitsFromTheMenu() {
		Game g = new Game();
		Assert.Contains("[25] settings", g.Do("ShowProporties"));
		Assert.DoesNotContain("[25] settings", g.Do("Escape"));
		Assert.Contains("[26] shop", g.Do("ShowShop"));
		Assert.DoesNotContain("[26] shop", g.Do("Escape"));
		Assert.False(g.host.Quit);
		g.Do("Escape");
		Assert.True(g.host.Quit);
	}
}
