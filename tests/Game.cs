using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh start of the program, as a new process would have it, with its own save file.</summary>
public class Game {
	public readonly Host host;
	public readonly StringWriter output = new StringWriter();
	public readonly string prefs;
	public Scene scene { get { return host.scene; } }
	public GameControll game { get { return host.scene.game; } }
	public PersControll pers { get { return host.scene.pers; } }

	// GD as a new process has it
	private static readonly Dictionary<FieldInfo, object> gdAtStart = typeof(GD).GetFields(BindingFlags.Public | BindingFlags.Static).ToDictionary(f => f, f => Copy(f.GetValue(null)));

	// The save files of the tests, removed when they end
	private static readonly string prefsDir = MakePrefsDir();

	private static string MakePrefsDir() {
		string dir = Directory.CreateTempSubdirectory("game-tests").FullName;
		AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(dir, true);
		return dir;
	}

	public Game(string prefsPath = null, int seed = 7) {
		prefs = prefsPath ?? Path.Combine(prefsDir, Guid.NewGuid() + ".txt");
		foreach(KeyValuePair<FieldInfo, object> f in gdAtStart) {
			f.Key.SetValue(null, Copy(f.Value));
		}
		NPBinding.GameServices = new GameServices();
		NPBinding.CloudServices = new CloudServices();
		PlayerPrefs.path = prefs;
		PlayerPrefs.Reload();
		UnityEngine.Random.InitState(seed);
		Console.SetOut(output);
		host = new Host();
	}

	private static object Copy(object v) {
		Array a = v as Array;
		if(a == null) {
			return v;
		}
		Array c = (Array)a.Clone();
		for(int i = 0; i < c.Length; i++) {
			c.SetValue(Copy(c.GetValue(i)), i);
		}
		return c;
	}

	/// <summary>The same player starting the program again.</summary>
	public Game Restart() {
		return new Game(prefs);
	}

	/// <summary>Types the commands and returns the screen after the last.</summary>
	public string Do(params string[] commands) {
		foreach(string c in commands) {
			Assert.Null(host.Do(c));
		}
		return host.ScreenText();
	}

	/// <summary>Runs frames until the condition holds; fails after the given seconds.</summary>
	public void Until(Func<bool> condition, float seconds = 60f) {
		for(int i = 0; !condition(); i++) {
			Assert.True(i < seconds * 60, "not reached in " + seconds + " s");
			host.Frames(1);
		}
	}
}
