/*
 * Animates one coin flying from its saved start position to the gold counter at uiObjects[3], then
 * tells GameControll through CoinFlyEnd. StartCoinFly begins a flight and Update moves the coin
 * each frame until it arrives.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	[Tooltip("Скорость полета монетки")]
	public float flySpeed;
	public Animator anim;
	public bool fly;
	private GameControll game;
	private Vector3 startPos;
	private bool startPosSaved;

	/// <summary>
	/// Запустить монетку к счётчику золота
	/// </summary>
	public void StartCoinFly( GameControll g ) {
		game = g;
		// The start position is saved only on the first flight, so every later flight restarts
		// from the same place.
		if(!startPosSaved) {
			startPos = transform.localPosition;
			startPosSaved = true;
		}
		transform.localPosition = startPos;
		fly = true;
		anim.Play("coin_fly", -1, 0f);
	}

	void Update() {
		if(!fly) {
			return;
		}
		Vector3 target = game.uiObjects[3].transform.position;
		transform.position = Vector3.MoveTowards(transform.position, target, flySpeed * Time.deltaTime);
		// MoveTowards lands exactly on the target, so the exact comparison is met on arrival; z is
		// ignored.
		if(transform.position.x == target.x && transform.position.y == target.y) {
			fly = false;
			anim.StopPlayback();
			game.CoinFlyEnd();
		}
	}
}
