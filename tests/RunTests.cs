/*
 * Helpers here start a run and find what is live in it, and the tests follow a run through stages,
 * steering, the tutorial, pause, drops and death. Run sets the lives, marks the tutorial done and
 * can force a single trap kind. Traps and Children read the active children of a container.
 * SteerTo turns a world x into a screen touch. Other test classes reuse these helpers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests {
	// A run by a player who has done the tutorial; kind keeps only that trap kind in the scene
	internal static Game Run(int lives = 0, int kind = -1, bool helpDone = true) {
		Game g = new Game();
		if(helpDone) {
			GD.useHelp = new int[] {1, 1, 1};
		}
		g.pers.persParams[0].lives = lives;
		// Every trap level gets fresh chances with only the named field at 1, so each spawn rolls
		// that kind. A kind missing from the dictionary, such as 2, throws KeyNotFoundException.
		if(kind >= 0) {
			string field = new Dictionary<int, string> {
				{0, "flyTraps"}, {1, "moveTraps"}, {3, "staticTrapsLeft"}, {4, "staticTrapsRight"}, {5, "staticTrapsCenter"},
				{10, "doubleMove"}, {11, "flyTrapsRandom"}, {12, "verticalTrap"}, {13, "moveTrapsRandom"}, {14, "closeLineTrap"}}[kind];
			MoveCamera.TrapChances[] levels = g.scene.mCam.trapChance.trapLevelsChance;
			for(int i = 0; i < levels.Length; i++) {
				// The chances are boxed in an object so that SetValue writes into the same copy
				// that is then unboxed into the array. This matters if TrapChances is a struct.
				object c = new MoveCamera.TrapChances();
				typeof(MoveCamera.TrapChances).GetField(field).SetValue(c, 1f);
				levels[i] = (MoveCamera.TrapChances)c;
			}
		}
		g.Do("RestartGame", "TapToStart");
		return g;
	}

	internal static IEnumerable<TrapScr> Traps(Game g) {
		return Children(g.scene.trapCont).Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<TrapScr>());
	}

	internal static TrapScr FirstTrap(Game g) {
		g.Until(() => Traps(g).Any());
		return Traps(g).First();
	}

	internal static IEnumerable<Transform> Children(GameObject o) {
		for(int i = 0; i < o.transform.childCount; i++) {
			yield return o.transform.GetChild(i);
		}
	}

	// Steers by touch to the world x
	internal static void SteerTo(Game g, float x) {
		GD.accelOff = 1;
		// The world x is scaled by the screen width and shifted by half of it. For example, x = 0
		// touches the screen centre, and x = scW / 4 touches at 0.75 * sW.
		g.Do("touch " + ((x / GD.scW + 0.5f) * GD.sW).ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	[Fact]
	public void RunShowsStagesSpeedAndHpWhileTheCameraFollows() {
		Game g = Run();
		string screen = g.Do("wait 1");
		Assert.Contains("[2] hp | 100%", screen);
		Assert.Contains("[1] speed | 0 км/ч", screen);
		// Stage 2 still has no traps. By then the speed is 42, and hp has lost 4*400/410 ≈ 3.90
		// plus 4*400/420 ≈ 3.81, leaving about 92.3. The drop is held 420 units from the camera.
		g.Until(() => g.scene.mCam.currentCULength == 2f);
		screen = g.host.ScreenText();
		Assert.DoesNotContain("trap ", screen);
		Assert.Contains("[0] stage | 2", screen);
		Assert.Contains("[1] speed | 42 км/ч", screen);
		Assert.Equal(100f - 4f * 400f / 410f - 4f * 400f / 420f, g.pers.persHP, 1f);
		Assert.Equal(420f, g.pers.transform.position.y - g.scene.camObj.transform.position.y, 1f);
		g.Until(() => g.scene.mCam.currentCULength == 3f);
		Assert.Contains("trap ", g.host.ScreenText());
	}

	[Fact]
	public void ALongRunMeetsEveryTrapKindEveryLevelAndDrops() {
		Game g = Run(1000);
		HashSet<int> kinds = new HashSet<int>();
		int drops = 0;
		// The run lasts 10800 frames with 1000 lives, and kinds and active drops are sampled every
		// frame so short-lived ones are not missed.
		for(int f = 0; f < 180 * 60; f++) {
			g.host.Frames(1);
			kinds.UnionWith(Traps(g).Select(t => t.trapType));
			drops += Children(g.scene.dropCont).Count(t => t.gameObject.activeSelf);
		}
		Assert.False(g.pers.persDeath);
		Assert.Equal(new int[] {0, 1, 3, 4, 5, 10, 11, 12, 13, 14}, kinds.OrderBy(k => k));
		Assert.Equal(5, g.scene.mCam.currentFon);
		Assert.Equal(new int[] {1, 1, 1, 1, 1}, GD.achieveData.Skip(44).Take(5));
		Assert.True(drops > 0);
	}

	[Fact]
	public void SteeringByTiltAndTouchStaysWithinTheTileBorders() {
		Game g = Run();
		g.Do("tilt -0.5", "wait 120");
		// A full left tilt pins the drop at the left tile border plus its radius and sets wall hp
		// loss to wallHPDAccel. Tilting the other way puts it back to 1.
		float left = -GD.scW / 2f + g.pers.targetMaxPosX.x + g.pers.persRadius;
		Assert.Equal(left, g.pers.transform.position.x, 0.01f);
		Assert.Equal(g.pers.wallHPDAccel, g.pers.curPersHPDWallAccel);
		g.Do("tilt 0.5", "wait 1");
		Assert.Equal(1f, g.pers.curPersHPDWallAccel);
		g.Do("tilt 0", "touch 900", "wait 60");
		Assert.True(g.pers.transform.position.x < 0f);
		SteerTo(g, 100f);
		g.Do("wait 60");
		Assert.Equal(100f, g.pers.transform.position.x, 0.01f);
		g.Do("touch 1080", "wait 60");
		Assert.Equal(GD.scW / 2f - g.pers.targetMaxPosX.y - g.pers.persRadius, g.pers.transform.position.x, 0.01f);
	}

	[Fact]
	public void TutorialOpensThreeHelpStepsBeforeTheFirstTrapAndSteeringClosesThem() {
		Game g = Run(0, -1, false);
		for(int i = 0; i < 3; i++) {
			g.Until(() => g.game.helpPause);
			Assert.Equal(i + 1f, g.scene.mCam.currentCULength);
			Assert.Contains("[34] help | anim_" + i, g.host.ScreenText());
			Assert.Empty(Traps(g));
			float y = g.scene.camObj.transform.position.y;
			// The second help step needs a right tilt and the others a left one. Three frames of
			// tilt keep the help open and the camera still, and ten more close it.
			g.Do("tilt " + (i == 1 ? "0.5" : "-0.5"), "wait 3");
			Assert.True(g.game.helpPause);
			Assert.Equal(y, g.scene.camObj.transform.position.y);
			g.Do("wait 10", "tilt 0");
			Assert.False(g.game.helpPause);
			Assert.Equal(1, GD.useHelp[i]);
		}
		g.Restart();
		Assert.Equal(new int[] {1, 1, 1}, GD.useHelp);
	}

	[Fact]
	public void PauseStopsTheWorldAndResumeGoesOn() {
		Game g = Run();
		g.Do("wait 60");
		float y = g.scene.camObj.transform.position.y;
		Assert.Contains("[29] pause window | title: Пауза", g.Do("PauseGame true", "wait 60"));
		Assert.Equal(y, g.scene.camObj.transform.position.y);
		g.Do("PauseGame false", "wait 60");
		Assert.True(g.scene.camObj.transform.position.y < y);
		Assert.True(g.pers.particlePers.isPlaying);
	}

	[Fact]
	public void DropRefillsHpOnceWhenTaken() {
		Game g = Run(100);
		g.pers.PersChangeHP(-50f, string.Empty);
		g.Until(() => Children(g.scene.dropCont).Any(t => t.gameObject.activeSelf));
		Transform drop = Children(g.scene.dropCont).First(t => t.gameObject.activeSelf);
		SteerTo(g, drop.position.x);
		// hp keeps the value from the last frame the drop was still active, so the +20 is measured
		// against the hp just before pickup.
		float hp = 0f;
		g.Until(() => {
			if(drop.gameObject.activeSelf) {
				hp = g.pers.persHP;
			}
			return !drop.gameObject.activeSelf;
		});
		Assert.True(drop.GetComponent<DropScr>().taked);
		Assert.Equal(hp + 20f, g.pers.persHP, 0.01f);
		Assert.Equal("drink", g.pers.sAnim.AnimationState.current.animationName);
	}

	[Fact]
	public void HpOutEndsTheRunWithoutAContinue() {
		Game g = Run();
		g.Do("wait 10");
		g.pers.PersChangeHP(-120f, string.Empty);
		string screen = g.Do("wait 1");
		Assert.True(g.pers.persDeath);
		Assert.Contains("[6] video continue button | disabled", screen);
		Assert.Contains("end_game_neutral", screen);
	}
}
