/*
 * Drives the game end to end through Play's helpers. Each test opens the menu or a mission with
 * fresh saved progress, feeds the host typed commands such as clicks, waits, drags and single
 * frames, then checks scene objects, static game state and the host's text replies. Commands go
 * through Host.Run one by one, and Run returns only the reply to the last command, so text
 * assertions look at the final command's reply. The tests share static state such as GlobalInfo,
 * GameManager.childcount, Time.timeScale and the prefs file, so the assembly runs them one at a
 * time and each test opens with Menu or Mission, which reset much of it.
 */
using System.Linq;
using GlobalScripts;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>One test a job, played through the start program's scenes and commands.</summary>
public class JobTests {
	[Fact]
	public void MenuPanelsAndExit () {
		Menu(0);
		// Run returns only the last reply, so each step is checked on its own.
		Assert.Contains("shown: LevelSelect", Run("ClickPlay"));
		Assert.Contains("shown: MainMenu", Run("ClickBack"));
		Assert.Contains("shown: ExitMenu", Run("ClickExit"));
		Assert.Contains("shown: MainMenu", Run("ClickNo"));
		Assert.False(Host.quit);
		Run("ClickExit", "ClickYes");
		Assert.True(Host.quit);
	}

	[Fact]
	public void SoundAndMusicToggleAndHold () {
		Menu(0);
		Run("ClickSound", "ClickMusic");
		Assert.True(Host.menu.soundf.activeSelf && !Host.menu.soundt.activeSelf && Host.menu.musicf.activeSelf && !Host.menu.musict.activeSelf);
		Assert.Equal(0, AudioListener.volume);
		// Both toggles stay off after a trip into a mission and back home, so the choice outlives
		// a scene change.
		Assert.Contains("sound off, music off, volume 0", Run("ClickLevel 1", "returnHome"));
		Assert.Contains("sound on, music on, volume 1", Run("ClickSound", "ClickMusic"));
	}

	[Fact]
	public void SavedProgressUnlocksLevels () {
		Menu(2);
		// Saved progress of 2 opens missions up to 3, one past the last one won.
		Assert.EndsWith("missions unlocked: 1 2 3", Run("ClickPlay"));
		// Level 4 is still locked, so the click leaves the menu and its level list in place.
		Run("ClickLevel 4");
		Assert.Equal("MainMenu", Host.scene);
		Assert.True(Host.menu.LevelSelect.activeSelf);
		Run("ClickLevel 3");
		Assert.Equal("BattleField", Host.scene);
		Assert.Equal(3, GlobalInfo.levelnumber);
		Assert.True(gm.Mission[2].activeSelf);
	}

	[Fact]
	public void LinksOpenTheirAddresses () {
		Menu(0);
		Assert.Contains("opened https://play.google.com/store/apps/developer", Run("ClickMore"));
		Assert.Contains("opened http://www.ubmtechnologies.example/privacy-policy.php", Run("ClickPrivacy"));
		Assert.Contains("opened https://play.google.com/store/apps/details", Run("ClickRate"));
	}

	[Theory]
	[InlineData(1, 3, "00:25", 18)]
	[InlineData(2, 3, "03:00", 15)]
	[InlineData(3, 4, "03:00", 15)]
	[InlineData(4, 6, "04:00", 15)]
	[InlineData(5, 10, "05:00", 15)]
	public void MissionStartsAfterItsIntro (int level, int enemies, string time, float intro) {
		// Mission gives the player's tank 1000 health, so enemy fire cannot end the test.
		Mission(level);
		Assert.True(gm.Mission[level - 1].activeSelf);
		Assert.Equal(enemies, GameManager.childcount);
		Assert.Equal(time, gm.timelabel.text);
		Assert.False(gm.briefingLabel[level - 1].activeSelf);
		// The briefing label shows after about 2 seconds of the intro.
		Run("wait 2.1");
		Assert.True(gm.briefingLabel[level - 1].activeSelf);
		// The waits so far add up to intro - 0.2 seconds, and play has not started yet; 0.4 more
		// brings them to intro + 0.2, by which time it has. For level 1 that is 17.8 and 18.2
		// seconds.
		Run("wait " + (intro - 2.3f));
		Assert.False(gm.isstart);
		Run("wait 0.4");
		Assert.True(gm.isstart);
		// Only level 1 is played from the first-person gun; the other levels use the tank's
		// controller, radar and camera flag.
		Assert.Equal(level == 1, gm.fps.activeSelf);
		Assert.Equal(level == 1, gm.Tcontroller1.activeSelf);
		Assert.Equal(level != 1, GameObject.Find("Controller") != null);
		Assert.Equal(level != 1, gm.mytank.GetComponent<RadarSystem>().enabled);
		Assert.Equal(level != 1, GlobalInfo.cameraFlag);
	}

