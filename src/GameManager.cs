/*
 * Runs one mission of the battle scene. Start reads GlobalInfo.levelnumber, turns on that
 * mission's objects, loads its enemy count into the static childcount and its time limit, and
 * starts coroutines that show a briefing label and later hand control to the player by setting
 * isstart. Update drains the cannon cooldown, activates extra enemy groups as childcount falls,
 * and shows the complete or failed screen once childcount reaches zero or health or time runs out,
 * then draws the countdown. Enemy tanks lower childcount through HealthFunc, and UI buttons call
 * the public methods, which pass shot and pause requests on through GlobalInfo flags.
 */
using UnityEngine;
using System.Collections;
using GlobalScripts;

public class GameManager : MonoBehaviour {
	public GameObject Lisenter;
	public UISprite firebutton;
	public UISprite firebutton1;
	public GameObject artfirebutton;
	public GameObject missilefirebutton;
	public GameObject myhealthbar;
	public GameObject mybatterybar;
	public GameObject mCamera;
	public GameObject fps;
	public UISprite myHealth;
	public UISprite myBattery;
	/// <summary>
	/// True when the cannon cooldown has finished; Update drains firebutton while it is false, and
	/// TankShoot fires only when it is true.
	/// </summary>
	bool isgrenadeshell = false;
	/// <summary>
	/// Same pattern for the missile: FixedUpdate drains firebutton1 until this turns true, and
	/// MissileShoot clears it again.
	/// </summary>
	bool ismissileshell = false;
	public GameObject mytank;
	private Transform tankpos;
	/// <summary>
	/// Player spawn points for missions 2 to 5, indexed by mission number minus 2; mission 1 uses
	/// none.
	/// </summary>
	public Transform[] mytankpos;
	public GameObject[] Mission;
	public GameObject ingame;
	public GameObject missionCom;
	public GameObject complete;
	public GameObject missionFail;
	public GameObject pauseMenu;
	GameObject Tcontroller;
	public GameObject Tcontroller1;
	private int levelnumber;
	public UILabel timelabel;
	private float secTime;
	/// <summary>
	/// Enemy count per mission, indexed by mission number minus 1; Start copies it into childcount,
	/// so the win screen waits for that many HealthFunc kills.
	/// </summary>
	public int[] MissionNumber;
	/// <summary>
	/// Set by skip or by the briefing coroutines; until then the countdown does not run and
	/// MoveAiTank.Update returns at once.
	/// </summary>
	public bool isstart = false;
	/// <summary>
	/// Seconds of scaled game time between the last enemy dying and the win screen appearing.
	/// </summary>
	private float completeTime = 5f;
	/// <summary>
	/// Cleared by whichever end branch runs first, so the level advance and save happen once
	/// although the branch runs every frame afterwards.
	/// </summary>
	private bool admobflag = true;
	private bool admobflag1 = true;
	bool isnextlevel = false;
	public GameObject mainNGUIcamera;
	public Camera NGUIcamera;
	public GameObject[] briefingLabel;
	public GameObject ACamera;
	public GameObject briefingcamera;
	/// <summary>
	/// Lets the player's wreck be spawned once although the failure branch runs every frame.
	/// </summary>
	bool istankdes =true;

	//4
	public GameObject mFourSecondtanks;

	//5
	public GameObject mFiveSecondtanks;
	public GameObject mFivethirdtanks;
	public GameObject mFivefourthtanks;

	public GameObject mytankdestroypar;
	public GameObject mytankdestroy;


