// The start program: does the engine player's part. It builds the scenes that the game loads by
// name out of the game's own classes, reads typed commands as the screen's buttons and touch would
// give them, runs frames on the engine stand-in, and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using GlobalScripts;
using UnityEngine;

public static class Host {
	public static string scene;
	public static bool quit;
	public static GUIController menu;
	public static GameManager manager;
	static UIButton[] levelButtons;

	static void Main () {
		PlayerPrefs.path = Path.Combine(AppContext.BaseDirectory, "prefs.txt");
		Load("MainMenu");
		Console.WriteLine(Show());
		string line;
		while (!quit && (line = Console.ReadLine()) != null) Console.WriteLine("> " + line + "\n" + Run(line));
	}

	/// <summary>Drops the old scene and builds the named one; "Loading" goes straight on to the battle.</summary>
	public static void Load (string name) {
		Engine.Clear();
		Application.levelToLoad = null;
		scene = name == "Loading" ? "BattleField" : name;
		menu = null;
		manager = null;
		if (scene == "MainMenu") BuildMenu();
		else BuildBattle();
		Frame();
	}

	/// <summary>One frame, then the level load or quit that it asked for.</summary>
	public static void Frame () {
		Engine.Frame();
		if (Application.quitRequested) quit = true;
		if (Application.levelToLoad != null) Load(Application.levelToLoad);
	}

