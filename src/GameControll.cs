/*
 * Runs the game's screens, the menu logo's animation, the end-of-round coin reward and the
 * achievement counters from one MonoBehaviour. Start links the sibling components, loads saved
 * data and opens the main menu. Each screen method then calls ChangeUI with a list of uiObjects
 * indices to show; ChangeUI also sets the pause flag and refreshes the texts tied to some of those
 * indices. Update routes Escape by curLocation, advances the character and camera only while
 * unpaused, steps the logo's Spine animation chain and, on the end screen, launches pooled coins
 * one at a time. Gold, records and achievement progress live in the static GD data, and ChangeGold
 * saves after each change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;

public class GameControll : MonoBehaviour {
	
	[Header ("Параметры для смены баланса игры:")]
	[Space]
	[Tooltip("Время идли анимации лого")]
	public float maxLogoIdleTime;
	[Tooltip("ссылка для пальца на андроид")]
	public string rateLinkAndroid;
	[Tooltip("ссылка для пальца на иос")]
	public string rateLinkIOS;
	[Tooltip("кол-во игр перед тем как вылезет окно оценить")]
	public int numPlaysBeforeRate;
	[Tooltip("ко-во игр перед тем как покажется большой баннер")]
	public int numPlaysBeforeFullScreenBanner;
	[Tooltip("включить нижний баннер?")]
	public bool smallBannerOn;
	[Tooltip("Скорость анимации полета понеток. Чем меньше тем быстрее")]
	public float endGameCoinAnimSpeed;

	[Header ("Параметры не влияющие на баланс игры:")]
	[Space]

	public PersControll persScr;
	/// <summary>
	/// Panels are addressed only by their index here; ChangeUI hides every entry before showing the
	/// listed ones, and index 36 is read, so the array needs at least 37 entries.
	/// </summary>
	public GameObject[] uiObjects;
	public ShopScr shopScr;
	public Canvas gameCanv;
	/// <summary>
	/// Overwritten in Start with the canvas's vertical scale; MoveClouds uses it to turn
	/// canvas-unit widths into world positions.
	/// </summary>
	public float canvCoefY = -1f;
	public string targetAnimLogo;
	/// <summary>
	/// Update calls ChangeAnim whenever this differs from targetAnimLogo, so code that sets an
	/// animation directly must also copy the name here.
	/// </summary>
	private string curAnimLogo = string.Empty;
	/// <summary>
	/// Grows while an idle loop plays; once it reaches maxLogoIdleTime, Update clears the loop flag
	/// so the idle ends and the chain moves on.
	/// </summary>
	private float logoIdleTimer;
	private SkeletonGraphic sAnim;
	private Spine.TrackEntry trackEntry;
	private PropScr prop;
	private MoveCamera mCam;
	/// <summary>
	/// Starts true and is set by every ChangeUI call; the character and camera update only while it
	/// is false.
	/// </summary>
	private bool pause = true;
	public bool helpPause;
	private Color ttsColor = Color.white;
	private float cloudSpeed = 100f;
	/// <summary>
	/// -1 means no position has been recorded yet; the first ShowMainMenu records the logo's menu
	/// height and later calls restore it after EndGame has centred the logo.
	/// </summary>
	private float logoMenuPosY = -1f;	
	private int uI;
	private int pI;
	private float logoYFix;
	private string appAdKeyAndroid = "YOUR_APPODEAL_ANDROID_KEY";
	private string appAdKeyIOS = "YOUR_APPODEAL_IOS_KEY";
	private int tInt;
	private float ttsTimer;
	private string curLocation = "menu";
	private int deathType;
	private AppodealScr appAd;
	public bool gameStarted;
	private bool gpsButtonsShow;
	private Audio audioScr;
	/// <summary>
	/// google play services
	/// </summary>
	private NPScr nps;
	/// <summary>
	/// Сохраняющий скрипт
	/// </summary>
	public SaveGameScr save;
	/// <summary>
	/// Номер текущей помощи
	/// </summary>
	private int curHelp;
	/// <summary>
	/// Reward earned on the end screen and not yet added to GD.goldSumm; it is credited in full
	/// when ShowMainMenu or RestartGame runs.
	/// </summary>
	private int addMoneyWait;
	/// <summary>
	/// Coins still to be launched in the end-screen animation; it counts down from addMoneyWait.
	/// </summary>
	private int addMoneyCoin;
	private string rateLink;
	private int numPlays;
	/// <summary>
	/// Set to 1 when an end screen enables the video restart button, so the next end screen before
	/// a menu visit or restart disables it.
	/// </summary>
	private int videoRestartNum;
	private Transform coinCont;
	/// <summary>
	/// Coin pool: pasiveCoins holds the hidden children of the coin container, launched coins move
	/// to activeCoins and return once their fly flag clears.
	/// </summary>
	private List<Transform> activeCoins = new List<Transform>();
	private List<Transform> pasiveCoins = new List<Transform>();
	private float createCoinTimer;
	private int uC;

	void Awake () {
		Application.targetFrameRate = 60;
	}

	void Start () {        
		nps = GetComponent<NPScr>();
		canvCoefY = gameCanv.GetComponent<RectTransform>().localScale.y;
		mCam = GetComponent<MoveCamera>();
		mCam.StartFunc(persScr, this);
		// Panel 25 carries the properties script; child 1 of panel 8 is the container whose
		// children form the coin pool.
		prop = uiObjects[25].GetComponent<PropScr>();
		coinCont = uiObjects[8].transform.GetChild(1);
		uC = 0;
		while(uC < coinCont.childCount) {
			pasiveCoins.Add(coinCont.GetChild(uC));
			uC++;
		}
		appAd = GetComponent<AppodealScr>();
		appAd.AppInit(appAdKeyAndroid);		
		rateLink = rateLinkAndroid;
		nps.CheackAvaible();
		save = GetComponent<SaveGameScr>();
		// Loading comes before the volume, music and language steps below, because those read GD
		// values such as musOff and curLang.
		save.LoadGame("pref");
		audioScr = Camera.main.GetComponent<Audio>();
		audioScr.ChangeVolume();
		if(GD.musOff == 0) {
			audioScr.mSource.Play();
		}
		ChangeLangTexts();
		shopScr.CreateShop(canvCoefY);
		// Passing true skips the click sound that ShowMainMenu plays for button presses.
		ShowMainMenu(true);
	}

	void Update () {
		// Escape quits from the menu and returns from rate, properties or shop; in any other
		// location it does nothing.
		if(Input.GetKeyUp(KeyCode.Escape)) {
			switch(curLocation) {
				case "menu":
					Application.Quit();
					break;
				case "rate":
					ShowProporties(false);
					break;
				case "prop":
					ShowMainMenu(false);
					break;
				case "shop":
					ShowMainMenu(false);
					break;
			}
		}
		// Runs only while gameStarted is false; ShowMainMenu sets it true, so this reopens the
		// menu only after the public flag has been set back to false.
		if(!gameStarted) {
			gameStarted = true;
			ShowMainMenu(false);
		}
		if(!pause) {
			persScr.PersUpdate();
			// helpPause freezes only the camera while a help animation is shown; the character
			// keeps updating.
			if(!helpPause) {
				mCam.MoveUpdate();
			}			
		}		
		if(uiObjects[26].activeSelf) {
			shopScr.UpdateShop();
		}
		if(uiObjects[30].activeSelf) {
			ttsTimer += Time.deltaTime;
			// Wraps the timer back into 0..1 so the tap-to-start curve loops: 0.98 plus a 0.03
			// frame gives 1.01, then 0.01.
			if(ttsTimer > 1f) {
				ttsTimer--;
			}
			ttsColor.a = mCam.tapToStartAnim.Evaluate(ttsTimer);
			uiObjects[30].transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = ttsColor;
		}
		if(sAnim != null) {
			// Acts once the current non-looping entry has reached its end. Menu chain: greeting,
			// then a looping idle, then waiting after maxLogoIdleTime, then idle again. End chain:
			// reaction, then its idle, then the reaction again with its sound.
			if (!trackEntry.loop && trackEntry.AnimationTime >= trackEntry.AnimationEnd) {
				switch(curAnimLogo) {
					case "logo_anim_greeting":
						targetAnimLogo = "logo_anim_idle";
						logoIdleTimer = 0;
						break;
					case "logo_anim_idle":
						targetAnimLogo = "logo_anim_waiting";
						break;
					case "logo_anim_waiting":
						targetAnimLogo = "logo_anim_idle";
						logoIdleTimer = 0;
						break;
					case "end_game_happy":
						targetAnimLogo = "end_game_happy_idle";
						logoIdleTimer = 0;
						break;
					case "end_game_cry_tears":
						targetAnimLogo = "end_game_cry_idle";
						logoIdleTimer = 0;
						break;
					case "end_game_neutral":
						targetAnimLogo = "end_game_neutral_idle";
						logoIdleTimer = 0;
						break;
					// These cases start the reaction here because ChangeAnim has no case for those
					// names; setting curAnimLogo keeps ChangeAnim from being called for them.
					case "end_game_happy_idle":
						targetAnimLogo = "end_game_happy";
						audioScr.PlaySnd(33, false);
						curAnimLogo = targetAnimLogo;
						trackEntry = sAnim.AnimationState.SetAnimation(0, targetAnimLogo, false);
						sAnim.Update();
						break;
					case "end_game_cry_idle":
						targetAnimLogo = "end_game_cry_tears";
						audioScr.PlaySnd(31, false);
						curAnimLogo = targetAnimLogo;
						trackEntry = sAnim.AnimationState.SetAnimation(0, targetAnimLogo, false);
						sAnim.Update();
						break;
					case "end_game_neutral_idle":
						targetAnimLogo = "end_game_neutral";
						audioScr.PlaySnd(32, false);
						curAnimLogo = targetAnimLogo;
						trackEntry = sAnim.AnimationState.SetAnimation(0, targetAnimLogo, false);
						sAnim.Update();
						break;
				}
			}
			if(targetAnimLogo == "logo_anim_idle"
				|| targetAnimLogo == "end_game_happy_idle"
				|| targetAnimLogo == "end_game_cry_idle"
				|| targetAnimLogo == "end_game_neutral_idle") {
				logoIdleTimer += Time.deltaTime;
				if(logoIdleTimer >= maxLogoIdleTime) {
					// Clearing loop lets the current cycle finish; the check above then sees a
					// finished non-looping entry and picks the next animation.
					trackEntry.loop = false;
				}
			}
			if(targetAnimLogo != curAnimLogo) {
				ChangeAnim();
			}
		}
		if(uiObjects[31].activeSelf) {
			MoveClouds();
		}
		if(curLocation == "end") {
			if(addMoneyCoin > 0) {
				// Launches one coin each time the countdown drops below zero, then resets it; with
				// endGameCoinAnimSpeed 0.1 and 5 coins, a coin leaves about every 0.1 s plus a
				// frame.
				if(createCoinTimer >= 0) {
					createCoinTimer -= Time.deltaTime;
				} else {
					createCoinTimer = endGameCoinAnimSpeed;
					addMoneyCoin--;
					activeCoins.Add(pasiveCoins[0]);
					pasiveCoins[0].gameObject.SetActive(true);
					pasiveCoins[0].GetComponent<Coin>().StartCoinFly(this);
					pasiveCoins.RemoveAt(0);
					// The counter shows coins still waiting to launch, not the total reward.
					uiObjects[8].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "" + addMoneyCoin;
				}
			}
			uC = 0;
			while(uC < activeCoins.Count) {
				if(!activeCoins[uC].GetComponent<Coin>().fly) {
					pasiveCoins.Add(activeCoins[uC]);
					activeCoins[uC].gameObject.SetActive(false);
					activeCoins.RemoveAt(uC);
					// Steps back after RemoveAt so the element that shifted into this slot is not
					// skipped.
					uC--;
				}
				uC++;
			}
		}else if(curLocation != "end" && activeCoins.Count > 0) {
			while(activeCoins.Count > 0) {
				pasiveCoins.Add(activeCoins[0]);
				activeCoins[0].GetComponent<Coin>().anim.StopPlayback();
				activeCoins[0].gameObject.SetActive(false);
				activeCoins.RemoveAt(0);
			}
		}
	}
	/// <summary>
	/// Сменить текст хп
	/// </summary>
	public void ChangePersHPText( float num ) {
		// Rounds up to one decimal: 42.31 becomes 423.1, then 424, then 42.4%.
		uiObjects[2].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "" + Mathf.Ceil(num*10)/10f + "%";
	}
	/// <summary>
	/// Изменить текст скорости
	/// </summary>
	public void ChangePersSpeedText( float num ) {
		// Scales the raw speed by the camera's visualSpeedCoef, truncates it to an integer and
		// adds the unit text from someTexts[10].
		uiObjects[1].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "" +  (int)(num*mCam.visualSpeedCoef) + " " +  GD.someTexts[10] + "";
	}
	/// <summary>
	/// Изменить текст сокета
	/// </summary>
	public void ChangePersCUText( float num ) {
		uiObjects[0].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "" +  num + "";
	}
	/// <summary>
	/// Показать главное меню
	/// </summary>
	public void ShowMainMenu( bool st = false) {
		// Credits any reward left from the end screen in one step, even if not all coins have
		// flown.
		if(addMoneyWait > 0) {
			ChangeGold(addMoneyWait);
			addMoneyWait = 0;
		}
		ChangeUI( new int[] {17, 18, 19, 20, 21, 22, 9, 23, 31}, true, true );
		// Adding zero still refreshes the gold label, rechecks the gold achievements and saves.
		ChangeGold(0);
		Time.timeScale = 1;		
		targetAnimLogo = "logo_anim_greeting";
		audioScr.PlaySnd(7, false);
		curAnimLogo = targetAnimLogo;		
		// sAnim is reassigned by ChangeUI when index 9 is shown, so the ChangeUI call above must
		// come first.
		trackEntry = sAnim.AnimationState.SetAnimation(0, curAnimLogo, false);
        sAnim.Update();
		if(logoMenuPosY == -1){
			logoMenuPosY = uiObjects[9].transform.position.y;
		}else {
			uiObjects[9].transform.position = new Vector2( uiObjects[9].transform.position.x, logoMenuPosY);
		}
		// Keeps the cloud container's x bounded: each pass moves the container 5000 right and
		// every child 5000 left, so the clouds stay where they are on screen; a container at
		// -12000 ends at -2000.
		while(uiObjects[31].transform.position.x < -5000f) {
			uiObjects[31].transform.position = new Vector2( uiObjects[31].transform.position.x + 5000f, uiObjects[31].transform.position.y );
			for( uI=0; uI < uiObjects[31].transform.childCount; uI++) {
				uiObjects[31].transform.GetChild(uI).position = new Vector2( uiObjects[31].transform.GetChild(uI).position.x - 5000f, uiObjects[31].transform.GetChild(uI).position.y );
			}
		}
		if(!gameStarted) {
			gameStarted = true;
		}
		if(!st) {
			audioScr.PlaySnd(24, false);
		}
		audioScr.ChangeLoopSounds(0, false);
		curLocation = "menu";
		videoRestartNum = 0;
	}
	/// <summary>
	/// Перезапустить игру
	/// </summary>
	public void RestartGame() {
		if(addMoneyWait > 0) {
			ChangeGold(addMoneyWait);
			addMoneyWait = 0;			
		}
		// Shows the in-game panels with pause false, including the tap-to-start prompt.
		ChangeUI( new int[] {0, 1, 2, 11, 12, 13, 14, 15, 28, 30, 32}, false, false );
		Time.timeScale = 1;
		persScr.StartPers(this);
		mCam.StartFunc(persScr, null); 
		// persInAchieveFirstPlay maps the current character to an achievement index, with -1
		// meaning none; the call goes to the GameControll on the main camera.
		if(GD.persInAchieveFirstPlay[GD.persOrder[GD.curPers]] != -1 && GD.achieveComplete[GD.persInAchieveFirstPlay[GD.persOrder[GD.curPers]]] == 0) {
			Camera.main.GetComponent<GameControll>().ChangeAchieveData(new int[] {GD.persInAchieveFirstPlay[GD.persOrder[GD.curPers]]}, 1, true);
		}
		audioScr.PlaySnd(24, false);
		audioScr.ChangeLoopSounds(0, true);	
		curLocation = "game";
		videoRestartNum = 0;
	}
	/// <summary>
	/// Активация конца игры
	/// </summary>
	public void EndGame( string tAnim, int dt) {
		curLocation = "end";
		numPlays++;
		// The ratio equals its floor only when numPlays is a multiple of
		// numPlaysBeforeFullScreenBanner: with 3, the interstitial shows on plays 3, 6, 9. A
		// setting of 0 makes the ratio infinite, which equals its floor, so every game shows it.
		// GD.addOff must be 0.
		if((float)numPlays / numPlaysBeforeFullScreenBanner == Mathf.Floor((float)numPlays / numPlaysBeforeFullScreenBanner) && GD.addOff == 0) {
			Camera.main.GetComponent<AppodealScr>().ShowInterstitial();
		}
		// A new record overrides the requested animation and posts the score; the stored record is
		// raised later, when ChangeUI shows index 10, so this comparison must come first.
		if(mCam.currentCULength > GD.pointsRec) {
			tAnim = "end_game_happy";
			SendScoreToLiderBoard((int)mCam.currentCULength);
		}
		if(tAnim == "end_game_happy") {
			audioScr.PlaySnd(33, false);
		}else if(tAnim == "end_game_cry_tears") {
			audioScr.PlaySnd(31, false);
		}else if(tAnim == "end_game_neutral") {
			audioScr.PlaySnd(32, false);
		}
		targetAnimLogo = tAnim;
		curAnimLogo = targetAnimLogo;
		deathType = dt;
		ttsColor = Color.white;
		// With no video loaded the death is treated as type 1, which dims button 6 to alpha 0.2
		// and disables it.
		if(!appAd.videoLoaded) {
			deathType = 1;
		}
		// The video restart button is offered only for death type 0 and only once until the next
		// menu visit or restart.
		if(deathType != 0 || videoRestartNum == 1) {
			ttsColor.a = 0.2f;
			uiObjects[6].GetComponent<Button>().enabled = false;
		}else {
			uiObjects[6].GetComponent<Button>().enabled = true;
			videoRestartNum = 1;
		}
		uiObjects[6].GetComponent<Image>().color = ttsColor;
		// Centres the logo on screen; ShowMainMenu moves it back to logoMenuPosY.
		uiObjects[9].transform.position = new Vector2(GD.sW/2f, GD.sH/2f);
		// The rate panels 27 and 33 appear only when numPlays equals numPlaysBeforeRate exactly,
		// not on later plays.
		if(numPlays == numPlaysBeforeRate) {
			ChangeUI( new int[] {3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 24, 27, 33}, true, false );
		}else {
			ChangeUI( new int[] {3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 24}, true, false );
		}		
		// Set after ChangeUI because that call points sAnim at the current character's skeleton.
		trackEntry = sAnim.AnimationState.SetAnimation(0, tAnim, false);
        sAnim.Update();
		createCoinTimer = endGameCoinAnimSpeed;
		// достижения конца гры
		ChangeAchieveData(new int[]{0, 1, 2, 3, 4, 5, 6}, -1);
		audioScr.ChangeLoopSounds(0, false);
	}
	/// <summary>
	/// Переход на окно магазина
	/// </summary>
	public void ShowShop() {
		ChangeUI( new int[] {26, 3, 23, 31}, true, false );
		shopScr.ReloadShopTexts();
		audioScr.PlaySnd(24, false);
		curLocation = "shop";
	}
	/// <summary>
	/// Окно настроек
	/// </summary>
	public void ShowProporties( bool back = false ) {
		ChangeUI( new int[] {17, 18, 19, 20, 21, 22, 9, 23, 25, 27, 31}, true, false );
		prop.ReloadProp();
		if(!back) {
			audioScr.PlaySnd(25, false);
		}else {
			audioScr.PlaySnd(24, false);
		}
		curLocation = "prop";
	}
	/// <summary>
	/// Отобразить интерфейс
	/// </summary>
	public void ChangeUI( int[] nums, bool p, bool menu) {
		// Order matters: everything is hidden, then each listed index is shown and its own refresh
		// runs. Index 9 shows only the current character's child and makes it sAnim. Index 10
		// shows the score and raises the record. Index 8 computes the reward.
		pause = p;
		for( uI=0; uI < uiObjects.Length; uI++) {
			uiObjects[uI].SetActive(false);
		}
		for( uI=0; uI < nums.Length; uI++) {
			uiObjects[nums[uI]].SetActive(true);
			if(nums[uI] == 9) {
				for( pI=0; pI < uiObjects[nums[uI]].transform.childCount; pI++) {
					uiObjects[nums[uI]].transform.GetChild(pI).gameObject.SetActive(false);
				}
				uiObjects[nums[uI]].transform.GetChild(GD.persOrder[GD.curPers]).gameObject.SetActive(true);
				sAnim = uiObjects[nums[uI]].transform.GetChild(GD.persOrder[GD.curPers]).GetComponent<SkeletonGraphic>();
			}
			if(nums[uI] == 10) {
				uiObjects[10].GetComponent<TextMeshProUGUI>().text = "" + mCam.currentCULength;
				if(mCam.currentCULength > GD.pointsRec) {
					GD.pointsRec = (int)mCam.currentCULength;
				}
			}
			if(nums[uI] == 22) {
				uiObjects[22].GetComponent<TextMeshProUGUI>().text = "" + GD.pointsRec;
			}
			if(nums[uI] == 8) {
				// Reward is distance divided by coinForPointSumm, rounded down: 57 with a divisor
				// of 10 gives 5 coins.
				tInt = Mathf.FloorToInt(mCam.currentCULength / mCam.coinForPointSumm);
				addMoneyWait = tInt;
				addMoneyCoin = addMoneyWait;
				uiObjects[8].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "" + addMoneyCoin;
				uiObjects[3].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "" + GD.goldSumm;
			}
			if(nums[uI] == 3) {
				uiObjects[3].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "" + GD.goldSumm;
			}
			if(nums[uI] == 24) {
				uiObjects[24].transform.position = new Vector2(transform.position.x, transform.position.y);
			}
			if(nums[uI] == 33) {
				uiObjects[33].transform.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>().text = GD.someTexts[6];
				uiObjects[33].transform.GetChild(2).GetChild(0).GetComponent<TextMeshProUGUI>().text = GD.someTexts[7];
				uiObjects[33].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = GD.someTexts[8];
			}
		}
	}
	/// <summary>
	/// Прибавить золото
	/// </summary>
	public void ChangeGold( int num ) {
		// num may be zero or negative. Gold achievements 16–24 take the new total as their
		// progress (eq true), and the game is saved (sg true).
		GD.goldSumm += num;
		uiObjects[3].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "" + GD.goldSumm;
		ChangeAchieveData(new int[] {16, 17, 18, 19, 20, 21, 22, 23, 24}, GD.goldSumm, true, true);
		
	}
	/// <summary>
	/// Сменить тип управления
	/// </summary>
	public void ChangeControl() {
		if(GD.accelOff == 0) {
			GD.accelOff = 1;
		}else {
			GD.accelOff = 0;
		}
		// Switching controls clears useHelp entries 0–2.
		GD.useHelp[0] = 0;
		GD.useHelp[1] = 0;
		GD.useHelp[2] = 0;
		ShowProporties(true);
	}
	/// <summary>
	/// Сменить язык
	/// </summary>
	public void ChangeLang() {
		// Only languages 0 and 1 exist here; the value alternates between them.
		if(GD.curLang == 0) {
			GD.curLang = 1;
		}else {
			GD.curLang = 0;
		}
		ChangeLangTexts();
		ShowProporties(true);
	}
	/// <summary>
	/// Изменить тексты языка
	/// </summary>
	private void ChangeLangTexts() {
		// persNames' length also bounds bonusNames and persDisc, so those arrays and the textData
		// rows must be at least as long. Texts are read as textData[category][language][index].
		for(int i=0; i < GD.persNames.Length; i++) {
			GD.persNames[i] = GD.textData[0][GD.curLang][i];
			GD.bonusNames[i] = GD.textData[1][GD.curLang][i];
			GD.persDisc[i] = GD.textData[2][GD.curLang][i];
		}
		for(int i=0; i < GD.someTexts.Length; i++) {
			GD.someTexts[i] = GD.textData[3][GD.curLang][i];
		}
	}
	/// <summary>
	/// Поставить игру на паузу
	/// </summary>
	public void PauseGame(bool p) {
		if(p) {
			// timeScale 0 halts time-scaled motion while the pause panel 29 is open; resuming
			// restores 1 and restarts the character's particle system.
			Time.timeScale = 0;
			ChangeUI( new int[] {0,1,2,11, 12, 13, 14, 15, 16, 27, 29}, true, false );
			uiObjects[29].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = GD.someTexts[4];
			audioScr.PlaySnd(26, false);
		}else {
			Time.timeScale = 1;
			ChangeUI( new int[] {0, 1, 2, 11, 12, 13, 14, 15, 16, 28}, false, false );
			audioScr.PlaySnd(24, false);
			persScr.particlePers.Play();
		}
		
	}
	/// <summary>
	/// Тап для старта игры
	/// </summary>
	public void TapToStart() {
		// After ResumeGame pause is true, so the tap just unpauses. After RestartGame pause is
		// already false, so the tap instead restores the character's animation speed and plays a
		// sound.
		if(pause) {
			pause = false;
		}else {
			persScr.sAnim.timeScale = 1;
			audioScr.PlaySnd(6, false);
		}
		uiObjects[30].SetActive(false);
	}
	/// <summary>
	/// Смена анимаций анимации
	/// </summary>
	private void ChangeAnim() {
		// Handles only the idle and waiting names, and only the idle names loop. Any other target
		// sets no animation, but curAnimLogo is still updated so Update stops calling here.
		switch(targetAnimLogo) {
			case "logo_anim_idle":
				trackEntry = sAnim.AnimationState.SetAnimation(0, targetAnimLogo, true);
				audioScr.PlaySnd(8, true);
				break;
			case "logo_anim_waiting":
				trackEntry = sAnim.AnimationState.SetAnimation(0, targetAnimLogo, false);
				audioScr.PlaySnd(9, false);
				break;
			case "end_game_happy_idle":
				trackEntry = sAnim.AnimationState.SetAnimation(0, targetAnimLogo, true);
				audioScr.PlaySnd(8, true);
				break;
			case "end_game_cry_idle":
				trackEntry = sAnim.AnimationState.SetAnimation(0, targetAnimLogo, true);
				audioScr.PlaySnd(8, true);
				break;
			case "end_game_neutral_idle":
				trackEntry = sAnim.AnimationState.SetAnimation(0, targetAnimLogo, true);
				audioScr.PlaySnd(8, true);
				break;
		}
        sAnim.Update();
		curAnimLogo = targetAnimLogo;
	}
	/// <summary>
	/// Движение облаков
	/// </summary>
	private void MoveClouds() {
		// Scrolls clouds left at cloudSpeed units per second.
		uiObjects[31].transform.position = new Vector2( uiObjects[31].transform.position.x - cloudSpeed * Time.deltaTime, uiObjects[31].transform.position.y );
		for( uI=0; uI < uiObjects[31].transform.childCount; uI++) {
			if(uiObjects[31].transform.GetChild(uI).position.x < -10f) {
				// A cloud past x -10 jumps right by the container width plus its own width plus
				// 10, scaled to world units: (1000 + 200 + 10) × 0.5 moves it 605.
				uiObjects[31].transform.GetChild(uI).position = new Vector2( uiObjects[31].transform.GetChild(uI).position.x + (uiObjects[31].transform.GetComponent<RectTransform>().sizeDelta.x + uiObjects[31].transform.GetChild(uI).GetComponent<RectTransform>().sizeDelta.x + 10f) * canvCoefY, uiObjects[31].transform.GetChild(uI).position.y );
			}
		}
	}
	/// <summary>
	/// Конец полета монетки
	/// </summary>
	public void CoinFlyEnd() {
		// Shows saved gold plus the coins launched so far: a reward of 5 with 2 still to launch
		// displays the total plus 3.
		uiObjects[3].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "" + (GD.goldSumm + (addMoneyWait - addMoneyCoin));
	}
	/// <summary>
	/// Возобновление игры
	/// </summary>
	public void ResumeGame() {
		// ChangeUI clears pause, but it is set true again at the end so the character waits for
		// TapToStart.
		ChangeUI( new int[] {0, 1, 2,11, 12, 13, 14, 15, 28, 30}, false, false );
		// Re-centres the character horizontally and lowers it by persPosYFix before resuming.
		persScr.transform.position = new Vector2(0f, persScr.transform.position.y - persScr.persPosYFix);
		persScr.targetPositionX = 0;
		persScr.ResumePers();
		pause = true;
	}
	/// <summary>
	/// Купить убирание банера
	/// </summary>
	public void NoBannerBut() {
		GetComponent<BillingManager>().MakePurchase("no_ad_droplet");
	}
	/// <summary>
	/// Изменяет использование банерной рекламы
	/// </summary>
	public void ChangeUseBanner() {
		// One-way: this only turns banner ads off and refreshes the properties screen.
		if(GD.addOff == 0) {
			GD.addOff = 1;
			appAd.HideBanner();
			ShowProporties(true);
		}
	}
	/// <summary>
	/// Звуковая настройка кнопки
	/// </summary>
	public void SndBut() {
		// Sound and music are toggled together, and the music source is stopped or started to
		// match.
		if(GD.sndOff == 0) {
			GD.sndOff = 1;
			GD.musOff = 1;
			audioScr.mSource.Stop();
		}else {
			GD.sndOff = 0;
			GD.musOff = 0;
			audioScr.mSource.Play();
		}
		ShowProporties(true);
		audioScr.ChangeVolume();
	}
	/// <summary>
	/// Окно подтверждения сброса всех данных
	/// </summary>
	public void RestoreBWind() {
		// Properties screen plus the confirmation panel 36.
		ChangeUI( new int[] {17, 18, 19, 20, 21, 22, 9, 23, 27, 31, 36}, true, false );
		uiObjects[36].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = GD.someTexts[11];
	}
	/// <summary>
	/// Вернуть всё в дефолт
	/// </summary>
	public void RestoreWindYes() {
		save.ResetProgress();
		// ChangeGold показывает золото и сохраняет сброс
		ChangeGold(0);
		RestoreWindNo();
	}
	/// <summary>
	/// Не возвращать всё в дефолт
	/// </summary>
	public void RestoreWindNo() {
		ShowProporties(true);
	}
	/// <summary>
	/// Закрыть окно оценки игры
	/// </summary>
	public void CloseRateWind() {
		// Hides only the two rate panels without ChangeUI, so pause and the other panels stay as
		// they are.
		uiObjects[27].SetActive(false);
		uiObjects[33].SetActive(false);
	}
	/// <summary>
	/// Оценить игру
	/// </summary>
	public void YesRateGame( bool wind ) {
		if(wind) {
			CloseRateWind();
		}
		// rateLink holds the Android link assigned in Start.
		Application.OpenURL(rateLink);
	}
	/// <summary>
	/// Показать анимацию помощи
	/// </summary>
	public void ActiveHelp(bool b, int type) {
		print(b + " " + type);
		if(b) {
			curHelp = type;
			helpPause = true;
			uiObjects[28].SetActive(false);
			uiObjects[34].SetActive(true);
			// Restarts the animator state "anim_" plus the help type from its first frame.
			uiObjects[34].GetComponent<Animator>().Play("anim_" + type, -1, 0f);
		}else {
			// A hide request counts only for the help currently shown, so a late request for an
			// earlier help is ignored.
			if(type == curHelp) {
				helpPause = false;
				uiObjects[28].SetActive(true);
				uiObjects[34].SetActive(false);
			}
		}
	}
	/// <summary>
	/// Показать лидерборд
	/// </summary>
	public void ShowLiderBoard() {
		// When not signed in, the button re-runs the availability check instead of opening the
		// board.
		if(nps._isAuthenticated) {
			nps.ShowLiderBoard("YOUR_LEADERBOARD_ID");
		}else {
			nps.CheackAvaible();
		}
		audioScr.PlaySnd(24, false);
	}
	/// <summary>
	/// Отправить очки
	/// </summary>
	public void SendScoreToLiderBoard(int score) {
		if(nps._isAuthenticated) {
			nps.SendScore("YOUR_LEADERBOARD_ID", score);
		}
	}
	/// <summary>
	/// Открыть достижения
	/// </summary>
	public void OpenAchieve() {
		if(nps._isAuthenticated) {
			nps.ShowAchevs();
		}else {
			nps.CheackAvaible();
		}
		audioScr.PlaySnd(24, false);
	}
	/// <summary>
	/// Изменить значения для ачивок
	/// </summary>
	public void ChangeAchieveData(int[] nums, float value, bool eq = false, bool sg = false) {
		for(int i = 0; i < nums.Length; i++) {
			// Skips -1 entries and completed achievements. A negative value resets progress, eq
			// true overwrites it, and otherwise the value is added after truncation to int.
			if(nums[i] != -1 && GD.achieveComplete[nums[i]] == 0) {
				if(value < 0) {
					GD.achieveData[nums[i]] = 0;
				}else {
					if(!eq) {
						GD.achieveData[nums[i]] += (int)value;
					}else {
						GD.achieveData[nums[i]] = (int)value;
					}
				}
				// Reaching the maximum marks completion only when signed in; otherwise the entry
				// stays open and is sent again the next time it is updated at or above the
				// maximum. Example: max 10, progress 9, add 1 sends it at 10.
				if(GD.achieveData[nums[i]] >= GD.achieveMax[nums[i]]) {
					if(nps._isAuthenticated) {
						nps.SendAchiev(GD.achieveID[nums[i]], GD.achieveData[nums[i]]);
						GD.achieveComplete[nums[i]] = 1;
						// Finishing any of achievements 34–42 adds one to achievement 49's
						// progress.
						if(nums[i] >= 34 && nums[i] <= 42) {
							CheckAllPersFirsPlay();
						}
					}					
				}
			}
		}		
		if(sg) {
			save.SaveGame();
		}
	}
	/// <summary>
	/// Проверка на выполнение ачивки диалоги по 1 игре
	/// </summary>
	public void CheckAllPersFirsPlay() {
		// Adds 1 to achievement 49's progress, so it completes when its count of finished
		// achievements from 34–42 reaches its maximum.
		if(GD.achieveComplete[49] == 0) {
			Camera.main.GetComponent<GameControll>().ChangeAchieveData(new int[]{49}, 1);
		}
	}
	/// <summary>
	/// Открыть ссылку вк
	/// </summary>
	public void OpenVK() {
		Application.OpenURL("https://vk.com/example_studio");
		audioScr.PlaySnd(24, false);
	}
	/// <summary>
	/// Открыть ссылку фейсбук
	/// </summary>
	public void OpenFB() {
		Application.OpenURL("https://www.facebook.com/examplestudio");
		audioScr.PlaySnd(24, false);
	}
	/// <summary>
	/// Отобразить сообщение
	/// </summary>
	public void ShowTextMsg( string str ) {
		TextMeshProUGUI t = uiObjects[17].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
		// Appends to the existing text with a leading space; the text is never cleared here.
		t.text += " " + str; 
	}
}
