/*
 * Runs the main menu. Start matches the sound and music toggle images to the shared GlobalInfo
 * flags and sets the listener volume. The click handlers switch between the main, exit and
 * level-select panels and flip those flags. Picking a level loads the Loading scene only if that
 * level is unlocked, judged by the saved HijackLevel progress.
 */
using UnityEngine;
using System;

public class GUIController : MonoBehaviour {
	public GameObject MainMenu;
	public GameObject ExitMenu;
	public GameObject LevelSelect;
	public GameObject[] lockImage;
	public GameObject soundf;
	public GameObject soundt;
	public GameObject musicf;
	public GameObject musict;
	// Use this for initialization
	void Start () {
		if(GlobalScripts.GlobalInfo.isSound){
			soundt.SetActive(true);
			soundf.SetActive(false);
			AudioListener.volume = 1;
		}else{
			soundt.SetActive(false);
			soundf.SetActive(true);
			AudioListener.volume = 0;
		}
		if(GlobalScripts.GlobalInfo.isMusic){
			musict.SetActive(true);
			musicf.SetActive(false);
		}else{
			musict.SetActive(false);
			musicf.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame hides the lock images at indices 0 through the saved HijackLevel, so a saved
		// 2 hides indices 0, 1 and 2.
		for(int i=0; i<PlayerPrefs.GetInt("HijackLevel")+1; i++){
			lockImage[i].SetActive(false);
		}
	}
	public void ClickPlay(){
		MainMenu.SetActive(false);
		LevelSelect.SetActive(true);
	}
	public void ClickExit(){
		MainMenu.SetActive(false);
		ExitMenu.SetActive(true);
	}
	public void ClickBack(){
		LevelSelect.SetActive(false);
		MainMenu.SetActive(true);
	}
	public void ClickYes(){
		Application.Quit();
	}
	public void ClickNo(){
		ExitMenu.SetActive(false);
		MainMenu.SetActive(true);
	}
	/// <summary>
	/// Sound is muted globally through AudioListener.volume, not per source.
	/// </summary>
	public void ClickSound(){
		GlobalScripts.GlobalInfo.isSound = !GlobalScripts.GlobalInfo.isSound;
		if(GlobalScripts.GlobalInfo.isSound){
			AudioListener.volume = 1;
			soundt.SetActive(true);
			soundf.SetActive(false);
		}else{
			AudioListener.volume = 0;
			soundt.SetActive(false);
			soundf.SetActive(true);
		}
	}
	public void ClickLevel(UIButton uibutton){
		// The button's name is parsed as the level number, and a name that is not numeric makes
		// Convert throw.
		GlobalScripts.GlobalInfo.levelnumber = System.Convert.ToInt32(uibutton.name);
		// Levels up to one past the saved progress are playable: a saved 2 allows level 3 but not
		// level 4.
		if(PlayerPrefs.GetInt("HijackLevel")+1 >= GlobalScripts.GlobalInfo.levelnumber){
			Application.LoadLevel("Loading");
		}

	}
	/// <summary>
	/// Only the flag and its images change here, and no volume is set.
	/// </summary>
	public void ClickMusic(){
		GlobalScripts.GlobalInfo.isMusic = !GlobalScripts.GlobalInfo.isMusic;
		if(GlobalScripts.GlobalInfo.isMusic){
			musict.SetActive(true);
			musicf.SetActive(false);
		}else{
			musict.SetActive(false);
			musicf.SetActive(true);
		}
	}
	public void ClickMore(){
		Application.OpenURL("https://play.google.com/store/apps/developer?id=IXTAVEX+Games");
	}
	
	public void ClickPrivacy(){
		Application.OpenURL("http://www.ubmtechnologies.example/privacy-policy.php");
	}
	public void ClickRate(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.ubmgames.tank.panzer.hijack.attack");
	}
}
