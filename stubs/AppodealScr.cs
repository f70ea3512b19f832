// Stand-in for the game's ad service script (the Appodeal plug-in's caller). No ads are shown: it
// prints what the service would do. A rewarded video counts as loaded once the service is set up.
using UnityEngine;

public class AppodealScr : MonoBehaviour {
	public bool videoLoaded;

	/// <summary>Настроить рекламу</summary>
	public void AppInit(string appKey) {
		videoLoaded = true;
		if(GetComponent<GameControll>().smallBannerOn) {
			Debug.Log("ads: banner shown");
		}
	}

	/// <summary>Показать большой баннер</summary>
	public void ShowInterstitial() {
		Debug.Log("ads: interstitial shown");
	}

	/// <summary>Спрятать баннер</summary>
	public void HideBanner() {
		Debug.Log("ads: banner hidden");
	}
}
