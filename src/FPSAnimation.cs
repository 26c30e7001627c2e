using UnityEngine;

public class FPSAnimation : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(GlobalScripts.GlobalInfo.isgunshell){
			animation.CrossFade("Fire");
			// The clip speed is reapplied at six times normal every frame the gun fires.
			animation["Fire"].speed = 6f;
		}
	}
}
