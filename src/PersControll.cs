/*
 * Moves the falling character. StartPers resets HP, lives, speed and position for a run.
 * PersUpdate then steers the character sideways toward a target x from tilt or touch, keeps it
 * between the walls, and lets it fall faster toward the target speed. PersChangeHP and PersDeath
 * hand the end of the run to GameControll.EndGame, and Touches gives DropScr a circle-against-box
 * test.
 */
using UnityEngine;
using Spine.Unity;

public class PersControll : MonoBehaviour {

	[Header ("Параметры для смены баланса игры:")]
	[Space]
	[Tooltip("Начальная скорость падения")]
	public float persStartSpeed;
	[Tooltip("Прибавка скорости за каждый этап")]
	public float persBaseSpeedUpPerCU;
	[Tooltip("Потеря хп за каждый этап")]
	public float persHPDamagePerCU;
	[Tooltip("Сдвиг вниз при продолжении игры")]
	public float persPosYFix;
	[Tooltip("Ускорение до нужной скорости")]
	public float persAccel;
	[Tooltip("Скорость движения в стороны")]
	public float persSideSpeed;
	[Tooltip("Чувствительность наклона")]
	public float accelSens;
	[Tooltip("Радиус тела перса")]
	public float persRadius;
	[Tooltip("Множитель потери хп у стены")]
	public float wallHPDAccel;
	[Tooltip("Параметры персонажей, по номерам персонажей")]
	public PersParam[] persParams;

	[Header ("Параметры не влияющие на баланс игры:")]
	[Space]
	public SkeletonAnimation sAnim;
	public ParticleSystem particlePers;
	public PersParam curPersParam;
	public float persCurrentSpeed;
	public float persBaseTargetSpeed;
	public float persBaseTargetSpeedSave;
	/// <summary>
	/// PersUpdate sets this to 1 each frame and to wallHPDAccel while the target is held at a wall.
	/// </summary>
	public float curPersHPDWallAccel = 1f;
	public bool persDeath;
	public float targetPositionX;
	/// <summary>
	/// x is the inset from the left edge of the view and y the inset from the right edge.
	/// </summary>
	public Vector2 targetMaxPosX;
	public float persHP;
	public int persLives;
	private GameControll game;
	private MoveCamera mCam;
	private Spine.TrackEntry trackEntry;
	private float startPosY;
	/// <summary>
	/// -1 means no tutorial step is open.
	/// </summary>
	private int curHelp = -1;
	private float helpStartX;

