/*
 * Holds the game's shared static state: screen and camera sizes, settings flags, saved progress,
 * fixed tables and the texts in two languages. SaveGameScr reads and writes the settings and
 * progress fields, and PersControll, Audio and PropScr read them directly.
 */
using UnityEngine;

public static class GD {

	// Экран
	public static float sW { get { return Screen.width; } }
	public static float sH { get { return Screen.height; } }
	/// <summary>
	/// The world height is twice the orthographic size, for example 840 × 2 = 1680. The width keeps
	/// the screen's aspect: 1680 × 1080 / 1890 = 960.
	/// </summary>
	public static float scH { get { return Camera.main.orthographicSize * 2f; } }
	public static float scW { get { return scH * sW / sH; } }
	public static float scHalfH { get { return scH / 2f; } }

	// Настройки
	public static int musOff;
	public static int sndOff;
	public static int addOff;
	public static int accelOff;
	public static int curLang;

	// Прогресс
	public static int goldSumm;
	public static int pointsRec;
	public static int curPers;
	/// <summary>
	/// There is one flag per tutorial step: 0 means not yet done and 1 means done. PersControll
	/// opens the steps strictly in order.
	/// </summary>
	public static int[] useHelp = new int[3];
	/// <summary>
	/// The first character starts out bought.
	/// </summary>
	public static int[] persBuy = new int[] {1, 0, 0, 0, 0, 0, 0, 0, 0, 0};
	public static int[] achieveData = new int[50];
	public static int[] achieveComplete = new int[50];

	// Постоянные данные
	public static int[] persOrder = new int[] {0, 1, 2, 3, 4, 5, 6, 7, 8, 9};
	public static int[] persInAchieveFirstPlay = new int[] {-1, 34, 35, 36, 37, 38, 39, 40, 41, 42};
	/// <summary>
	/// There are 50 limits, one for each entry of achieveData and achieveComplete.
	/// </summary>
	public static int[] achieveMax = new int[] {
		10, 25, 50, 100, 150, 200, 300, 1, 1, 1,
		1, 1, 1, 1, 1, 1, 50, 100, 200, 300,
		500, 750, 1000, 1500, 2000, 1, 1, 1, 1, 1,
		1, 1, 1, 1, 1, 1, 1, 1, 1, 1,
		1, 1, 1, 1, 1, 1, 1, 1, 1, 9};
	public static string[] achieveID = new string[50];

	// Тексты
	public static string[] persNames = new string[10];
	public static string[] bonusNames = new string[10];
	public static string[] persDisc = new string[10];
	public static string[] someTexts = new string[16];
	/// <summary>
	/// The texts are indexed as textData[kind][language][i], where kind 0 is names, 1 bonuses, 2
	/// descriptions and 3 interface texts, and language 0 is Russian and 1 is English. The 16
	/// interface texts match someTexts, from which PropScr takes indices 0, 1, 2, 3, 5 and 9.
	/// </summary>
	public static string[][][] textData = new string[][][] {
		new string[][] {
			new string[] {"Капелька", "Росинка", "Льдинка", "Снежинка", "Туманчик", "Дождик", "Пузырёк", "Слезинка", "Искорка", "Радуга"},
			new string[] {"Drop", "Dew", "Icy", "Snowy", "Misty", "Rainy", "Bubble", "Teary", "Sparky", "Rainbow"}
		},
		new string[][] {
			new string[] {"Без бонуса", "Меньше потеря HP", "Доп. жизнь", "Меньше потеря HP", "Доп. жизнь", "Намного меньше потеря HP", "Две доп. жизни", "Доп. жизнь и меньше потеря HP", "Три доп. жизни", "Две доп. жизни и меньше потеря HP"},
			new string[] {"No bonus", "Less HP loss", "Extra life", "Less HP loss", "Extra life", "Much less HP loss", "Two extra lives", "Extra life, less HP loss", "Three extra lives", "Two extra lives, less HP loss"}
		},
		new string[][] {
			new string[] {"Обычная капля.", "Утренняя роса держится дольше.", "Переживёт один удар.", "Холодная и стойкая.", "Лёгкая как туман, переживёт удар.", "Почти не сохнет.", "Отскакивает от двух ударов.", "Крепкая и упорная.", "Её трудно погасить.", "Лучшая из всех."},
			new string[] {"An ordinary drop.", "Morning dew lasts longer.", "Survives one hit.", "Cold and steady.", "Light as mist, survives a hit.", "Hardly dries at all.", "Bounces off two hits.", "Tough and stubborn.", "Hard to put out.", "The best of all."}
		},
		new string[][] {
			new string[] {"Звук: вкл", "Звук: выкл", "Управление: наклон", "Управление: касание", "Пауза", "Язык: русский", "Оценить", "Позже", "Нравится игра? Оцените её!", "Убрать рекламу", "км/ч", "Сбросить весь прогресс?", "Выбран", "Выбрать", "Купить за", "Не хватает золота"},
			new string[] {"Sound: on", "Sound: off", "Control: tilt", "Control: touch", "Pause", "Language: English", "Rate", "Later", "Enjoying the game? Rate it!", "Remove ads", "km/h", "Reset all progress?", "Chosen", "Choose", "Buy for", "Not enough gold"}
		}
	};

	/// <summary>
	/// Each achievement id ends with its own index.
	/// </summary>
	static GD() {
		for(int i = 0; i < achieveID.Length; i++) {
			achieveID[i] = "YOUR_ACHIEVEMENT_ID_" + i;
		}
	}
}