	/// <summary>
	/// Enemies still alive. Static so enemy tanks can decrement it from HealthFunc; the win check
	/// and the extra-group triggers in Update compare against it.
	/// </summary>
	public static int childcount = 0;
	// Use this for initialization
	void Start () {
		// Published so enemy tanks can read isstart through GameManager.instance.
		instance = this;
		if (GlobalScripts.GlobalInfo.isSound) {
			// During the briefing the audio listener sits at the UI camera; skip or the coroutines
			// later move it onto the main camera.
			Lisenter.transform.position = mainNGUIcamera.transform.position;
		}
		// Static flags survive scene loads, so they are reset here to keep a reload from
		// inheriting the previous mission's pause or camera state.
		GlobalInfo.bbbb=false;
		GlobalInfo.isStartlauch = false;
		GlobalInfo.targetposdefault = true;
		GlobalInfo.istankaim = true;
		GlobalInfo.cameraTrans = false;
		GlobalInfo.cameraFlag = false;
		GlobalInfo.isPause = false;
		// Local copy of the mission; GlobalInfo.levelnumber is advanced on a win but this value
		// stays on the mission being played.
		levelnumber = GlobalInfo.levelnumber;
		// GameObject.Find only returns active objects, so this lookup has to happen before the
		// controller is hidden below.
		Tcontroller = GameObject.Find("Controller");
		// Mission 1 plays differently: the tank is hidden, a separate controller and the fps
		// object are used, the missile and artillery buttons and both bars are off, and the
		// handover waits 18 s instead of 15 s.
		if(levelnumber ==1){
			Mission[0].SetActive(true);
			mytank.SetActive(false);
			Tcontroller1.SetActive(true);
			Tcontroller.SetActive(false);
			artfirebutton.SetActive(false);
			missilefirebutton.SetActive(false);
			mybatterybar.SetActive(false);
			myhealthbar.SetActive(false);
			ACamera.SetActive(true);
			StartCoroutine(actionLabel(0));
			StartCoroutine(ActionCamera1());
			childcount = MissionNumber[0];
			secTime = 25f;

		}else if(levelnumber ==2){
			Mission[1].SetActive(true);
			Tcontroller.SetActive(false);
			StartCoroutine(actionLabel(1));
			StartCoroutine(ActionCamera());
			tankpos = mytankpos[0];
			childcount = MissionNumber[1];
			secTime = 180f;
		}else if(levelnumber ==3){
			Mission[2].SetActive(true);
			StartCoroutine(actionLabel(2));
			Tcontroller.SetActive(false);
			StartCoroutine(ActionCamera());
			tankpos = mytankpos[1];
			childcount = MissionNumber[2];
			secTime = 180f;
		}else if(levelnumber == 4){
			Mission[3].SetActive(true);
			StartCoroutine(actionLabel(3));
			Tcontroller.SetActive(false);
			StartCoroutine(ActionCamera());
			tankpos = mytankpos[2];
			childcount = MissionNumber[3];
			secTime = 240f;
		}else if(levelnumber == 5){		
			Mission[4].SetActive(true);
			Tcontroller.SetActive(false);
			StartCoroutine(actionLabel(4));
			StartCoroutine(ActionCamera());
			tankpos = mytankpos[3];
			childcount = MissionNumber[4];
			secTime = 300f;
		}
		// Only missions 2 to 5 have a spawn point; the main camera is turned to match the tank so
		// the view starts facing the same way.
		if(levelnumber !=1){
			mytank.transform.position = tankpos.position;
			mytank.transform.rotation = tankpos.rotation;
			Camera.main.transform.rotation = mytank.transform.rotation;
		}
		// Share of the battery bar per enemy, e.g. MissionNumber 4 gives 0.25, and with 3 enemies
		// left the bar reads 0.25 * 3 = 0.75.
		enemyblood =1f/childcount;
	}
	float enemyblood =0;
	// Update is called once per frame
	void Update () {
		// The cannon cooldown is counted in frames: from a full fill, 0.033 per frame empties it
		// after 31 frames, about half a second at 60 fps.
		if (!isgrenadeshell) {
			firebutton.fillAmount -= 0.033f;
			if (firebutton.fillAmount <= 0)
			{
				firebutton.fillAmount = 0;
				isgrenadeshell = true;
			}
		}
		// Mission 1 branch: the same win and fail logic as below, but it hides Tcontroller1 and
		// leaves the radar, camera and tank wreck alone.
		if(levelnumber == 1){
			if (childcount == 0) {
				ingame.SetActive (false);
				Tcontroller1.SetActive (false);
				GlobalInfo.cameraFlag = false;
				GlobalInfo.istankaim = false;
				GlobalInfo.istankshell = false;
				GlobalInfo.isgunshell = false;
				// completeTime only counts down while childcount is zero, so the win screen
				// appears 5 s after the last kill.
				if (completeTime < 0) {
					if (admobflag) {
						if (GlobalScripts.GlobalInfo.isSound) {
							Lisenter.transform.position = mainNGUIcamera.transform.position;
						}
						// Advance to the next mission; past 5 it is clamped and the final screen
						// shows instead of the mission-complete one.
						GlobalInfo.levelnumber++;
						if (GlobalInfo.levelnumber <= 5) {
							missionCom.SetActive (true);
						} else {
							GlobalInfo.levelnumber=5;
							complete.SetActive (true);
						}
						// Winning mission 3 makes levelnumber 4; if 4 exceeds the stored
						// HijackLevel, 3 is saved.
						if (GlobalInfo.levelnumber >PlayerPrefs.GetInt("HijackLevel")) {
							PlayerPrefs.SetInt("HijackLevel",GlobalInfo.levelnumber-1);
						}
						isnextlevel=true;
						admobflag=false;
					}
					// Returning skips the HUD and timer updates for the rest of the frame once the
					// mission is won.
					return;
				} else {
					completeTime -= Time.deltaTime;
				}
			}
			// secTime is clamped to exactly 0 at the end of Update, so the equality check catches
			// a timeout.
			if (myHealth.fillAmount == 0|| secTime == 0){
				ingame.SetActive (false);
				Tcontroller1.SetActive (false);
				GlobalInfo.istankaim = false;
				GlobalInfo.istankshell = false;
				GlobalInfo.isgunshell = false;
				GlobalInfo.cameraFlag = false;
				GlobalInfo.isPause = true;
				// Slow-motion ending: Time.deltaTime is itself scaled, so subtracting it shrinks
				// timeScale by about 1.7% per frame at 60 fps, taking roughly 137 frames (about
				// 2.3 s) to fall below 0.1, after which the game freezes and shows the failure
				// screen.
				if (Time.timeScale < 0.1f) {
					if (admobflag) {
						GameObject.Find("Admob");
						admobflag = false;
					}
					Time.timeScale = 0;
					missionFail.SetActive (true);
					if (GlobalScripts.GlobalInfo.isSound) {
						Lisenter.transform.position = mainNGUIcamera.transform.position;
					}
				} else {
					Time.timeScale -= Time.deltaTime;
				}
			}
		}else{
			// Extra enemy groups appear as the count falls: mission 4 at 3 remaining, mission 5 at
			// 8, 6 and 4.
			if(levelnumber == 4){
				if(childcount == 3){
					mFourSecondtanks.SetActive(true);
				}
			}else if(levelnumber == 5){
				if(childcount == 8){
					mFiveSecondtanks.SetActive(true);
				}else if(childcount == 6){
					mFivethirdtanks.SetActive(true);
				}else if(childcount==4){
					mFivefourthtanks.SetActive(true);
				}

			}
			if (childcount == 0) {
				ingame.SetActive (false);
				Tcontroller.SetActive (false);
				mytank.transform.GetComponent<RadarSystem>().enabled = false;
				GlobalInfo.cameraFlag = false;
				GlobalInfo.istankaim = false;
				GlobalInfo.istankshell = false;
				GlobalInfo.isgunshell = false;
				if (completeTime < 0) {
					if (admobflag) {
						if (GlobalScripts.GlobalInfo.isSound) {
							Lisenter.transform.position = mainNGUIcamera.transform.position;
						}
						GlobalInfo.levelnumber++;
						if (GlobalInfo.levelnumber <= 5) {
							missionCom.SetActive (true);
						} else {
							GlobalInfo.levelnumber=5;
							complete.SetActive (true);
						}
						if (GlobalInfo.levelnumber >PlayerPrefs.GetInt("HijackLevel")) {
							PlayerPrefs.SetInt("HijackLevel",GlobalInfo.levelnumber-1);
						}
						isnextlevel=true;
						admobflag=false;
					}
					return;
				} else {
					completeTime -= Time.deltaTime;
				}
			}
		
			if (myHealth.fillAmount == 0|| secTime == 0){
				ingame.SetActive (false);
				Tcontroller.SetActive (false);
				GlobalInfo.istankaim = false;
				GlobalInfo.istankshell = false;
				GlobalInfo.isgunshell = false;
				GlobalInfo.cameraFlag = false;
				GlobalInfo.isPause = true;
				mytank.transform.GetComponent<RadarSystem>().enabled = false;
				// The camera is detached before the tank is hidden, and SmoothFollow is switched
				// on in its place.
				Camera.main.transform.parent = null;
				Camera.main.transform.GetComponent<SmoothFollow>().enabled=true;
				mytank.SetActive(false);
				if(istankdes){
				Instantiate(mytankdestroy,mytank.transform.position+new Vector3(0,2,0),mytank.transform.rotation);
					istankdes=false;
				}
				if (Time.timeScale < 0.1f) {
					if (admobflag) {
						admobflag = false;
					}
					Time.timeScale = 0;
					missionFail.SetActive (true);
					if (GlobalScripts.GlobalInfo.isSound) {
						Lisenter.transform.position = mainNGUIcamera.transform.position;
					}
				} else {
					Time.timeScale -= Time.deltaTime;
				}
			}
		}

		// Refreshed from the tank every frame; on a timeout the block below forces it back to 0
		// afterwards.
		myHealth.fillAmount = mytank.transform.GetComponent<MyTankController>().mytankHealth;
		myBattery.fillAmount = enemyblood*childcount;
		if (isstart) {
			secTime -= Time.deltaTime;
		} 
		if (secTime <= 0) {
			secTime=0;
			myHealth.fillAmount = 0f;
		}
		// Format as mm:ss with zero padding, e.g. secTime 185.7 gives s = 185, then m = 3 and s =
		// 5, and the label 03:05.
		int s = Mathf.FloorToInt (secTime);
		int m = s / 60;
		s %= 60;

		if (m < 10) {
			if (s >= 10) {
				timelabel.text = "0" + m.ToString () + ":" + s.ToString ();
			} else {
				timelabel.text = "0" + m.ToString () + ":0" + s.ToString ();
			}
		} else {
			if (s >= 10) {
				timelabel.text = m.ToString () + ":" + s.ToString ();
			} else {
				timelabel.text = m.ToString () + ":0" + s.ToString ();
			}
		}
	}
	/// <summary>
	/// Missile cooldown runs per physics step: at 0.004 a step it empties after about 250 steps, 5
	/// s at Unity's default 0.02 s fixed timestep.
	/// </summary>
	void FixedUpdate(){
		if (!ismissileshell) {
			firebutton1.fillAmount -= 0.004f;
			if (firebutton1.fillAmount <= 0)
			{
				firebutton1.fillAmount = 0;
				ismissileshell = true;
			}
		}
	}

