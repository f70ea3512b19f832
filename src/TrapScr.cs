/*
 * Moves one obstacle per MoveTrap call and checks it against the character in persScr. trapType
 * picks the motion: 0 and 11 fly along a curve between moveBordersLR, 1 and 13 slide back and
 * forth, 10 spreads and closes a pair, 12 moves parts up and down, and 14 brings platforms into a
 * line. After a hit the obstacle only spins away, because a nonzero hittedRotationDir skips both
 * the motion and the collision check. tFloat and tInt are scratch values shared by all methods, so
 * each method sets them before reading them.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapScr : MonoBehaviour {

	public int trapType;
	public float spriteLength;
	public bool canHit;
	public PersControll persScr;
	public int hittedRotationDir;
	public float hittedRotationSpeed;
	public bool persFlyed;
	public Vector2 moveBordersLR;
	public float moveTrapSpeed;
	public int moveDir;
	public float trapCornersY;
	public float flyTrapSpeed;
	public AnimationCurve flyCurve;
	public float flyStartPosY;
	public float flyTrapRadius;
	public float doubleMoveTrapSpeed;
	public float doubleHitTrapSpeed;
	public float doubleTimer;
	public float doubleCurTimer;
	public List<Transform> activeChilds;
	public Vector2 flyTrapRandomWaitTimer;
	public float flyTrapRandomCurWaitTimer;
	public Vector2 flyTrapRandomSpeed;
	public Vector2 flyTrapRandomStartPos;
	public float verticalSpeed;
	public float verticalLength;
	public float verticalHalfHeight;
	public Vector2 moveTrapRandomSpeed;
	public float closeLineTrapSpeed;
	public float closeLineStartWaitTimer;
	public float closeLineWaitTimer;
	public bool closeCreateLine;
	public int closeCurPlatform;
	public float closeCurWaitTimer;
	private float tFloat;
	private int tInt;

	/// <summary>
	/// Сбросить повороты преграды и её частей, поставить в центр по Х
	/// </summary>
	public void ResetTransforms() {
		transform.localEulerAngles = Vector3.zero;
		transform.position = new Vector2(0f, transform.position.y);
		for(tInt = 0; tInt < transform.childCount; tInt++) {
			transform.GetChild(tInt).localEulerAngles = Vector3.zero;
		}
	}
	/// <summary>
	/// Движение преграды и проверка столкновения, каждый кадр
	/// </summary>
	public void MoveTrap() {
		if(hittedRotationDir != 0) {
			// Сбитая преграда улетает вращаясь
			transform.Rotate(0f, 0f, hittedRotationDir * hittedRotationSpeed * Time.deltaTime);
			transform.position = new Vector2(transform.position.x + hittedRotationDir * hittedRotationSpeed * Time.deltaTime, transform.position.y);
			return;
		}
		switch(trapType) {
			case 0:
				Fly();
				break;
			case 11:
				// Type 11 waits a random time and then flies once. On the frame Fly reaches the
				// far border, it draws a new wait, speed and direction and jumps to that
				// direction's start x, where the next flight begins.
				if(flyTrapRandomCurWaitTimer > 0) {
					flyTrapRandomCurWaitTimer -= Time.deltaTime;
				}else if(Fly()) {
					flyTrapRandomCurWaitTimer = Random.Range(flyTrapRandomWaitTimer.x, flyTrapRandomWaitTimer.y);
					flyTrapSpeed = Random.Range(flyTrapRandomSpeed.x, flyTrapRandomSpeed.y);
					moveDir = Random.Range(0, 2);
					transform.position = new Vector2(moveDir == 0 ? flyTrapRandomStartPos.x : flyTrapRandomStartPos.y, flyStartPosY);
				}
				break;
			case 1:
			case 13:
				tFloat = moveDir == 0 ? moveBordersLR.y : moveBordersLR.x;
				transform.position = new Vector2(Mathf.MoveTowards(transform.position.x, tFloat, moveTrapSpeed * Time.deltaTime), transform.position.y);
				if(transform.position.x == tFloat) {
					moveDir = 1 - moveDir;
					if(trapType == 13) {
						moveTrapSpeed = Random.Range(moveTrapRandomSpeed.x, moveTrapRandomSpeed.y);
					}
				}
				break;
			case 10:
				MoveDouble();
				break;
			case 12:
				// Левая пара сдвинута на tFloat от центра, правая на -tFloat
				tFloat = activeChilds[0].position.y - transform.position.y;
				tFloat = Mathf.MoveTowards(tFloat, moveDir == 0 ? verticalLength : -verticalLength, verticalSpeed * Time.deltaTime);
				// Arriving at +verticalLength sets moveDir 1, whose target is -verticalLength, and
				// the reverse. With length 2, the first child swings between 2 above and 2 below
				// the trap.
				if(Mathf.Abs(tFloat) == verticalLength) {
					moveDir = tFloat > 0 ? 1 : 0;
				}
				for(tInt = 0; tInt < activeChilds.Count; tInt++) {
					activeChilds[tInt].position = new Vector2(activeChilds[tInt].position.x, transform.position.y + (tInt < 2 ? tFloat : -tFloat));
				}
				break;
			case 14:
				MoveCloseLine();
				break;
		}
		CheckPers();
	}

	// Полёт снаряда к дальней границе. true, когда долетел
	private bool Fly() {
		// Progress (x - from) / (to - from) runs from 0 to 1 in either direction, so the curve
		// reads the same both ways. For example, from -3 to 3 at x 0 it is 0.5, and the curve
		// value is added to flyStartPosY as height.
		float from = moveDir == 0 ? moveBordersLR.x : moveBordersLR.y;
		float to = moveDir == 0 ? moveBordersLR.y : moveBordersLR.x;
		tFloat = Mathf.MoveTowards(transform.position.x, to, flyTrapSpeed * Time.deltaTime);
		transform.position = new Vector2(tFloat, flyStartPosY + flyCurve.Evaluate((tFloat - from) / (to - from)));
		transform.Rotate(0f, 0f, Camera.main.GetComponent<MoveCamera>().trapFlyRotateSpeed * Time.deltaTime);
		return tFloat == to;
	}

	// Двойная преграда: расходится к границам, сходится в центре, ждёт
	private void MoveDouble() {
		// tFloat is half the gap, and the pair is placed at world x -tFloat and +tFloat, centred
		// on 0. With moveBordersLR.x -4 and spriteLength 1, the pair spreads to ±4, closes to ±0.5
		// where the sprites meet, then waits doubleTimer before spreading again.
		tFloat = (activeChilds[1].position.x - activeChilds[0].position.x) / 2f;
		if(moveDir == 0) {
			tFloat = Mathf.MoveTowards(tFloat, -moveBordersLR.x, doubleMoveTrapSpeed * Time.deltaTime);
			if(tFloat == -moveBordersLR.x) {
				moveDir = 1;
			}
		}else if(moveDir == 1) {
			tFloat = Mathf.MoveTowards(tFloat, spriteLength / 2f, doubleHitTrapSpeed * Time.deltaTime);
			if(tFloat == spriteLength / 2f) {
				moveDir = 2;
				doubleCurTimer = 0;
			}
		}else {
			doubleCurTimer += Time.deltaTime;
			if(doubleCurTimer >= doubleTimer) {
				moveDir = 0;
			}
		}
		activeChilds[0].position = new Vector2(-tFloat, activeChilds[0].position.y);
		activeChilds[1].position = new Vector2(tFloat, activeChilds[1].position.y);
	}

	// Платформы по одной выезжают со своей стороны и встают в линию от дальней границы
	private void MoveCloseLine() {
		if(!closeCreateLine) {
			return;
		}
		if(closeLineStartWaitTimer > 0) {
			closeLineStartWaitTimer -= Time.deltaTime;
		}else if(closeCurWaitTimer > 0) {
			closeCurWaitTimer -= Time.deltaTime;
		}else {
			Transform p = activeChilds[closeCurPlatform];
			// With moveDir 0, platform k stops k sprite lengths right of moveBordersLR.x; for
			// border -4 and length 2, platform 2 stops at 0. With moveDir 1 the count goes left
			// from moveBordersLR.y. After the last one arrives, closeCreateLine turns false.
			tFloat = moveDir == 0 ? moveBordersLR.x + closeCurPlatform * spriteLength : moveBordersLR.y - closeCurPlatform * spriteLength;
			p.position = new Vector2(Mathf.MoveTowards(p.position.x, tFloat, closeLineTrapSpeed * Time.deltaTime), p.position.y);
			if(p.position.x == tFloat) {
				closeCurPlatform++;
				closeCurWaitTimer = closeLineWaitTimer;
				closeCreateLine = closeCurPlatform < activeChilds.Count;
			}
		}
	}

	// Столкновение с персом и пролёт перса под преградой
	private void CheckPers() {
		if(persScr.persDeath) {
			return;
		}
		bool hit = false;
		float bottom = float.MaxValue;
		// Types 10, 12 and 14 are tested part by part through activeChilds, and the rest by their
		// own sprite. bottom ends as the lowest sprite edge found.
		if(trapType == 10 || trapType == 12 || trapType == 14) {
			foreach(Transform c in activeChilds) {
				Bounds b = c.GetComponent<SpriteRenderer>().bounds;
				hit |= persScr.Touches(b);
				bottom = Mathf.Min(bottom, b.min.y);
			}
		}else {
			Bounds b = GetComponent<SpriteRenderer>().bounds;
			hit = persScr.Touches(b);
			bottom = b.min.y;
		}
		if(!canHit) {
			return;
		}
		if(hit) {
			// With lives left, a hit costs one life and clears canHit so the obstacle cannot hit
			// again. It also sends the obstacle away from the character: a character left of it
			// gives direction 1, so it spins and drifts right. With no lives left, the character
			// dies.
			if(persScr.persLives > 0) {
				persScr.persLives--;
				canHit = false;
				hittedRotationDir = persScr.transform.position.x < transform.position.x ? 1 : -1;
				Camera.main.GetComponent<Audio>().PlaySnd(10, false);
			}else {
				persScr.PersDeath("end_game_cry_tears", 0);
			}
		}else if(!persFlyed && persScr.transform.position.y + persScr.persRadius < bottom) {
			persFlyed = true;
			Camera.main.GetComponent<GameControll>().ChangeAchieveData(new int[] {0, 1, 2, 3, 4, 5, 6}, 1);
		}
	}
}
