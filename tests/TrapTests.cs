/*
 * Runs a drop against one forced trap kind at a time and checks how each kind moves: fly curves,
 * random flights, back-and-forth movers, static placement, double and vertical pairs, and line
 * platforms. The last tests cover a hit with and without an extra life, and passing a trap unhurt.
 * Each test stores its game in the static g that Watch drives, so g is assigned before any
 * watching.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrapTests {
	private static Game g;

	// Runs frames and checks the condition on the trap after each
	private static void Watch(int frames, System.Action check) {
		// The check runs after every single frame, so it must hold at each of the given frames and
		// not only at the end.
		for(int i = 0; i < frames; i++) {
			g.host.Frames(1);
			check();
		}
	}

	[Fact]
	public void FlyTrapCrossesFromItsSideAlongTheCurveAndSpins() {
		g = RunTests.Run(100, 0);
		TrapScr t = RunTests.FirstTrap(g);
		float from = t.moveDir == 0 ? t.moveBordersLR.x : t.moveBordersLR.y;
		float to = t.moveDir == 0 ? t.moveBordersLR.y : t.moveBordersLR.x;
		float x = from;
		bool midSeen = false;
		g.Until(() => {
			// share is the part of the crossing done, 0 at the start border and 1 at the end. It
			// must never go back, y must equal the start height plus the curve at that share, and
			// near the middle the trap must be over 130 units above its start.
			float share = (t.transform.position.x - from) / (to - from);
			Assert.True(share >= (x - from) / (to - from));
			x = t.transform.position.x;
			Assert.Equal(t.flyStartPosY + t.flyCurve.Evaluate(share), t.transform.position.y, 0.01f);
			midSeen |= share > 0.45f && share < 0.55f && t.transform.position.y > t.flyStartPosY + 130f;
			return x == to;
		});
		Assert.True(midSeen);
		Assert.NotEqual(0f, t.transform.localEulerAngles.z);
	}

	[Fact]
	public void RandomFlyTrapWaitsFliesAndDrawsANewFlight() {
		g = RunTests.Run(100, 11);
		TrapScr t = RunTests.FirstTrap(g);
		float x = t.transform.position.x;
		// While the wait timer runs down, the trap keeps its x. A new flight then starts from its
		// side at a speed between 200 and 400.
		g.Until(() => t.flyTrapRandomCurWaitTimer <= 0f);
		Assert.Equal(x, t.transform.position.x);
		g.Until(() => t.flyTrapRandomCurWaitTimer > 0f);
		float start = t.moveDir == 0 ? t.flyTrapRandomStartPos.x : t.flyTrapRandomStartPos.y;
		Assert.Equal(start, t.transform.position.x);
		Assert.InRange(t.flyTrapSpeed, 200f, 400f);
	}

	[Fact]
	public void MovingTrapsGoBackAndForthBetweenTheBorders() {
		foreach(int kind in new int[] {1, 13}) {
			g = RunTests.Run(100, kind);
			TrapScr t = RunTests.FirstTrap(g);
			int turns = 0;
			float speed = t.moveTrapSpeed;
			bool speedChanged = false;
			Watch(600, () => {
				Assert.InRange(t.transform.position.x, t.moveBordersLR.x, t.moveBordersLR.y);
				if(t.transform.position.x == t.moveBordersLR.x || t.transform.position.x == t.moveBordersLR.y) {
					turns++;
				}
				// Kind 13 must change its speed within the 600 frames and kind 1 must not. Both
				// must reach a border at least twice.
				speedChanged |= t.moveTrapSpeed != speed;
			});
			Assert.True(turns >= 2);
			Assert.Equal(kind == 13, speedChanged);
		}
	}

	[Fact]
	public void StaticTrapsStayAgainstTheirBorderOrInside() {
		foreach(int kind in new int[] {3, 4, 5}) {
			g = RunTests.Run(100, kind);
			TrapScr t = RunTests.FirstTrap(g);
			Assert.Equal(kind, t.trapType);
			float half = t.spriteLength / 2f;
			float x = t.transform.position.x;
			if(kind == 3) {
				// Kind 3 must sit against the left edge of some tile border and kind 4 against the
				// right one. Kind 5 is only checked to stay put.
				Assert.Contains(g.scene.mCam.FonBorders, b => Mathf.Abs(-GD.scW / 2f + b.x + half - x) < 0.01f);
			}else if(kind == 4) {
				Assert.Contains(g.scene.mCam.FonBorders, b => Mathf.Abs(GD.scW / 2f - b.y - half - x) < 0.01f);
			}
			Watch(60, () => Assert.Equal(x, t.transform.position.x));
		}
	}

	[Fact]
	public void DoubleTrapOpensToTheBordersClosesInTheMiddleAndWaits() {
		g = RunTests.Run(100, 10);
		TrapScr t = RunTests.FirstTrap(g);
		Transform a = t.activeChilds[0], b = t.activeChilds[1];
		float closed = 0f;
		Watch(1, () => { });
		// The halves start mirrored about x = 0, open until the left one reaches its border, then
		// close until the gap equals spriteLength.
		Assert.Equal(-a.position.x, b.position.x, 0.01f);
		g.Until(() => a.position.x == t.moveBordersLR.x);
		g.Until(() => b.position.x - a.position.x == t.spriteLength);
		// The halves stay closed for doubleTimer * 60 - 2 frames, for example 58 frames when
		// doubleTimer is 1. After that they open by more than 20 units.
		Watch((int)(t.doubleTimer * 60f) - 2, () => closed += b.position.x - a.position.x == t.spriteLength ? 1 : 0);
		Assert.Equal((int)(t.doubleTimer * 60f) - 2, closed);
		g.Until(() => b.position.x - a.position.x > t.spriteLength + 20f);
	}

	[Fact]
	public void VerticalPairsMoveInOppositePhaseWithinTheirLength() {
		g = RunTests.Run(100, 12);
		TrapScr t = RunTests.FirstTrap(g);
		t.verticalSpeed = 200f;
		bool up = false, down = false;
		Watch(300, () => {
			// Children 0 and 1 share one offset and children 2 and 3 take the opposite one, always
			// within ±verticalLength, and both ends must be reached.
			float left = t.activeChilds[0].position.y - t.transform.position.y;
			Assert.Equal(left, t.activeChilds[1].position.y - t.transform.position.y, 0.01f);
			Assert.Equal(-left, t.activeChilds[2].position.y - t.transform.position.y, 0.01f);
			Assert.Equal(-left, t.activeChilds[3].position.y - t.transform.position.y, 0.01f);
			Assert.InRange(left, -t.verticalLength, t.verticalLength);
			up |= left == t.verticalLength;
			down |= left == -t.verticalLength;
		});
		Assert.True(up && down);
	}

	[Fact]
	public void CloseLinePlatformsSlideInOneAtATimeFromTheFarBorder() {
		g = RunTests.Run(100, 14);
		TrapScr t = RunTests.FirstTrap(g);
		g.Until(() => !t.closeCreateLine);
		for(int i = 0; i < 5; i++) {
			// The platforms line up from the start border one spriteLength apart. With moveDir 0,
			// for example, platform i sits at the left border plus i * spriteLength.
			float place = t.moveDir == 0 ? t.moveBordersLR.x + i * t.spriteLength : t.moveBordersLR.y - i * t.spriteLength;
			Assert.Equal(place, t.activeChilds[i].position.x, 0.01f);
		}
	}

	[Fact]
	public void ATrapHitEndsTheRunAndTheVideoContinueGoesOn() {
		g = RunTests.Run(0, 5);
		GD.pointsRec = 1000;
		TrapScr t = RunTests.FirstTrap(g);
		RunTests.SteerTo(g, t.transform.position.x);
		g.Until(() => g.pers.persDeath);
		string screen = g.Do("wait 1");
		Assert.Contains("[9] logo | character 0 end_game_cry_tears", screen);
		Assert.DoesNotContain("disabled", screen);
		Assert.Contains("[10] score | score: ", screen);

		float y = g.pers.transform.position.y;
		// Continuing moves the drop persPosYFix lower, centres it at x = 0 and waits for a tap.
		// After the tap, the run goes on downward and the trap can hit again.
		screen = g.Do("ResumeGame", "wait 30");
		Assert.Contains("[30] tap to start", screen);
		Assert.Equal(y - g.pers.persPosYFix, g.pers.transform.position.y);
		Assert.Equal(0f, g.pers.transform.position.x);
		g.Do("TapToStart", "wait 30");
		Assert.False(g.pers.persDeath);
		Assert.True(g.pers.transform.position.y < y - g.pers.persPosYFix);
		Assert.True(t.canHit);
	}

	[Fact]
	public void AnExtraLifeIsSpentAndTheTrapSpinsAway() {
		g = RunTests.Run(1, 5);
		TrapScr t = RunTests.FirstTrap(g);
		RunTests.SteerTo(g, t.transform.position.x);
		// With one life, the hit spends it and the trap stops hitting and spins aside. The run
		// goes on, and achieveData[0] stays 0.
		g.Until(() => !t.canHit);
		Assert.False(g.pers.persDeath);
		Assert.Equal(0, g.pers.persLives);
		float x = t.transform.position.x;
		string screen = g.Do("wait 10");
		Assert.Contains("spinning away", screen);
		Assert.NotEqual(x, t.transform.position.x);
		Assert.NotEqual(0f, t.transform.localEulerAngles.z);
		g.Do("wait 120");
		Assert.False(g.pers.persDeath);
		Assert.Equal(0, GD.achieveData[0]);
	}

	[Fact]
	public void PassingUnderATrapUnhurtCountsForTheTrapAchievements() {
		g = RunTests.Run(0, 3);
		TrapScr t = RunTests.FirstTrap(g);
		RunTests.SteerTo(g, 100f);
		// Passing below a static trap with over 30 units to spare sets the first seven achievement
		// counters to 1, and a death then clears them.
		g.Until(() => t.persFlyed);
		Assert.True(g.pers.transform.position.y + g.pers.persRadius < t.transform.position.y - 30f);
		Assert.Equal(Enumerable.Repeat(1, 7), GD.achieveData.Take(7));
		g.pers.PersChangeHP(-100f, string.Empty);
		Assert.Equal(Enumerable.Repeat(0, 7), GD.achieveData.Take(7));
	}
}