	[Fact]
	public void TimerCountsDownAndFailsAtZero () {
		Mission(1);
		// Level 1 gives 25 seconds. After skip and 0.9 seconds the label reads 00:24, and the
		// trailing space in the check keeps it from matching a longer number.
		Assert.Contains("time 00:24 ", Run("skip", "wait 0.9"));
		Run("wait 20");
		Assert.Equal("00:04", gm.timelabel.text);
		Assert.False(gm.missionFail.activeSelf);
		// 8 more seconds pass the 4 that were left, so the clock stops at 00:00, the fail panel
		// shows and time stands still.
		Run("wait 8");
		Assert.Equal("00:00", gm.timelabel.text);
		Assert.True(gm.missionFail.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void CannonFiresWhenReloadedAndWearsTanksDown () {
		Mission(3);
		GameObject front = Tagged("EnemyTank").First(t => t.transform.position.x == 0);
		AiTankBehaviour ai = front.GetComponent<AiTankBehaviour>();
		Transform bar = ai.myHealthbar.transform;
		// No shell is fired before the reload time has passed.
		Run("TankShoot");
		Assert.Equal(0, Count("TankShell(Clone)"));
		Run("wait 1", "TankShoot", "wait 1");
		// Each cannon hit takes 48: the first hit leaves 52, and the bar's x scale follows health
		// over 10, so 52 gives 5.2.
		Assert.Equal(52, ai.pd);
		Assert.Equal(5.2f, bar.localScale.x, 3);
		Assert.Equal(Color.white, bar.renderer.material.color);
		Run("TankShoot", "wait 1");
		// A second hit leaves 4, which turns the bar red and shows every smoke object.
		Assert.Equal(4, ai.pd);
		Assert.Equal(Color.red, bar.renderer.material.color);
		Assert.True(ai.smoke.All(s => s.activeSelf));
		Run("TankShoot", "wait 1");
		Assert.Equal(3, GameManager.childcount);
		// The third hit destroys the tank, so 3 of mission 3's 4 enemies are left and the battery
		// bar reads 3 / 4 = 0.75.
		Assert.Equal(0.75f, gm.myBattery.fillAmount, 3);
		Run("skip");
		Assert.False(front.activeSelf);
		// The destroyed tank leaves exactly one wreck object.
		Assert.Equal(1, Tagged("Untagged").Count(g => g.GetComponent<AiTankDesroy>() != null));
		MoveAiTank mover = Tagged("moveEnemyTank")[0].GetComponent<MoveAiTank>();
		// The moving tank starts off the turret's line, so the turret is dragged round to face it
		// first; one hit leaves it 60.
		Aim(mover.gameObject);
		Run("TankShoot", "wait 1");
		Assert.Equal(60, mover.pd);
	}

	[Fact]
	public void MissileFiresOnceAReloadAndTakes100 () {
		Mission(2);
		AiTankBehaviour front = Tagged("EnemyTank").First(t => t.transform.position.x == 0).GetComponent<AiTankBehaviour>();
		Run("MissileShoot");
		// A missile shot before the reload time has passed plays no animation.
		Assert.False(Tank.animation.IsPlaying("Take 001"));
		Run("wait 5", "MissileShoot");
		Assert.True(Tank.animation.IsPlaying("Take 001"));
		// Pressing again right after a shot fires nothing more, so only one missile is in flight.
		Run("MissileShoot", "wait 1.1");
		Assert.Equal(1, Count("Missile(Clone)"));
		Run("wait 2");
		// One missile takes the front tank's full 100, which leaves 2 of mission 2's 3 enemies.
		Assert.Equal(0, front.pd);
		Assert.Equal(2, GameManager.childcount);
		Assert.True(Tank.animation.IsPlaying("Take 002"));
	}

	[Fact]
	public void MachineGunFiresUntilReleased () {
		Mission(2);
		AiTankBehaviour front = Tagged("EnemyTank").First(t => t.transform.position.x == 0).GetComponent<AiTankBehaviour>();
		Run("BulletShootPress", "wait 1");
		Assert.True(Count("GunShell(Clone)") > 0);
		Run("BulletShootRelease", "wait 1");
		float left = front.pd;
		// Each bullet takes a whole number of points, and a second of fire takes between 1 and 10
		// in all.
		Assert.InRange(left, 90, 99);
		Assert.Equal(0, left % 1);
		// After release no more damage arrives, and every bullet is gone within a second.
		Run("wait 1");
		Assert.Equal(left, front.pd);
		Assert.Equal(0, Count("GunShell(Clone)"));
	}

	[Fact]
	public void DragAimsTurretBarrelAndFirstPersonGun () {
		Mission(2);
		CameraController cc = Tank.GetComponent<CameraController>();
		// A drag of 1 across turns the turret 20 degrees to the tank's right; Play.Aim uses the
		// same 20 degrees a unit.
		Run("skip", "drag 1 0");
		Assert.Equal(20, Vector3.Angle(gm.mytank.transform.forward, cc.turret.forward), 0);
		Assert.True(Vector3.Dot(cc.turret.forward, gm.mytank.transform.right) > 0);
		Run("drag 0 1");
		Assert.True(cc.carron.forward.y > 0.1f);
		// The barrel's tilt stops at a limit in each direction, so two large drags leave its
		// rotation's x inside a narrow band just past the limit.
		Run("drag 0 5", "drag 0 5");
		Assert.InRange(cc.carron.localRotation.x, -0.1f - 0.02f, -0.1f);
		Run("drag 0 -5", "drag 0 -5");
		Assert.InRange(cc.carron.localRotation.x, 0.03f, 0.03f + 0.02f);

		Mission(1);
		FPSController fps = gm.fps.GetComponent<FPSController>();
		Run("skip", "drag 10 0");
		Assert.Equal(90, Vector3.Angle(gm.fps.transform.forward, fps.gun_H.forward), 1);
		Run("drag 0 10");
		Assert.Equal(30, Vector3.Angle(fps.gun_H.forward, fps.gun_V.forward), 1);
		Run("drag 0 -10");
		Assert.Equal(10, Vector3.Angle(fps.gun_H.forward, fps.gun_V.forward), 1);
		// The first texture drawn each frame moves left while the gun fires, so its smallest x
		// over 8 frames falls below the resting value.
		float tick = GUI.drawn[0].Key.x;
		Run("BulletShootPress");
		float widest = tick;
		for (int i = 0; i < 8; i++) {
			Run("frame");
			widest = System.Math.Min(widest, GUI.drawn[0].Key.x);
		}
		Assert.True(widest < tick);
	}

	[Fact]
	public void EnemiesTurnFireHitAndDrive () {
		Mission(3);
		AiTankBehaviour ai = Tagged("EnemyTank").First(t => t.transform.position.x == 0).GetComponent<AiTankBehaviour>();
		// The enemy turret is turned 30 degrees off the player, who stands at the origin; one
		// second later it must be more than 10 degrees closer.
		ai.Turret.Rotate(Vector3.up, 30);
		float off = Vector3.Angle(ai.Turret.forward, -ai.transform.position);
		Run("skip", "wait 1");
		Assert.True(Vector3.Angle(ai.Turret.forward, -ai.transform.position) < off - 10);
		Tank.mytankHealth = 1;
		float shake = 0;
		// Health is set to 1 so each hit shows as a drop of 0.15. The loop stops at the first
		// frame with a hit, and the count of hits is checked to be a whole number of at least one.
		for (int i = 0; i < 300 && Tank.mytankHealth == 1; i++) {
			Run("frame");
			shake = Camera.main.GetComponent<CameraShake>().shake;
		}
		// Two tanks may hit in the same frame.
		float hits = (1 - Tank.mytankHealth) / 0.15f;
		Assert.True(hits > 0.99f && System.Math.Abs(hits - System.Math.Round(hits)) < 0.001f);
		Assert.True(shake > 0);
		// Once the shake ends the camera is back at its place behind the gun.
		for (int i = 0; i < 30 && Camera.main.GetComponent<CameraShake>().shake != 0; i++) Run("frame");
		// Once the shake has ended, the camera's local position must be back within 0.001 of (0,
		// 3, -8).
		Assert.True(Vector3.Distance(new Vector3(0, 3, -8), Camera.main.transform.localPosition) < 0.001f);
		Tank.mytankHealth = 1000;
		MoveAiTank mover = Tagged("moveEnemyTank")[0].GetComponent<MoveAiTank>();
		Vector3 start = mover.transform.position;
		// The moving tank reaches within 5 units of its second waypoint in 15 seconds, then stays
		// still and has its shell flag set.
		Run("wait 15");
		Assert.True(Vector3.Distance(mover.transform.position, mover.wayPoints[1].position) < 5);
		Vector3 end = mover.transform.position;
		Run("wait 2");
		Assert.Equal(end, mover.transform.position);
		Assert.NotEqual(start, end);
		Assert.True(Private<bool>(mover, "Isaitankshell"));
	}

	[Fact]
	public void SoldiersRunAndFallToTheGun () {
		Mission(1);
		CharacterController soldier = Tagged("character").Select(s => s.GetComponent<CharacterController>()).First(s => s.transform.position.x == 0);
		Animator animator = soldier.GetComponent<Animator>();
		// Firing does not make the soldier run by itself.
		Run("skip", "BulletShootPress");
		Assert.True(animator.enabled);
		Assert.False(animator.GetBool("IsRun"));
		var seen = new System.Collections.Generic.List<float> { soldier.pd };
		for (int i = 0; i < 45; i++) {
			Run("frame");
			if (soldier.pd != seen.Last()) seen.Add(soldier.pd);
		}
		Assert.True(Tagged("character").All(s => s.GetComponent<Animator>().GetBool(s.GetComponent<CharacterController>().pd > 0 ? "IsRun" : "IsDeath")));
		// Each bullet hit takes 27, so four hits go from 100 to 0 and the fifth value is the
		// death.
		Assert.Equal(new float[] { 100, 73, 46, 19, 0 }, seen);
		Assert.Equal(2, GameManager.childcount);
		Assert.True(animator.GetBool("IsDeath"));
		// One standing 23 units off, between where two frames' moves of a shell end, is hit too.
		Tagged("character").First(s => s.GetComponent<CharacterController>().pd > 0).transform.position = new Vector3(0, 1.5f, 23);
		Run("wait 1.5");
		Assert.Equal(1, GameManager.childcount);
	}

	static void Win () {
		// skip ends the intro, KillAll removes every enemy, and 5.5 seconds is past the 5.2 by
		// which the test below sees the win panel.
		Run("skip");
		KillAll();
		Run("wait 5.5");
	}

	[Fact]
	public void WinShowsCompleteSavesUpwardAndMovesOn () {
		Mission(2);
		PlayerPrefs.SetInt("HijackLevel", 1);
		Run("skip");
		KillAll();
		Run("wait 4.8");
		// The win panel shows between 4.8 and 5.2 seconds after the last kill.
		Assert.False(gm.missionCom.activeSelf);
		Run("wait 0.4");
		Assert.True(gm.missionCom.activeSelf);
		// Saved progress rises from 1 to 2 on winning mission 2, but a saved 4 stays 4 after
		// winning mission 3, so progress is never lowered.
		Assert.Equal(2, PlayerPrefs.GetInt("HijackLevel"));
		Run("NextLevel");
		Assert.Equal(3, GlobalInfo.levelnumber);
		Assert.True(gm.Mission[2].activeSelf);
		PlayerPrefs.SetInt("HijackLevel", 4);
		Win();
		Assert.True(gm.missionCom.activeSelf);
		Assert.Equal(4, PlayerPrefs.GetInt("HijackLevel"));

		Mission(4);
		Win();
		Run("Replay");
		Assert.Equal(4, GlobalInfo.levelnumber);
		Assert.True(gm.Mission[3].activeSelf);

		Mission(5);
		Win();
		// The last mission shows the game-complete panel in place of the mission-complete one, and
		// Replay stays on level 5.
		Assert.True(gm.complete.activeSelf);
		Assert.False(gm.missionCom.activeSelf);
		Run("Replay");
		Assert.Equal(5, GlobalInfo.levelnumber);
	}

	[Fact]
	public void LossStopsTimeAndLeavesOneWreck () {
		Mission(2);
		Run("skip");
		Tank.mytankHealth = 0;
		Run("wait 1");
		// Losing slows time at first, leaves one wreck, takes the camera off the tank and has it
		// follow. After 3 more seconds time stops and the fail panel shows.
		Assert.InRange(Time.timeScale, 0.01f, 0.9f);
		Assert.False(gm.mytank.activeSelf);
		Assert.Equal(1, Count("MyTankWreck(Clone)"));
		Assert.Null(Camera.main.transform.parent);
		Assert.True(Camera.main.GetComponent<SmoothFollow>().enabled);
		Run("wait 3");
		Assert.Equal(0, Time.timeScale);
		Assert.True(gm.missionFail.activeSelf);
		Assert.Equal(1, Count("MyTankWreck(Clone)"));

		Mission(1);
		Run("skip");
		Tank.mytankHealth = 0;
		Run("wait 4");
		Assert.True(gm.missionFail.activeSelf);
		// In the first-person level a loss leaves no wreck.
		Assert.Equal(0, Count("MyTankWreck(Clone)"));
	}

	[Fact]
	public void PauseResumeAndHome () {
		Mission(2);
		Run("skip", "Pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(gm.pauseMenu.activeSelf);
		Assert.False(gm.ingame.activeSelf);
		Assert.Null(GameObject.Find("Controller"));
		string time = gm.timelabel.text;
		Run("wait 2");
		// With time stopped, the timer label does not change while paused.
		Assert.Equal(time, gm.timelabel.text);
		Run("Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.False(gm.pauseMenu.activeSelf);
		Assert.True(gm.ingame.activeSelf && GameObject.Find("Controller") != null && gm.mytank.GetComponent<RadarSystem>().enabled);
		Run("Pause", "returnHome");
		Assert.Equal("MainMenu", Host.scene);
		// Going home from pause sets time back to running.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ReinforcementsShowAtTheirCounts () {
		Mission(4);
		Run("skip");
		// Mission 4's second wave shows only when the count drops from 4 to 3.
		KillAll(() => GameManager.childcount == 4);
		Assert.False(gm.mFourSecondtanks.activeSelf);
		KillAll(() => GameManager.childcount == 3);
		Assert.True(gm.mFourSecondtanks.activeSelf);

		Mission(5);
		Run("skip");
		GameObject[] waves = { gm.mFiveSecondtanks, gm.mFivethirdtanks, gm.mFivefourthtanks };
		for (int i = 0; i < 3; i++) {
			// Mission 5 starts with 10 enemies. Each wave is still hidden at 9, 7 and 5 left and
			// shows at 8, 6 and 4.
			KillAll(() => GameManager.childcount == 9 - 2 * i);
			Assert.False(waves[i].activeSelf);
			KillAll(() => GameManager.childcount == 8 - 2 * i);
			Assert.True(waves[i].activeSelf);
		}
	}

	[Fact]
	public void RadarDrawsEnemiesWhilePlayRuns () {
		Mission(2);
		Run("frame");
		Assert.DoesNotContain(GUI.drawn, d => d.Value.name == "Blip");
		Run("skip", "frame");
		// Mission 2's 3 enemies give 3 blips once play runs, and none while paused.
		Assert.Equal(3, GUI.drawn.Count(d => d.Value.name == "Blip"));
		Run("Pause");
		Assert.DoesNotContain(GUI.drawn, d => d.Value.name == "Blip");
	}

	[Fact]
	public void DisableSoundSilencesTheBriefing () {
		Mission(3);
		Run("DisableSound");
		Assert.False(gm.briefingLabel[2].GetComponent<AudioSource>().enabled);
		// Only the current level's briefing is silenced; level 3 uses index 2, while index 1 keeps
		// its sound.
		Assert.True(gm.briefingLabel[1].GetComponent<AudioSource>().enabled);
	}

	[Fact]
	public void ViewportFollowsItsAnchors () {
		Mission(2);
		UIViewport viewport = GameObject.Find("ViewportCamera").GetComponent<UIViewport>();
		Rect before = viewport.camera.rect;
		// Moving the top-left anchor 1 unit left widens the camera rect and moves it left, leaves
		// its y as it was, and keeps the orthographic size equal to the rect's height.
		viewport.topLeft.localPosition = viewport.topLeft.localPosition - new Vector3(1, 0, 0);
		Run("frame");
		Rect after = viewport.camera.rect;
		Assert.True(after.x < before.x && after.width > before.width);
		Assert.Equal(before.y, after.y, 4);
		Assert.Equal(after.height, viewport.camera.orthographicSize, 4);
	}
}