	/// <summary>
	/// Reloads the battle scene, whose Start reads the GlobalInfo.levelnumber advanced by the win;
	/// the static shot flags are cleared so they do not carry over, and timeScale is restored from
	/// the 0 left by pause or failure.
	/// </summary>
	public void NextLevel(){
		GlobalInfo.istankaim = false;
		GlobalInfo.istankshell = false;
		GlobalInfo.isgunshell = false;
		Time.timeScale = 1f;
		Application.LoadLevel("BattleField");
	}
	
	public void Replay(){
		// After a win, GlobalInfo.levelnumber has already moved to the next mission, so it is stepped
		// back to replay the same one. After mission 5 it was clamped and is left unchanged.
		if(isnextlevel&&levelnumber !=5){
			GlobalInfo.levelnumber--;
		}
		GlobalInfo.istankaim = false;
		GlobalInfo.istankshell = false;
		GlobalInfo.isgunshell = false;
		Time.timeScale = 1f;
		Application.LoadLevel("BattleField");
	}

	/// <summary>
	/// Undoes Pause and shows the on-screen controller that matches the current mission type.
	/// </summary>
	public void Resume(){
		GlobalInfo.isPause = false;
		if (GlobalScripts.GlobalInfo.isSound) {
			Lisenter.transform.position = Camera.main.transform.position;
		}
		Time.timeScale = 1f;
		GlobalInfo.istankaim = true;		
		mytank.transform.GetComponent<RadarSystem>().enabled = true;
		pauseMenu.SetActive (false);
		ingame.SetActive (true);
		if (levelnumber != 1) {
			Tcontroller.SetActive (true);
		} else {
			Tcontroller1.SetActive (true);
		}
	}
	/// <summary>
	/// Freezes the game with timeScale 0, drops aiming and any pending shot request, and swaps the
	/// in-game UI for the pause menu.
	/// </summary>
	public void Pause(){
		GlobalInfo.isPause = true;
		if (GlobalScripts.GlobalInfo.isSound) {
			Lisenter.transform.position = mainNGUIcamera.transform.position;
		}
		admobflag1 = true;
		if (admobflag1) {
			admobflag1=false;
		}
		Time.timeScale = 0;
		GlobalInfo.istankaim = false;
		GlobalInfo.istankshell = false;
		GlobalInfo.isgunshell = false;
		mytank.transform.GetComponent<RadarSystem>().enabled = false;
		ingame.SetActive (false);
		if (levelnumber != 1) {
			Tcontroller.SetActive (false);
		} else {
			Tcontroller1.SetActive (false);
		}
		pauseMenu.SetActive (true);		
	}
	public void returnHome(){
		Time.timeScale = 1f;
		Application.LoadLevel("MainMenu");
	}

