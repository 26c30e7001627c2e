// Helpers: the tests play the start program's scenes with its typed commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GlobalScripts;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
	public static GameManager gm { get { return Host.manager; } }

	/// <summary>A fresh start on the main menu with saved progress.</summary>
	public static void Menu (int saved) {
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "tank-test-prefs.txt");
		File.Delete(PlayerPrefs.path);
		PlayerPrefs.SetInt("HijackLevel", saved);
		GlobalInfo.isSound = GlobalInfo.isMusic = true;
		GlobalInfo.istankshell = GlobalInfo.isgunshell = GlobalInfo.ismshell = false;
		Time.timeScale = AudioListener.volume = 1;
		Host.quit = Application.quitRequested = false;
		Host.Load("MainMenu");
	}

	/// <summary>Starts a mission from the menu; with hold, the player's tank cannot be worn down.</summary>
	public static void Mission (int level, bool hold = true) {
		Menu(4);
		Run("ClickLevel " + level);
		if (hold) Tank.mytankHealth = 1000;
	}

	public static string Run (params string[] commands) {
		string s = null;
		foreach (string c in commands) s = Host.Run(c);
		return s;
	}

	public static MyTankController Tank { get { return gm.mytank.GetComponent<MyTankController>(); } }
	public static GameObject[] Tagged (string tag) { return GameObject.FindGameObjectsWithTag(tag); }
	public static int Count (string name) { return Tagged("Untagged").Count(g => g.name == name); }
	public static T Private<T> (object o, string field) {
		return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	/// <summary>Drags the turret round to face the target, as a player would.</summary>
	public static void Aim (GameObject target) {
		Run("drag " + Host.Bearing(Tank.GetComponent<CameraController>().turret, target.transform.position) / 20f + " 0");
	}

	/// <summary>Takes the enemies down one a frame, as shells would, until none is left.</summary>
	public static void KillAll (Func<bool> stop = null) {
		while (GameManager.childcount > 0 && (stop == null || !stop())) {
			GameObject e = Tagged("EnemyTank").Concat(Tagged("moveEnemyTank")).Concat(Tagged("character")).First(g => Host.Health(g) > 0);
			e.SendMessage("HealthFunc", 100f, SendMessageOptions.DontRequireReceiver);
			Run("frame");
		}
	}
}
