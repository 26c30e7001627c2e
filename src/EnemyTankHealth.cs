/*
 * Drives an enemy health bar: each frame it takes its width from the parent AiTankBehaviour's pd,
 * turns to face the player tank, and turns red below 50.
 */
using UnityEngine;

public class EnemyTankHealth : MonoBehaviour {
	private AiTankBehaviour atb;
	private Transform playerPos;
	private float health;
	// Use this for initialization
	void Start () {
		GameObject pos = GameObject.FindWithTag("mytank");
		playerPos = pos.transform;
		atb = transform.parent.transform.GetComponent<AiTankBehaviour>();
	}
	
	// Update is called once per frame
	void Update () {
		// Width is a tenth of pd, so pd 100 gives 10 and pd 40 gives 4.
		health = 10f*atb.pd/100f;
		transform.LookAt(playerPos, Vector3.up);
		transform.localScale = new Vector3(health, 0.7f, 0.01f);
		if(atb.pd<50f){
			transform.renderer.material.color = Color.red;
		}
	}
}
