// The host's scene: the objects of the game with their components and inspector values, blank
// placeholder sprites and clips (the art is missing). Positions on the canvas are screen pixels;
// in the world, one unit is one pixel of a 960 x 1680 view.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;

public class Scene {
	/// <summary>
	/// trapCont and dropCont are the same objects handed to MoveCamera in BuildWorld, so Host reads
	/// traps and drops from the pools the game uses.
	/// </summary>
	public GameObject camObj, trapCont, dropCont;
	public GameControll game;
	public MoveCamera mCam;
	public PersControll pers;
	public Audio audio;
	public BillingManager billing;
	/// <summary>The objects whose public methods are the buttons.</summary>
	public List<MonoBehaviour> buttons = new List<MonoBehaviour>();

	public Scene() {
		PlayerLoop.Clear();
		// With the orthographic size of 840 below, GD.scH is 1680 and GD.scW is 1680 × 1080 / 1890
		// = 960, which gives the 960 × 1680 world view.
		Screen.width = 1080;
		Screen.height = 1890;
		camObj = new GameObject("Main Camera");
		camObj.AddComponent<Camera>().orthographicSize = 840f;
		camObj.transform.position = new Vector3(0f, 0f, -10f);
		// The game components all sit on the camera object. DropScr reaches Audio through
		// Camera.main, and SaveGameScr finds NPScr with GetComponent on its own object.
		game = camObj.AddComponent<GameControll>();
		mCam = camObj.AddComponent<MoveCamera>();
		// The order of this list matters: Host.Do calls the first object in it that declares a
		// method with the command's name.
		buttons.Add(game);
		buttons.Add(mCam);
		buttons.Add(camObj.AddComponent<NPScr>());
		buttons.Add(camObj.AddComponent<SaveGameScr>());
		buttons.Add(camObj.AddComponent<AppodealScr>());
		billing = camObj.AddComponent<BillingManager>();
		audio = camObj.AddComponent<Audio>();
		audio.mSource = Obj("music", camObj.transform).AddComponent<AudioSource>();
		audio.mSource.clip = new AudioClip("music");
		audio.mSource.loop = true;
		audio.sSource = Obj("sounds", camObj.transform).AddComponent<AudioSource>();
		audio.lSource = Obj("looped sound", camObj.transform).AddComponent<AudioSource>();
		audio.levelSource = Obj("level loop", camObj.transform).AddComponent<AudioSource>();
		// There are 34 entries, so valid sound ids run from 0 to 33. Audio indexes this array
		// directly, both with PlaySnd ids and with ChangeLoopSounds levels.
		audio.soundsData = new Audio.SoundData[34];
		for(int i = 0; i < audio.soundsData.Length; i++) {
			audio.soundsData[i] = new Audio.SoundData { clip = new AudioClip("sound " + i), volume = 0.8f };
		}
		BuildWorld();
		BuildUI();
	}