	/// <summary>
	/// Press and release pair: isgunshell stays true for as long as the button is held.
	/// </summary>
	public void BulletShootPress(){
		GlobalInfo.isgunshell = true;
	}
	public void BulletShootRelease(){
		GlobalInfo.isgunshell = false;
	}
	
	/// <summary>
	/// Raises GlobalInfo.ismshell, which MissileController consumes on its next Update, and refills
	/// the sprite so FixedUpdate starts draining it again.
	/// </summary>
	public void MissileShoot(){
		if(ismissileshell){
			GlobalInfo.ismshell = true;
			ismissileshell = false;
			firebutton1.fillAmount = 1;
		}
	}
	/// <summary>
	/// Raises GlobalInfo.istankshell and refills firebutton to restart the frame-based cooldown in
	/// Update.
	/// </summary>
	public void TankShoot(){
		if (isgrenadeshell) {
			GlobalInfo.istankshell = true;
			isgrenadeshell = false;
			firebutton.fillAmount = 1;
		}
	}
	/// <summary>
	/// Performs at once the handover that ActionCamera1 or ActionCamera does after its delay; those
	/// coroutines keep running, so their steps repeat when the wait ends.
	/// </summary>
	public void skip(){
		if (levelnumber == 1) {
			ACamera.SetActive (false);
			mainNGUIcamera.SetActive (true);
			briefingcamera.SetActive (false);
			if (GlobalScripts.GlobalInfo.isSound) {
				Lisenter.transform.position = Camera.main.transform.position;
				Lisenter.transform.parent = Camera.main.transform;
			}
			fps.SetActive (true);
			isstart = true;
		} else {
			Tcontroller.SetActive (true);
			mytank.transform.GetComponent<RadarSystem>().enabled = true;
			mytank.transform.GetComponent<AudioSource>().enabled = true;
			mainNGUIcamera.SetActive (true);
			briefingcamera.SetActive (false);
			if (GlobalScripts.GlobalInfo.isSound) {
				Lisenter.transform.position = Camera.main.transform.position;
				Lisenter.transform.parent = Camera.main.transform;
			}
			GlobalInfo.cameraFlag = true;
			isstart = true;
		}
	}
	/// <summary>
	/// Shows the briefing label at index, which is mission number minus 1, two seconds after load.
	/// </summary>
	IEnumerator actionLabel(int index){
		yield return new WaitForSeconds (2f);
		briefingLabel [index].SetActive (true);
	}
	/// <summary>
	/// Handover for missions 2 to 5 after 15 s of scaled time; setting isstart also starts the
	/// countdown and the enemy tanks.
	/// </summary>
	IEnumerator ActionCamera(){
		yield return new WaitForSeconds (15f);
		Tcontroller.SetActive (true);
		mytank.transform.GetComponent<RadarSystem>().enabled = true;
		mytank.transform.GetComponent<AudioSource>().enabled = true;
		mainNGUIcamera.SetActive (true);
		briefingcamera.SetActive (false);
		if (GlobalScripts.GlobalInfo.isSound) {
			Lisenter.transform.position = Camera.main.transform.position;
			Lisenter.transform.parent = Camera.main.transform;
		}
		GlobalInfo.cameraFlag = true;
		isstart = true;
	}
	IEnumerator ActionCamera1(){
		yield return new WaitForSeconds (18f);
		ACamera.SetActive (false);
		mainNGUIcamera.SetActive (true);
		briefingcamera.SetActive (false);
		if (GlobalScripts.GlobalInfo.isSound) {
			Lisenter.transform.position = Camera.main.transform.position;
			Lisenter.transform.parent = Camera.main.transform;
		}
		fps.SetActive (true);
		isstart = true;
	}
	/// <summary>
	/// Mutes the current mission's briefing label, indexed by mission number minus 1.
	/// </summary>
	public void DisableSound(){
		briefingLabel [levelnumber-1].GetComponent<AudioSource>().enabled = false;
	}

	public static GameManager instance;
}