	/// <summary>Runs one typed command and returns what the screen shows after it.</summary>
	public static string Run (string line) {
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string cmd = w.Length > 0 ? w[0] : "";
		float a = 0, b = 0;
		bool numbers = w.Length > 1 && float.TryParse(w[1], out a) && (w.Length > 2 ? float.TryParse(w[2], out b) : true);
		MonoBehaviour target = (MonoBehaviour)menu ?? manager;
		MethodInfo m = target == null ? null : target.GetType().GetMethod(cmd, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
		if (cmd == "quit") {
			quit = true;
			return "bye";
		} else if (cmd == "wait" || cmd == "drag") {
			if (!numbers || (cmd == "drag" && w.Length < 3)) return "'" + line + "' needs " + (cmd == "wait" ? "seconds" : "X and Y");
			Input.held = cmd == "drag";
			Input.x = a;
			Input.y = b;
			for (int i = 0; i < (cmd == "wait" ? a : 1) * 30 && !quit; i++) Frame();
			Input.held = false;
		} else if (m != null && m.GetParameters().Length == 0) {
			m.Invoke(target, null);
			Frame();
		} else if (m != null && m.Name == "ClickLevel") {
			if (!numbers || a < 1 || a > levelButtons.Length) return "'" + line + "' needs a level from 1 to " + levelButtons.Length;
			m.Invoke(target, new object[] { levelButtons[(int)a - 1] });
			Frame();
		} else if (cmd == "frame" || cmd == "") {
			Frame();
		} else {
			return "unknown command '" + line + "'";
		}
		return quit ? "quit" : Show();
	}

	static string Shown (params GameObject[] panels) {
		List<string> names = new List<string>();
		foreach (GameObject g in panels) if (g.activeInHierarchy) names.Add(g.name);
		return string.Join(" ", names);
	}

	/// <summary>What the screen shows now.</summary>
	public static string Show () {
		StringBuilder s = new StringBuilder("[" + scene + "] ");
		if (Application.openedURL != null) s.Append("opened " + Application.openedURL + "\n");
		Application.openedURL = null;
		if (menu != null) {
			s.AppendLine("shown: " + Shown(menu.MainMenu, menu.ExitMenu, menu.LevelSelect));
			s.AppendFormat("sound {0}, music {1}, volume {2}, missions unlocked:", menu.soundt.activeSelf ? "on" : "off",
				menu.musict.activeSelf ? "on" : "off", AudioListener.volume);
			for (int i = 0; i < menu.lockImage.Length; i++) if (!menu.lockImage[i].activeSelf) s.Append(" " + (i + 1));
			return s.ToString();
		}
		GameManager g = manager;
		int mission = Array.FindIndex(g.Mission, m => m.activeSelf) + 1;
		s.AppendLine("mission " + mission + (g.isstart ? "" : " (intro)") + ", shown: " + Shown(g.ingame, g.missionCom, g.complete,
			g.missionFail, g.pauseMenu, g.briefingLabel[mission - 1]));
		s.AppendFormat("time {0}  health {1:F2}  enemy bar {2:F2}  cannon {3:F2}  missile {4:F2}  enemies left {5}\n", g.timelabel.text,
			g.myHealth.fillAmount, g.myBattery.fillAmount, g.firebutton.fillAmount, g.firebutton1.fillAmount, GameManager.childcount);
		Transform aim = mission == 1 ? g.fps.GetComponent<FPSController>().gun_V : g.mytank.GetComponent<MyTankController>().carronSP;
		foreach (string tag in new[] { "character", "EnemyTank", "moveEnemyTank" }) {
			foreach (GameObject e in GameObject.FindGameObjectsWithTag(tag)) {
				float angle = Bearing(aim, e.transform.position);
				s.AppendFormat("  {0} health {1:F0}: {2:F0} deg {3}, {4:F0} m\n", e.name, Health(e), Math.Abs(angle), angle < 0 ? "left" : "right",
					Vector3.Distance(e.transform.position, aim.position));
			}
		}
		return s.ToString().TrimEnd();
	}

	/// <summary>Degrees the target lies right (negative: left) of where aim points, seen from above.</summary>
	public static float Bearing (Transform aim, Vector3 target) {
		Vector3 d = target - aim.position, f = aim.forward;
		d.y = f.y = 0;
		return Vector3.Angle(f, d) * (Vector3.Dot(d, Vector3.Cross(Vector3.up, f)) < 0 ? -1 : 1);
	}

	public static float Health (GameObject e) {
		if (e.GetComponent<AiTankBehaviour>() != null) return e.GetComponent<AiTankBehaviour>().pd;
		if (e.GetComponent<MoveAiTank>() != null) return e.GetComponent<MoveAiTank>().pd;
		return e.GetComponent<CharacterController>().pd;
	}

	// Scene building: art is left out; every object is a plain GameObject with the game's scripts.

	static GameObject Make (string name, Transform parent, float x = 0, float y = 0, float z = 0, bool active = true, string tag = "Untagged") {
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		g.SetActive(active);
		return g;
	}

	static T Add<T> (GameObject g) where T : Component { return g.AddComponent<T>(); }

	/// <summary>Sets a script's fields by name, as the editor would; pairs of name and value.</summary>
	static void Set (object script, params object[] pairs) {
		for (int i = 0; i < pairs.Length; i += 2) script.GetType().GetField((string)pairs[i]).SetValue(script, pairs[i + 1]);
	}

	static GameObject Body (GameObject g, float radius, bool rigidbody = false) {
		Add<SphereCollider>(g).radius = radius;
		if (rigidbody) Add<Rigidbody>(g);
		return g;
	}

	static GameObject Prefab (GameObject g) {
		Engine.Prefab(g);
		return g;
	}

	static void BuildMenu () {
		menu = Add<GUIController>(Make("GUI", null));
		menu.MainMenu = Make("MainMenu", null);
		menu.ExitMenu = Make("ExitMenu", null, active: false);
		menu.LevelSelect = Make("LevelSelect", null, active: false);
		menu.lockImage = new GameObject[5];
		levelButtons = new UIButton[5];
		for (int i = 0; i < 5; i++) {
			levelButtons[i] = Add<UIButton>(Make((i + 1).ToString(), menu.LevelSelect.transform));
			menu.lockImage[i] = Make("lockImage", levelButtons[i].transform);
		}
		menu.soundt = Make("soundt", menu.MainMenu.transform);
		menu.soundf = Make("soundf", menu.MainMenu.transform);
		menu.musict = Make("musict", menu.MainMenu.transform);
		menu.musicf = Make("musicf", menu.MainMenu.transform);
	}

	static GameObject effect, artilleryShell, wreck;

	static void BuildBattle () {
		int level = GlobalInfo.levelnumber;
		waves = 0;
		Add<TouchController>(Make("Controller", null));
		GameObject controller1 = Make("Controller1", null, active: false);
		Add<TouchController>(controller1);

		effect = Prefab(Make("Effect", null));
		Add<AutoDestruct>(effect);
		GameObject tankShell = Prefab(Body(Make("TankShell", null), 0.5f, true));
		Add<GrenadeShellBehaviour>(tankShell).grenadepar = effect;
		GameObject gunShell = Prefab(Body(Make("GunShell", null), 0.5f, true));
		Set(Add<GunShellBehaviour>(gunShell), "gunshellpar", effect, "helipar", effect, "armycarshellpar", effect);
		GameObject missile = Prefab(Body(Make("Missile", null), 0.5f, true));
		Add<MissileshellBehaviour>(missile).missilepar = effect;
		artilleryShell = Prefab(Body(Make("ArtilleryShell", null), 0.5f, true));
		Set(Add<ArtilleryShellBeahviour>(artilleryShell), "artilleryshellpar", effect, "otherpar", effect);
		wreck = Make("Wreck", null);
		AiTankDesroy wrecked = Add<AiTankDesroy>(wreck);
		wrecked.head = Body(Make("head", wreck.transform, 0, 1, 0, tag: "destank"), 1f);
		wrecked.explosionPos = Make("explosionPos", wreck.transform, 0, -1, 0).transform;
		Add<AitankExp>(Body(Make("piece", wreck.transform), 1f)).destroytankpar = effect;
		Prefab(wreck);

		// The player's tank: the turret turns, the barrel (carron) pitches, the muzzles lie outside its collider.
		GameObject tank = Body(Make("MyTank", null, tag: "mytank"), 3f);
		Transform turret = Make("turret", tank.transform, 0, 1.5f, 0).transform;
		Transform carron = Make("carron", turret, 0, 0, 1).transform;
		Transform gunTurret = Make("gunTurret", turret, 1, 1, 0).transform;
		Transform gunCarron = Make("gunCarron", gunTurret, 0, 0, 0.5f).transform;
		MyTankController mine = Add<MyTankController>(tank);
		Set(mine, "carronSP", Make("carronSP", carron, 0, 0, 5).transform, "gunSP", Make("gunSP", gunCarron, 0, 0, 4).transform,
			"TankShell", tankShell, "GunShell", gunShell);
		Animation launch = Add<Animation>(tank);
		launch.AddClip("Take 001", 1f);
		launch.AddClip("Take 002", 1f);
		Set(Add<MissileController>(tank), "shellpos", Make("shellpos", turret, -1.5f, 1, 3.5f), "MissilePrefab", missile, "misslepar", effect);
		Set(Add<CameraController>(tank), "turret", turret, "carron", carron, "gunTurret", gunTurret, "gunCarron", gunCarron);
		Add<RadarSystem>(tank).enabled = false;
		Add<AudioSource>(tank).enabled = false;

		// The main camera rides the turret, behind the gun; in mission 1 it stands on its own.
		GameObject cam = Make("Main Camera", level == 1 ? null : turret, 0, 3, -8, tag: "MainCamera");
		Add<Camera>(cam);
		Add<CameraShake>(cam);
		SmoothFollow follow = Add<SmoothFollow>(cam);
		follow.target = tank.transform;
		follow.enabled = false;
		UIViewport viewport = Add<UIViewport>(Make("ViewportCamera", null));
		Add<Camera>(viewport.gameObject);
		viewport.topLeft = Make("topLeft", cam.transform, -2, 1, 5).transform;
		viewport.bottomRight = Make("bottomRight", cam.transform, 2, -1, 5).transform;

		// The first-person rig of mission 1: gun_H turns, gun_V pitches and fires.
		GameObject fps = Make("fps", null, 0, 1.5f, 0, false);
		Transform gunH = Make("gun_H", fps.transform).transform;
		Set(Add<FPSController>(fps), "gun_H", gunH, "gun_V", Make("gun_V", gunH).transform, "soldier", Make("soldier", fps.transform),
			"gunShell", gunShell);
		Add<FPSAnimation>(fps);
		Add<Animation>(fps).AddClip("Fire", 0.5f);

		// The HUD.
		GameManager g = Add<GameManager>(Make("GameManager", null));
		g.ingame = Make("ingame", null);
		foreach (string panel in new[] { "missionCom", "complete", "missionFail", "pauseMenu" })
			Set(g, panel, Make(panel, null, active: false));
		g.firebutton = Add<UISprite>(Make("firebutton", g.ingame.transform));
		g.firebutton1 = Add<UISprite>(Make("firebutton1", g.ingame.transform));
		g.artfirebutton = Make("artfirebutton", g.ingame.transform);
		g.missilefirebutton = Make("missilefirebutton", g.ingame.transform);
		g.myhealthbar = Make("myhealthbar", g.ingame.transform);
		g.mybatterybar = Make("mybatterybar", g.ingame.transform);
		g.myHealth = Add<UISprite>(Make("myHealth", g.myhealthbar.transform));
		g.myBattery = Add<UISprite>(Make("myBattery", g.mybatterybar.transform));
		g.timelabel = Add<UILabel>(Make("timelabel", g.ingame.transform));
		g.briefingLabel = new GameObject[5];
		for (int i = 0; i < 5; i++) Add<AudioSource>(g.briefingLabel[i] = Make("briefing" + (i + 1), null, active: false));
		g.ACamera = Make("ACamera", null, active: false);
		g.briefingcamera = Make("briefingcamera", null);
		g.mainNGUIcamera = Make("mainNGUIcamera", null, active: false);
		g.NGUIcamera = Add<Camera>(Make("NGUIcamera", null));
		g.Lisenter = Make("Lisenter", null);
		g.mytank = tank;
		g.mytankpos = new Transform[4];
		for (int i = 0; i < 4; i++) g.mytankpos[i] = Make("mytankpos" + i, null).transform;
		g.mytankdestroy = Prefab(Make("MyTankWreck", null));
		g.mCamera = cam;
		g.fps = fps;
		g.Tcontroller1 = controller1;

		// The missions, each off until GameManager shows its own; enemies stand within their firing range.
		g.Mission = new GameObject[5];
		for (int i = 0; i < 5; i++) g.Mission[i] = Make("Mission" + (i + 1), null, active: false);
		for (int i = 0; i < 3; i++) Soldier(g.Mission[0].transform, (i - 1) * 20);
		Tank(g.Mission[1].transform, false, 0, 100);
		Tank(g.Mission[1].transform, false, -50, 90);
		Tank(g.Mission[1].transform, false, 50, 90);
		Tank(g.Mission[2].transform, false, 0, 100);
		Tank(g.Mission[2].transform, false, 50, 90);
		Tank(g.Mission[2].transform, true, -30, 110);
		Tank(g.Mission[2].transform, true, -80, 80);
		Tank(g.Mission[3].transform, false, 0, 100);
		Tank(g.Mission[3].transform, false, 50, 90);
		Tank(g.Mission[3].transform, true, -30, 110);
		Tank(g.Mission[3].transform, true, -80, 80);
		g.mFourSecondtanks = Group(g.Mission[3], 2);
		Tank(g.Mission[4].transform, false, 0, 100);
		Tank(g.Mission[4].transform, true, -50, 90);
		g.mFiveSecondtanks = Group(g.Mission[4], 2);
		g.mFivethirdtanks = Group(g.Mission[4], 2);
		g.mFivefourthtanks = Group(g.Mission[4], 4);
		g.MissionNumber = new[] { 3, 3, 4, 6, 10 };
		manager = g;
	}

	/// <summary>A reinforcement wave, hidden until its count comes: tanks in an arc ahead of the player.</summary>
	static int waves;
	static GameObject Group (GameObject mission, int tanks) {
		GameObject group = Make("wave", mission.transform, active: false);
		for (int i = 0; i < tanks; i++) {
			float a = (i - (tanks - 1) / 2f) * 0.4f + ++waves * 0.1f;
			Tank(group.transform, i % 2 == 1, 95 * (float)Math.Sin(a), 95 * (float)Math.Cos(a));
		}
		return group;
	}

	/// <summary>A soldier 27 units from the first-person gun, at that yaw in degrees.</summary>
	static void Soldier (Transform mission, float yaw) {
		Vector3 at = Quaternion.AngleAxis(yaw, Vector3.up) * new Vector3(0, 0, 27);
		GameObject s = Body(Make("Soldier", mission, at.x, 1.5f, at.z, tag: "character"), 1f);
		Add<Animator>(s).enabled = false;
		Add<CharacterController>(s).computer = Make("computer", s.transform);
	}

	/// <summary>An enemy tank facing the player, stationary (AiTankBehaviour) or moving (MoveAiTank).</summary>
	static void Tank (Transform group, bool moving, float x, float z) {
		GameObject t = Body(Make(moving ? "MovingTank" : "Tank", group, x, 0, z, tag: moving ? "moveEnemyTank" : "EnemyTank"), 5f);
		t.transform.rotation = Quaternion.LookRotation(new Vector3(-x, 0, -z));
		Transform turret = Make("Turret", t.transform, 0, 1.5f, 0).transform;
		GameObject carron = Make("Carron", turret, 0, 0, 1);
		Add<Renderer>(carron);
		GameObject bar = Make("Health", t.transform, 0, 4, 0);
		Add<Renderer>(bar);
		if (moving) Add<MoveEnemyTankHealth>(bar);
		else Add<EnemyTankHealth>(bar);
		Transform wheel = Make("Wheel", t.transform, 0, -1, 0).transform;
		MonoBehaviour ai = moving ? (MonoBehaviour)Add<MoveAiTank>(t) : Add<AiTankBehaviour>(t);
		Set(ai, "Turret", turret, "Carron", carron.transform, "carronSP", Make("carronSP", carron.transform, 0, 0, 5.5f).transform,
			"gyroBase", Make("gyroBase", turret).transform, "gyro", Make("gyro", t.transform).transform,
			"Wheel", new[] { Add<WheelCollider>(wheel.gameObject) }, "smoke", new[] { Make("smoke", t.transform, active: false), Make("smoke", t.transform, active: false) },
			"myHealthbar", bar, "AiTankShootFlame", effect, "AiTankShell", artilleryShell, "destroyTank", wreck);
		if (moving) {
			Vector3 side = t.transform.right * 8, ahead = t.transform.forward * 4;
			Set(ai, "wheels", new[] { wheel }, "wayPoints", new[] {
				Make("waypoint", group, x + side.x + ahead.x, 0, z + side.z + ahead.z).transform,
				Make("waypoint", group, x + side.x * 2 + ahead.x, 0, z + side.z * 2 + ahead.z).transform });
		}
	}
}
