using UnityEngine;

/// <summary>
/// World-space health bar over an enemy tank. It faces the player and its width follows the
/// parent's pd.
/// </summary>
public class MoveEnemyTankHealth : MonoBehaviour {
	private MoveAiTank mat;
	private Transform playerPos;
	float health ;
	// Use this for initialization
	void Start () {
		GameObject player = GameObject.FindWithTag("mytank");
		playerPos = player.transform;
	
		mat = transform.parent.transform.GetComponent<MoveAiTank>();
	}
	
	// Update is called once per frame
	void Update () {
		// Maps pd 0–100 to an x scale of 0–10, e.g. pd 40 gives 4.
		health =10* mat.pd/100;
		transform.LookAt(playerPos,Vector3.up);
		transform.localScale = new Vector3(health,0.7f,0.05f);
		// Red is never reset, as pd never goes back up.
		if(mat.pd<50){
			transform.renderer.material.color = Color.red;
		}
	}
}
