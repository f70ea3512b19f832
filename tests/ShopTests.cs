/*
 * Checks the gold reward after a run, the character shop and the progress reset. The reward shows
 * on the gold counter first and reaches GD.goldSumm only when the player leaves the end screen.
 * The shop sells, selects and scrolls characters, and the next run uses the chosen one's
 * parameters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests {
	[Fact]
	public void RewardCoinsFlyToTheCounterAndAreCreditedOnceOnLeaving() {
		Game g = RunTests.Run(100);
		GD.goldSumm = 5;
		// Dying at stage 6 gives a reward of 3, so the counter text climbs from 5 to 8 while
		// GD.goldSumm stays 5.
		g.Until(() => g.scene.mCam.currentCULength == 6f);
		g.pers.PersChangeHP(-100f, string.Empty);
		Assert.Contains("[8] reward | 3", g.host.ScreenText());
		Transform coins = g.game.uiObjects[8].transform.GetChild(1);
		int seen = 0;
		g.Until(() => {
			seen = System.Math.Max(seen, RunTests.Children(coins.gameObject).Count(c => c.gameObject.activeSelf && c.GetComponent<Coin>().fly));
			return g.game.uiObjects[3].transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text == "8";
		}, 5f);
		Assert.True(seen >= 1);
		Assert.Contains("[8] reward | 0", g.host.ScreenText());
		Assert.Equal(5, GD.goldSumm);
		g.Do("wait 60");
		Assert.DoesNotContain(RunTests.Children(coins.gameObject), c => c.gameObject.activeSelf);
		// Leaving credits the 3 coins once: later menu moves and a restart keep the total at 8
		// rather than adding them again.
		Assert.Contains("[3] gold | 8", g.Do("ShowMainMenu"));
		Assert.Contains("[3] gold | 8", g.Do("ShowShop", "ShowMainMenu", "RestartGame", "ShowMainMenu"));
		Assert.Equal(8, GD.goldSumm);
	}

	[Fact]
	public void ShopBrowsesBuysAndChoosesAndTheNextRunPlaysTheChosenOne() {
		Game g = new Game();
		GD.goldSumm = 15;
		Assert.Contains("name: Капелька | bonus: Без бонуса | about: Обычная капля. | status: Выбран", g.Do("ShowShop"));
		// With 15 gold, the character that costs 20 cannot be bought. One step back, the one that
		// costs 10 is bought, leaving 5 gold and selecting it.
		Assert.Contains("name: Льдинка | bonus: Доп. жизнь | about: Переживёт один удар. | status: Купить за 20", g.Do("ChangeShowPers 1", "ChangeShowPers 1"));
		Assert.Contains("status: Не хватает золота", g.Do("BuyPers"));
		Assert.Contains("status: Купить за 10", g.Do("ChangeShowPers -1"));
		string screen = g.Do("BuyPers");
		Assert.Contains("[3] gold | 5", screen);
		Assert.Contains("name: Росинка | bonus: Меньше потеря HP | about: Утренняя роса держится дольше. | status: Выбран", screen);
		Transform items = g.game.uiObjects[26].transform.GetChild(0);
		g.Do("wait 60");
		// After 60 frames the list has scrolled by one 500-unit item, so the container sits at 40
		// and the chosen item at 540.
		Assert.Equal(540f - 500f, items.position.x);
		Assert.Equal(540f, items.GetChild(1).position.x);

		Assert.Contains("[9] logo | character 1 logo_anim_greeting", g.Do("ShowMainMenu"));
		g.Do("RestartGame");
		Assert.Equal(0.8f, g.pers.curPersParam.hpLoss);
		Assert.Equal(1, GD.achieveComplete[34]);
		Assert.Equal(1, GD.achieveData[49]);

		Game again = g.Restart();
		Assert.Contains("character 1", again.host.ScreenText());
		// An owned character offers choose instead of a price, so choosing it back leaves gold at
		// 5.
		Assert.Contains("status: Выбрать", again.Do("ShowShop", "ChangeShowPers -1"));
		Assert.Contains("status: Выбран", again.Do("BuyPers"));
		Assert.Equal(0, GD.curPers);
		Assert.Equal(5, GD.goldSumm);
	}

	[Fact]
	public void ResetAfterConfirmationClearsTheProgressAndKeepsTheSettings() {
		Game g = new Game();
		g.Do("ShowProporties", "ChangeLang");
		GD.goldSumm = 50;
		GD.pointsRec = 20;
		GD.persBuy[3] = 1;
		GD.curPers = 3;
		GD.useHelp = new int[] {1, 1, 1};
		GD.achieveData[20] = 7;
		Assert.Contains("[36] reset window | question: Reset all progress?", g.Do("RestoreBWind"));
		Assert.Contains("[22] record | record: 20", g.Do("RestoreWindNo"));
		Assert.Equal(50, GD.goldSumm);
		// Only the Yes answer clears progress: No kept gold at 50. After Yes, gold, record, owned
		// characters, the chosen one, tutorial flags and achievement data go back to their
		// starting values, while the language stays English.
		string screen = g.Do("RestoreBWind", "RestoreWindYes");
		Assert.Contains("[3] gold | 0", screen);
		Assert.Contains("[22] record | record: 0", screen);
		Assert.Contains("language: Language: English", screen);

		g.Restart();
		Assert.Equal(new int[] {0, 0, 0, 0, 1}, new int[] {GD.goldSumm, GD.pointsRec, GD.curPers, GD.achieveData[20], GD.curLang});
		Assert.Equal(new int[] {1, 0, 0, 0, 0, 0, 0, 0, 0, 0}, GD.persBuy);
		Assert.Equal(new int[] {0, 0, 0}, GD.useHelp);
	}
}
