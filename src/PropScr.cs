using UnityEngine;
using TMPro;

public class PropScr : MonoBehaviour {

	/// <summary>
	/// Обновить окно настроек
	/// </summary>
	public void ReloadProp() {
		transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = GD.someTexts[GD.sndOff == 0 ? 0 : 1];
		transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = GD.someTexts[GD.accelOff == 0 ? 2 : 3];
		transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = GD.someTexts[5];
		transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = GD.someTexts[9];
		// Кнопка покупки отключения рекламы только пока реклама включена
		transform.GetChild(3).gameObject.SetActive(GD.addOff == 0);
	}
}
