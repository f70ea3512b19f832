/*
 * Runs a character shop. CreateShop lays out the row of items under child 0 at even steps, and it
 * must run before UpdateShop, which slides the row each frame toward TargetX so that the shown
 * item sits where the row started. curShow is a shop-order index: GD.persOrder maps it to the data
 * index p used for names and persBuy, while persPrice and GD.curPers stay in shop order. Texts
 * live in children 1 to 4, and the last of them is the status line.
 */
using UnityEngine;
using TMPro;

public class ShopScr : MonoBehaviour {

	[Tooltip("Цены персонажей в порядке магазина")]
	public int[] persPrice;
	[Tooltip("Расстояние между персонажами в магазине")]
	public float itemStep;
	[Tooltip("Скорость прокрутки магазина")]
	public float scrollSpeed;
	private Transform items;
	private float canvCoef = 1f;
	private float itemsStartX;
	private int curShow;

	/// <summary>
	/// Построить магазин
	/// </summary>
	public void CreateShop( float canvCoefY ) {
		canvCoef = canvCoefY;
		items = transform.GetChild(0);
		itemsStartX = items.position.x;
		for(int i = 0; i < items.childCount; i++) {
			items.GetChild(i).position = new Vector2(items.position.x + i * itemStep * canvCoef, items.GetChild(i).position.y);
		}
		curShow = GD.curPers;
		items.position = new Vector2(TargetX(), items.position.y);
	}
	/// <summary>
	/// Прокрутка к показанному персонажу
	/// </summary>
	public void UpdateShop() {
		items.position = new Vector2(Mathf.MoveTowards(items.position.x, TargetX(), scrollSpeed * canvCoef * Time.deltaTime), items.position.y);
	}
	/// <summary>
	/// Обновить тексты магазина
	/// </summary>
	public void ReloadShopTexts() {
		int p = GD.persOrder[curShow];
		transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = GD.persNames[p];
		transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = GD.bonusNames[p];
		transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = GD.persDisc[p];
		if(GD.curPers == curShow) {
			SetStatus(GD.someTexts[12]);
		}else if(GD.persBuy[p] == 1) {
			SetStatus(GD.someTexts[13]);
		}else {
			SetStatus(GD.someTexts[14] + " " + persPrice[curShow]);
		}
	}
	/// <summary>
	/// Показать предыдущего (-1) или следующего (1) персонажа
	/// </summary>
	public void ChangeShowPers( int step ) {
		curShow = (int)Mathf.Clamp(curShow + step, 0, GD.persOrder.Length - 1);
		ReloadShopTexts();
		Camera.main.GetComponent<Audio>().PlaySnd(24, false);
	}
	/// <summary>
	/// Купить или выбрать показанного персонажа
	/// </summary>
	public void BuyPers() {
		GameControll game = Camera.main.GetComponent<GameControll>();
		int p = GD.persOrder[curShow];
		bool buy = GD.persBuy[p] == 0;
		// A character already owned is only selected, so no gold check applies to it.
		if(buy && GD.goldSumm < persPrice[curShow]) {
			SetStatus(GD.someTexts[15]);
			return;
		}
		GD.persBuy[p] = 1;
		GD.curPers = curShow;
		if(buy) {
			// ChangeGold сохраняет игру
			game.ChangeGold(-persPrice[curShow]);
			Camera.main.GetComponent<Audio>().PlaySnd(12, false);
		}else {
			game.save.SaveGame();
		}
		ReloadShopTexts();
	}

	private float TargetX() {
		// With itemStep 3 and canvCoef 1, showing index 2 puts the row at start x minus 6, so item
		// 2, laid out at start plus 6, lands on the start.
		return itemsStartX - curShow * itemStep * canvCoef;
	}

	private void SetStatus( string str ) {
		transform.GetChild(4).GetComponent<TextMeshProUGUI>().text = str;
	}
}
