/*
 * Launches the player's missile when GlobalInfo.ismshell is raised: Update clears the flag, keeps
 * the tank's current aim point and plays the launch clip, and a coroutine waits for the clip's
 * length, spawns the effect and a missile aimed at that point, shakes the camera, and plays the
 * second clip a second later.
 */
using UnityEngine;
using System.Collections;
using GlobalScripts;

public class MissileController : MonoBehaviour {
	public GameObject shellpos;
	public GameObject MissilePrefab;
	public GameObject misslepar;
	/// <summary>
	/// Each new missile reads this once in its Start as its target.
	/// </summary>
	public Vector3 realpos;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		

		if(GlobalInfo.ismshell){
				realpos = GetComponent<MyTankController>().realAimPos;
				animation.CrossFade("Take 001");
				StartCoroutine(missilelaunch());
				GlobalInfo.ismshell = false;
		}

	}
	
	IEnumerator missilelaunch(){
		yield return new WaitForSeconds(animation["Take 001"].length);
		Instantiate(misslepar,shellpos.transform.position,shellpos.transform.rotation);
		GameObject tankshell = Instantiate(MissilePrefab,shellpos.transform.position,shellpos.transform.rotation) as GameObject;
		Camera.main.transform.GetComponent<CameraShake>().shake = 0.015f;
		tankshell.transform.LookAt (realpos);
		StartCoroutine(missiledone());
	}
	IEnumerator missiledone(){
		yield return new WaitForSeconds(1);
		animation.CrossFade("Take 002");
	}
}
