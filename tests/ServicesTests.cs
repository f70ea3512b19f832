/*
 * Checks the services layer: achievement counters and their completion, the leaderboard record,
 * cloud saves on sign-in, and the interstitial, rate window and link commands. Output slices the
 * log so each check sees only what one command wrote.
 */
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class ServicesTests {
	[Fact]
	public void AchievementRulesAddSetResetAndCompleteOnlyWhileSignedIn() {
		Game g = new Game();
		NPScr nps = g.scene.camObj.GetComponent<NPScr>();
		Assert.Contains("achievements view: none", Output(g, "OpenAchieve"));
		// Positive amounts add, so 4 + 5 = 9, and -1 resets the entry to 0. With the true flag the
		// value is set outright, so 30 followed by 20 leaves 20.
		g.game.ChangeAchieveData(new int[] {0, -1}, 4);
		g.game.ChangeAchieveData(new int[] {0}, 5);
		Assert.Equal(9, GD.achieveData[0]);
		g.game.ChangeAchieveData(new int[] {0}, -1);
		Assert.Equal(0, GD.achieveData[0]);
		g.game.ChangeAchieveData(new int[] {16}, 30, true);
		g.game.ChangeAchieveData(new int[] {16}, 20, true);
		Assert.Equal(20, GD.achieveData[16]);

		// While signed out nothing completes. Once signed in, even an add of 0 completes entry 35
		// and also sets entry 49, and a later -1 leaves entry 35 at 1.
		nps._isAuthenticated = false;
		g.game.ChangeAchieveData(new int[] {35}, 1);
		Assert.Equal(0, GD.achieveComplete[35]);
		nps._isAuthenticated = true;
		g.game.ChangeAchieveData(new int[] {35}, 0);
		Assert.Equal(1, GD.achieveComplete[35]);
		Assert.Equal(1, GD.achieveData[49]);
		g.game.ChangeAchieveData(new int[] {35}, -1);
		Assert.Equal(1, GD.achieveData[35]);
		Assert.Contains("achievements view: YOUR_ACHIEVEMENT_ID_35 100%", Output(g, "OpenAchieve"));
	}

	[Fact]
	public void ARecordGoesToTheLeaderboard() {
		Game g = RunTests.Run(100);
		Assert.Contains("leaderboard view YOUR_LEADERBOARD_ID ALL_TIME: no score", Output(g, "ShowLiderBoard"));
		g.Until(() => g.scene.mCam.currentCULength == 3f);
		g.pers.PersChangeHP(-100f, string.Empty);
		Assert.Contains("[9] logo | character 0 end_game_happy", g.host.ScreenText());
		Assert.Contains("leaderboard view YOUR_LEADERBOARD_ID ALL_TIME: 3", Output(g, "ShowLiderBoard"));
	}

	[Fact]
	public void SignInLoadsTheCloudCopyAndKeepsTheLocalOneWhenTheCloudHasNone() {
		Game g = new Game();
		NPScr nps = g.scene.camObj.GetComponent<NPScr>();
		g.game.ChangeGold(40);
		Assert.NotNull(NPBinding.CloudServices.GetString("save"));
		nps.SignOutServices();
		Assert.False(NPBinding.GameServices.LocalUser.IsAuthenticated);
		GD.goldSumm = 3;
		// Signing in again takes the cloud copy, so local gold 3 becomes the saved 40. A new cloud
		// service with no save leaves the local 40 in place.
		nps.CheackAvaible();
		Assert.True(nps._isAuthenticated);
		Assert.Equal(40, GD.goldSumm);

		NPBinding.CloudServices = new CloudServices();
		nps.SignOutServices();
		nps.CheackAvaible();
		Assert.Equal(40, GD.goldSumm);
	}

	[Fact]
	public void InterstitialRateWindowAndLinks() {
		Game g = RunTests.Run(100);
		for(int i = 1; i <= 3; i++) {
			g.pers.PersChangeHP(-100f, string.Empty);
			// An interstitial shows on every second death: after deaths 1, 2 and 3 the count is i
			// / 2, which gives 0, 1 and 1 by integer division.
			Assert.Equal(i / 2, g.output.ToString().Split("ads: interstitial shown").Length - 1);
			if(i < 3) {
				g.Do("RestartGame", "TapToStart");
			}
		}
		string screen = g.host.ScreenText();
		Assert.Contains("[33] rate window | yes: Оценить | later: Позже | question: Нравится игра? Оцените её!", screen);
		Assert.Contains("open url: market://details?id=com.example.game", Output(g, "YesRateGame true"));
		Assert.DoesNotContain("[33]", g.host.ScreenText());
		Assert.Contains("open url: https://vk.com/example_studio", Output(g, "OpenVK"));
		Assert.Contains("open url: https://www.facebook.com/examplestudio", Output(g, "OpenFB"));
	}

	// What the command printed
	private static string Output(Game g, string command) {
		int from = g.output.ToString().Length;
		g.Do(command);
		return g.output.ToString().Substring(from);
	}
}
