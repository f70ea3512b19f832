using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class SaveGameScr : MonoBehaviour {

	private const string saveKey = "save";
	private List<int> tList = new List<int>();
	private string[] tData;
	private int tInt;

	/// <summary>
	/// Сохранить настройки и прогресс
	/// </summary>
	public void SaveGame() {
		tList.Clear();
		PassData(v => { tList.Add(v); return v; });
		string str = string.Join(",", tList);
		PlayerPrefs.SetString(saveKey, str);
		PlayerPrefs.Save();
		if(GetComponent<NPScr>()._isAuthenticated) {
			NPBinding.CloudServices.SetString(saveKey, str);
		}
	}
	/// <summary>
	/// Загрузить сохранение: "pref" из PlayerPrefs, "cloud" из облака
	/// </summary>
	public void LoadGame( string from ) {
		string str;
		if(from == "cloud") {
			str = NPBinding.CloudServices.GetString(saveKey);
		}else {
			str = PlayerPrefs.GetString(saveKey, null);
		}
		// Нет сохранения: остаются текущие данные
		if(string.IsNullOrEmpty(str)) {
			return;
		}
		tData = str.Split(',');
		tInt = 0;
		PassData(v => int.Parse(tData[tInt++]));
	}
	/// <summary>
	/// Сбросить прогресс, настройки остаются
	/// </summary>
	public void ResetProgress() {
		GD.goldSumm = 0;
		GD.pointsRec = 0;
		GD.curPers = 0;
		for(int i = 0; i < GD.persBuy.Length; i++) {
			GD.persBuy[i] = i == GD.persOrder[0] ? 1 : 0;
		}
		System.Array.Clear(GD.useHelp, 0, GD.useHelp.Length);
		System.Array.Clear(GD.achieveData, 0, GD.achieveData.Length);
		System.Array.Clear(GD.achieveComplete, 0, GD.achieveComplete.Length);
	}

	// Проходит все сохраняемые значения в одном порядке и заменяет каждое результатом f
	private void PassData( System.Func<int, int> f ) {
		GD.musOff = f(GD.musOff);
		GD.sndOff = f(GD.sndOff);
		GD.addOff = f(GD.addOff);
		GD.accelOff = f(GD.accelOff);
		GD.curLang = f(GD.curLang);
		GD.goldSumm = f(GD.goldSumm);
		GD.pointsRec = f(GD.pointsRec);
		GD.curPers = f(GD.curPers);
		foreach(int[] arr in new int[][] {GD.useHelp, GD.persBuy, GD.achieveData, GD.achieveComplete}) {
			for(int i = 0; i < arr.Length; i++) {
				arr[i] = f(arr[i]);
			}
		}
	}
}
