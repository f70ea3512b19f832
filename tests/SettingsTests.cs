/*
 * Checks that the settings window switches sound, language and control, and that switching control
 * clears the tutorial flags. The choices must survive a restart, and the no-ads purchase must take
 * effect only once billing is set to pay.
 */
using Xunit;

public class SettingsTests {
	[Fact]
	public void SoundLanguageAndControlChangeTheSettingsTextsAndAreKept() {
		Game g = new Game();
		Assert.Contains("sound: Звук: вкл | control: Управление: наклон | language: Язык: русский", g.Do("ShowProporties"));
		GD.useHelp[1] = 1;
		string screen = g.Do("SndBut", "ChangeLang", "ChangeControl");
		Assert.Contains("sound: Sound: off | control: Control: touch | language: Language: English", screen);
		Assert.False(g.scene.audio.mSource.isPlaying);
		// Sound off stops the music and mutes the effects source. After Restart the music stays
		// stopped until SndBut turns it back on.
		Assert.True(g.scene.audio.sSource.mute);
		Assert.Equal(new int[] {0, 0, 0}, GD.useHelp);
		g.Do("ShowMainMenu");

		Game again = g.Restart();
		Assert.Contains("sound: Sound: off | control: Control: touch", again.Do("ShowProporties"));
		Assert.False(again.scene.audio.mSource.isPlaying);
		Assert.Contains("sound: Sound: on", again.Do("SndBut"));
		Assert.True(again.scene.audio.mSource.isPlaying);
	}

	[Fact]
	public void NoAdsPurchaseIsUnpaidUnlessTheTestPaysForIt() {
		Game g = new Game();
		g.Do("ShowProporties");
		string screen = g.Do("NoBannerBut");
		Assert.Contains("[17] message |  purchase no_ad_droplet: unpaid", screen);
		Assert.Contains("no ads button", screen);
		Assert.Equal(0, GD.addOff);

		g.scene.billing.SetPaidForTest(true);
		screen = g.Do("NoBannerBut");
		Assert.Equal(1, GD.addOff);
		Assert.DoesNotContain("no ads button", screen);
		Assert.Contains("ads: banner hidden", g.output.ToString());
	}
}
