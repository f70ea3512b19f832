/*
 * Checks a drop against the character's body once per pickup and, on a touch, adds addHp × 100 HP
 * (0.2 gives 20) with the "drink" animation and plays sound 11.
 */
using UnityEngine;

public class DropScr : MonoBehaviour {

	public bool taked;
	[Tooltip("Доля хп, которую добавляет капля")]
	public float addHp;

	/// <summary>
	/// Проверить, коснулся ли перс капли
	/// </summary>
	public void CheackCollision( PersControll pers ) {
		// After one pickup, taked stays true, so the drop cannot heal again.
		if(taked) {
			return;
		}
		Bounds b = GetComponent<SpriteRenderer>().bounds;
		if(pers.Touches(b)) {
			taked = true;
			pers.PersChangeHP(addHp * 100f, "drink");
			Camera.main.GetComponent<Audio>().PlaySnd(11, false);
		}
	}
}