	void Awake () {
		startPosY = transform.position.y;
	}
	/// <summary>
	/// Подготовить перса к новой игре
	/// </summary>
	public void StartPers( GameControll g ) {
		game = g;
		mCam = g.GetComponent<MoveCamera>();
		// The parameters are chosen through persOrder, the same table the shop order uses.
		curPersParam = persParams[GD.persOrder[GD.curPers]];
		persHP = 100f;
		game.ChangePersHPText(persHP);
		persLives = curPersParam.lives;
		persDeath = false;
		// Speed starts at 0 and ramps up in PersUpdate; with the host values of 400 and 400 per
		// second, it reaches the starting speed after one second.
		persCurrentSpeed = 0;
		persBaseTargetSpeed = persStartSpeed;
		persBaseTargetSpeedSave = persStartSpeed;
		curPersHPDWallAccel = 1f;
		targetPositionX = 0;
		transform.position = new Vector2(0f, startPosY);
		// Ждёт тапа для старта
		sAnim.timeScale = 0;
		trackEntry = sAnim.AnimationState.SetAnimation(0, "fly", true);
		particlePers.Play();
	}
	/// <summary>
	/// Движение перса, каждый кадр
	/// </summary>
	public void PersUpdate() {
		// The character does not move while dead or while the tap-to-start element (uiObjects[30])
		// is shown.
		if(persDeath || game.uiObjects[30].activeSelf) {
			return;
		}
		if(GD.accelOff == 0) {
			// Tilt moves the target gradually: acceleration.x 0.5 × 1500 shifts it 750 units per
			// second. Touch sets the target absolutely: x 810 on a 1080-wide screen gives (0.75 −
			// 0.5) × 960 = 240.
			targetPositionX += Input.acceleration.x * accelSens * Time.deltaTime;
		}else if(Input.GetMouseButton(0)) {
			targetPositionX = (Input.mousePosition.x / GD.sW - 0.5f) * GD.scW;
		}
		// With scW 960, insets of 120 and a radius of 40, the target is limited to −320 through
		// 320.
		float minX = -GD.scW / 2f + targetMaxPosX.x + persRadius;
		float maxX = GD.scW / 2f - targetMaxPosX.y - persRadius;
		curPersHPDWallAccel = 1f;
		// Being exactly on a limit also counts as touching the wall.
		if(targetPositionX <= minX || targetPositionX >= maxX) {
			targetPositionX = Mathf.Clamp(targetPositionX, minX, maxX);
			curPersHPDWallAccel = wallHPDAccel;
		}
		// Sideways speed is capped at persSideSpeed, so the body lags behind a target that jumps.
		transform.position = new Vector2(Mathf.MoveTowards(transform.position.x, targetPositionX, persSideSpeed * Time.deltaTime), transform.position.y);
		UpdateHelp();
		// A help pause stops only the fall. Sideways movement goes on, which the open tutorial
		// step needs in order to close.
		if(!game.helpPause) {
			persCurrentSpeed = Mathf.MoveTowards(persCurrentSpeed, persBaseTargetSpeed, persAccel * Time.deltaTime);
			transform.position = new Vector2(transform.position.x, transform.position.y - persCurrentSpeed * Time.deltaTime);
		}
		// A one-shot animation set by PersChangeHP returns to the looping "fly" animation once it
		// ends.
		if(!trackEntry.loop && trackEntry.AnimationTime >= trackEntry.AnimationEnd) {
			trackEntry = sAnim.AnimationState.SetAnimation(0, "fly", true);
		}
	}
	/// <summary>
	/// Изменить хп перса
	/// </summary>
	public void PersChangeHP( float num, string anim ) {
		// HP stays within 0 to 100, so 90 + 20 gives 100.
		persHP = Mathf.Clamp(persHP + num, 0f, 100f);
		game.ChangePersHPText(persHP);
		// An empty anim leaves the current animation running.
		if(anim != string.Empty) {
			trackEntry = sAnim.AnimationState.SetAnimation(0, anim, false);
		}
		// The persDeath check keeps a second hit at 0 HP from ending the run twice.
		if(persHP <= 0 && !persDeath) {
			PersDeath("end_game_neutral", 1);
		}
	}
	/// <summary>
	/// Смерть перса
	/// </summary>
	public void PersDeath( string anim, int deathType ) {
		persDeath = true;
		particlePers.Stop();
		game.EndGame(anim, deathType);
	}
	/// <summary>
	/// Продолжить игру после смерти
	/// </summary>
	public void ResumePers() {
		persDeath = false;
		particlePers.Play();
	}
	/// <summary>
	/// Касается ли тело перса прямоугольника
	/// </summary>
	public bool Touches( Bounds b ) {
		// The box is clamped to the nearest point on it to the body's center. For example, a
		// center at (0, 0) and a box from x 30 to 100, y −10 to 10 give dx −30 and dy 0, and 900 <
		// 40² means a touch.
		float dx = transform.position.x - Mathf.Clamp(transform.position.x, b.min.x, b.max.x);
		float dy = transform.position.y - Mathf.Clamp(transform.position.y, b.min.y, b.max.y);
		return dx * dx + dy * dy < persRadius * persRadius;
	}

	// Обучение: шаг i открывается на этапе i + 1 и закрывается сдвигом на ширину тела
	private void UpdateHelp() {
		// Only the first unfinished step is considered; break stops the search there whether or
		// not that step opens. Step i opens once currentCULength reaches i + 1.
		if(curHelp == -1) {
			for(int i = 0; i < GD.useHelp.Length; i++) {
				if(GD.useHelp[i] == 0) {
					if(mCam.currentCULength >= i + 1) {
						curHelp = i;
						helpStartX = targetPositionX;
						game.ActiveHelp(true, i);
					}
					break;
				}
			}
		}else if(Mathf.Abs(targetPositionX - helpStartX) >= persRadius * 2f) {
			GD.useHelp[curHelp] = 1;
			game.ActiveHelp(false, curHelp);
			curHelp = -1;
			game.save.SaveGame();
		}
	}

	[System.Serializable]
	public struct PersParam {
		[Tooltip("Множитель потери хп")]
		public float hpLoss;
		[Tooltip("Дополнительные жизни")]
		public int lives;
	}
}