	private void BuildWorld() {
		mCam.coinForPointSumm = 2;
		// The curve goes from 1 down to 0.2 and back to 1 over one second.
		mCam.tapToStartAnim = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 0.2f), new Keyframe(1f, 1f));
		mCam.backFonSpeed = 0.5f;
		// Each trap kind gets an array holding a single sprite of the given size.
		Sprite[] Sprites(string kind, float w, float h) {
			return new Sprite[] {new Sprite(kind, w, h)};
		}
		MoveCamera.TrapLevel traps = new MoveCamera.TrapLevel {
			flyTraps = Sprites("fly", 80f, 80f), moveTraps = Sprites("move", 200f, 60f),
			staticLTraps = Sprites("static left", 250f, 60f), staticRTraps = Sprites("static right", 250f, 60f),
			staticCTraps = Sprites("static center", 200f, 60f), doubleMove = Sprites("double", 150f, 60f),
			flyTrapsRandom = Sprites("fly random", 80f, 80f), verticalTrap = Sprites("vertical", 100f, 60f),
			moveTrapsRandom = Sprites("move random", 200f, 60f), closeLineTrap = Sprites("close line", 100f, 60f)
		};
		// All six trap levels share the same sprite arrays and the same chances; the ten chances
		// of 0.1 add up to 1.
		mCam.trapSprites = new MoveCamera.TrapLevel[6];
		mCam.trapChance.trapLevelsChance = new MoveCamera.TrapChances[6];
		for(int i = 0; i < 6; i++) {
			mCam.trapSprites[i] = traps;
			mCam.trapChance.trapLevelsChance[i] = new MoveCamera.TrapChances {
				flyTraps = 0.1f, moveTraps = 0.1f, staticTrapsLeft = 0.1f, staticTrapsRight = 0.1f, staticTrapsCenter = 0.1f,
				doubleMove = 0.1f, flyTrapsRandom = 0.1f, verticalTrap = 0.1f, moveTrapsRandom = 0.1f, closeLineTrap = 0.1f
			};
		}
		// There are 22 borders, one per top sprite. The pattern gives (120, 120) for i = 0, (140,
		// 150) for i = 1 and (160, 120) for i = 2.
		mCam.FonBorders = new Vector2[22];
		for(int i = 0; i < 22; i++) {
			mCam.FonBorders[i] = new Vector2(120f + (i % 3) * 20f, 120f + (i % 2) * 30f);
		}
		mCam.CULength = 1000;
		mCam.fonTimers = new float[] {5f, 10f, 15f, 20f, 25f, 0f};
		mCam.trapDistance = new Vector2(900f, 450f);
		mCam.trapChangeDistSpeedPerCU = 10f;
		mCam.trapDistRnd = 100f;
		mCam.firstTrapDist = 1200f;
		mCam.firstTrapDistHelp = 2300f;
		mCam.moveTrapSpeed = new Vector2(100f, 250f);
		mCam.flyTrapSpeed = 300f;
		mCam.trapFlyRotateSpeed = 180f;
		mCam.flyTrapCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 150f), new Keyframe(1f, 0f));
		mCam.flyStartYRandom = new Vector2(-200f, 0f);
		mCam.dropCreateDistance = 2500f;
		mCam.dropAddHpPercent = 0.2f;
		mCam.hittedRotationSpeed = 360f;
		mCam.visualSpeedCoef = 0.1f;
		mCam.doubleMoveTrapSpeed = new Vector2(100f, 200f);
		mCam.doubleHitTrapSpeed = new Vector2(300f, 500f);
		mCam.doubleTimer = 0.5f;
		mCam.closeLineTrapSpeed = new Vector2(1500f, 2000f);
		mCam.closeLineStartWaitTimer = new Vector2(0.1f, 0.3f);
		mCam.closeLineWaitTimer = new Vector2(0.05f, 0.15f);
		mCam.flyTrapRandomSpeed = new Vector2(200f, 400f);
		mCam.flyTrapRandomWaitTimer = new Vector2(0.5f, 1.5f);
		mCam.moveTrapRandomSpeed = new Vector2(100f, 300f);
		mCam.verticalTrapSpeed = new Vector2(50f, 150f);
		mCam.verticalLength = 120f;
		mCam.backFonSprites = new Sprite[8];
		for(int i = 0; i < 8; i++) {
			mCam.backFonSprites[i] = new Sprite("back " + i, 960f, 1080f);
		}
		mCam.topFonSprites = new Sprite[22];
		for(int i = 0; i < 22; i++) {
			mCam.topFonSprites[i] = new Sprite("top " + i, 960f, 1080f);
		}
		// Tiles, traps, their parts and drops are all created inactive, and Host prints only the
		// active ones.
		mCam.backFonCont = Obj("back tiles", null);
		mCam.topFonCont = Obj("top tiles", null);
		for(int i = 0; i < 8; i++) {
			Obj("back tile", mCam.backFonCont.transform, 0f, 0f, false).AddComponent<SpriteRenderer>();
			GameObject t = Obj("top tile", mCam.topFonCont.transform, 0f, 0f, false);
			t.AddComponent<SpriteRenderer>();
			t.AddComponent<TopFonScr>();
		}
		trapCont = mCam.trapCont = Obj("traps", null);
		// Each of the 14 traps carries 5 inactive parts; ScreenText prints their positions for the
		// trap types that use them.
		for(int i = 0; i < 14; i++) {
			GameObject t = Obj("trap", trapCont.transform, 0f, 0f, false);
			t.AddComponent<SpriteRenderer>();
			t.AddComponent<AudioSource>();
			t.AddComponent<TrapScr>();
			for(int c = 0; c < 5; c++) {
				Obj("part", t.transform, 0f, 0f, false).AddComponent<SpriteRenderer>();
			}
		}
		dropCont = mCam.dropCont = Obj("drops", null);
		for(int i = 0; i < 4; i++) {
			GameObject d = Obj("drop", dropCont.transform, 0f, 0f, false);
			// The 60 × 60 sprite gives the SpriteRenderer bounds that DropScr tests against the
			// character's body.
			d.AddComponent<SpriteRenderer>().sprite = new Sprite("drop", 60f, 60f);
			d.AddComponent<DropScr>();
		}
		// The character starts at (0, 420). PersControll.Awake keeps this y, and StartPers puts
		// the character back at it on every run.
		GameObject p = Obj("pers", null, 0f, 420f);
		pers = p.AddComponent<PersControll>();
		pers.sAnim = p.AddComponent<SkeletonAnimation>();
		pers.particlePers = p.AddComponent<ParticleSystem>();
		// Falling starts from a target of 400 and rises by 10 per stage. With an acceleration of
		// 400 per second, it takes one second to reach the starting speed.
		pers.persStartSpeed = 400f;
		pers.persBaseSpeedUpPerCU = 10f;
		pers.persHPDamagePerCU = 4f;
		pers.persPosYFix = 300f;
		pers.persAccel = 400f;
		pers.persSideSpeed = 800f;
		pers.accelSens = 1500f;
		pers.persRadius = 40f;
		pers.wallHPDAccel = 2f;
		// Values are per character by index. For example, character 5 gets hpLoss 0.6 and no extra
		// life, and character 6 gets hpLoss 1 with 2 extra lives.
		float[] hpLoss = {1f, 0.8f, 1f, 0.8f, 1f, 0.6f, 1f, 0.8f, 1f, 0.8f};
		int[] lives = {0, 0, 1, 0, 1, 0, 2, 1, 3, 2};
		pers.persParams = new PersControll.PersParam[10];
		for(int i = 0; i < 10; i++) {
			pers.persParams[i] = new PersControll.PersParam { hpLoss = hpLoss[i], lives = lives[i] };
		}
	}

	private void BuildUI() {
		GameObject canv = Obj("canvas", null, 0f, 0f, true, true);
		game.gameCanv = canv.AddComponent<Canvas>();
		Transform c = canv.transform;
		game.maxLogoIdleTime = 3f;
		game.rateLinkAndroid = "market://details?id=com.example.game";
		game.rateLinkIOS = "itms-apps://itunes.apple.com/app/id0000000000";
		game.numPlaysBeforeRate = 3;
		game.numPlaysBeforeFullScreenBanner = 2;
		game.smallBannerOn = true;
		game.endGameCoinAnimSpeed = 0.1f;
		game.persScr = pers;
		// There are 37 slots. ui[3] and ui[23] get the same gold element, so both indices name one
		// object.
		GameObject[] ui = game.uiObjects = new GameObject[37];
		ui[0] = WithText("stage", c, 100f, 1800f);
		ui[1] = WithText("speed", c, 540f, 1800f);
		// Host.ScreenText prints the world only while this hp element is active.
		ui[2] = WithText("hp", c, 980f, 1750f);
		ui[3] = ui[23] = WithText("gold", c, 980f, 1850f);
		ui[4] = Obj("menu button", c, 300f, 300f);
		ui[5] = Obj("restart button", c, 540f, 300f);
		// The video continue button is the only element with a Button, so it is the only one
		// Describe can report as disabled.
		ui[6] = Obj("video continue button", c, 780f, 300f);
		ui[6].AddComponent<Button>();
		ui[6].AddComponent<Image>();
		ui[7] = Obj("shop button", c, 540f, 150f);
		ui[8] = WithText("reward", c, 540f, 600f);
		// The 30 coins start inactive at (540, 600) and fly to the gold element at (980, 1850).
		// That distance is about 1325, so at a speed of 2500 a flight takes about 0.53 s.
		GameObject coins = Obj("coins", ui[8].transform, 540f, 600f);
		for(int i = 0; i < 30; i++) {
			GameObject coin = Obj("coin", coins.transform, 540f, 600f, false);
			Coin cs = coin.AddComponent<Coin>();
			cs.anim = coin.AddComponent<Animator>();
			cs.flySpeed = 2500f;
		}
		// Ten SkeletonGraphic characters make up the logo; Host.LogoAnim reports the animation of
		// the first active one.
		ui[9] = Obj("logo", c, 540f, 1300f);
		for(int i = 0; i < 10; i++) {
			Obj("character " + i, ui[9].transform, 540f, 1300f).AddComponent<SkeletonGraphic>();
		}
		ui[10] = Obj("score", c, 540f, 1500f);
		// The text sits on the element itself rather than on a "text" child, so Describe prints it
		// as "score: …".
		ui[10].AddComponent<TextMeshProUGUI>();
		string[] hud = {"hud top", "hp bar", "stage icon", "speed icon", "hud frame", "hud back"};
		for(int i = 0; i < hud.Length; i++) {
			ui[11 + i] = Obj(hud[i], c);
		}
		ui[17] = WithText("message", c, 540f, 1700f);
		ui[18] = Obj("play button", c, 540f, 700f);
		ui[19] = Obj("shop button", c, 300f, 500f);
		ui[20] = Obj("settings button", c, 780f, 500f);
		ui[21] = Obj("services buttons", c, 540f, 350f);
		ui[22] = Obj("record", c, 540f, 1650f);
		ui[22].AddComponent<TextMeshProUGUI>();
		ui[24] = Obj("end panel", c);
		ui[25] = Obj("settings", c, 540f, 945f);
		// PropScr reads these children by index (0 sound, 1 control, 2 language, 3 no ads), so
		// their order here must stay.
		buttons.Add(ui[25].AddComponent<PropScr>());
		foreach(string n in new string[] {"sound", "control", "language", "no ads button"}) {
			Obj(n, ui[25].transform).AddComponent<TextMeshProUGUI>();
		}
		ui[26] = Obj("shop", c, 540f, 945f);
		ShopScr shop = game.shopScr = ui[26].AddComponent<ShopScr>();
		buttons.Add(shop);
		// There are ten prices, one per character, and the first character is free.
		shop.persPrice = new int[] {0, 10, 20, 30, 50, 70, 100, 150, 200, 300};
		shop.itemStep = 500f;
		shop.scrollSpeed = 3000f;
		GameObject items = Obj("items", ui[26].transform, 540f, 1100f);
		for(int i = 0; i < 10; i++) {
			Obj("item " + i, items.transform, 540f, 1100f);
		}
		foreach(string n in new string[] {"name", "bonus", "about", "status"}) {
			Obj(n, ui[26].transform).AddComponent<TextMeshProUGUI>();
		}
		ui[27] = Obj("shade", c);
		ui[28] = Obj("pause button", c, 100f, 1700f);
		ui[29] = Obj("pause window", c, 540f, 945f);
		Obj("resume button", ui[29].transform);
		Obj("restart button", ui[29].transform);
		Obj("menu button", ui[29].transform);
		Obj("title", ui[29].transform).AddComponent<TextMeshProUGUI>();
		// While this element is active, PersUpdate leaves the character in place.
		ui[30] = Obj("tap to start", c, 540f, 600f);
		Obj("text", ui[30].transform).AddComponent<TextMeshProUGUI>().text = "TAP";
		// The cloud strip is 1080 × 300, with three clouds at x 100, 500 and 900. ScreenText
		// prints their x because this is element 31.
		ui[31] = Obj("clouds", c, 0f, 1500f, true, true);
		ui[31].GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 300f);
		for(int i = 0; i < 3; i++) {
			Obj("cloud", ui[31].transform, 100f + i * 400f, 1500f, true, true).GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 100f);
		}
		ui[32] = Obj("run frame", c);
		ui[33] = Obj("rate window", c, 540f, 945f);
		Obj("panel", ui[33].transform);
		// The text children are named "yes" and "later" instead of "text", so Describe prefixes
		// their texts with those names.
		WithText("yes button", ui[33].transform, 400f, 800f, "yes");
		WithText("later button", ui[33].transform, 680f, 800f, "later");
		Obj("question", ui[33].transform).AddComponent<TextMeshProUGUI>();
		ui[34] = Obj("help", c, 540f, 945f);
		// While this Animator plays, Describe prints its state.
		ui[34].AddComponent<Animator>();
		ui[35] = Obj("unused", c);
		ui[36] = Obj("reset window", c, 540f, 945f);
		Obj("yes button", ui[36].transform);
		Obj("no button", ui[36].transform);
		Obj("panel", ui[36].transform);
		Obj("question", ui[36].transform).AddComponent<TextMeshProUGUI>();
	}

	/// <summary>
	/// The parent is set before the position, the Vector2 puts z at 0, and the active state is
	/// applied last. rect is passed to the GameObject constructor.
	/// </summary>
	private static GameObject Obj(string name, Transform parent, float x = 0f, float y = 0f, bool active = true, bool rect = false) {
		GameObject o = new GameObject(name, rect);
		o.transform.SetParent(parent);
		o.transform.position = new Vector2(x, y);
		o.SetActive(active);
		return o;
	}

	// An element whose first child holds its text
	private static GameObject WithText(string name, Transform parent, float x, float y, string textName = "text") {
		GameObject o = Obj(name, parent, x, y);
		Obj(textName, o.transform, x, y).AddComponent<TextMeshProUGUI>();
		return o;
	}
}
