/*
 * Drives an artillery shell forward at 70 units per second and destroys it on its first collision
 * or after three seconds. A hit on an object tagged "mytank" shakes the main camera, takes 0.15
 * off that tank's health and spawns its effect. Any other hit spawns a different effect.
 */
using UnityEngine;
using System.Collections;

public class ArtilleryShellBeahviour : MonoBehaviour {
	public GameObject artilleryshellpar;
	public GameObject otherpar;
	// Use this for initialization
	void Start () {
		StartCoroutine (FinalizeParticle ());
	}
	
	// Update is called once per frame
	void Update () {
		// Velocity is overwritten every frame, which cancels any slowing from gravity or contacts.
		rigidbody.velocity = transform.forward * 70f;
	}

	void OnCollisionEnter (Collision col){
		if (col.gameObject.tag=="mytank") {
			Camera.main.transform.GetComponent<CameraShake>().shake=0.05f;
			col.gameObject.transform.GetComponent<MyTankController>().mytankHealth-=0.15f;
			Instantiate (artilleryshellpar, col.contacts[0].point, Quaternion.identity);
			

			Destroy(gameObject);
		} else {
			Instantiate (otherpar, col.contacts[0].point, Quaternion.identity);
			Destroy(gameObject);
		
		}

	}
	IEnumerator FinalizeParticle(){

		yield return new WaitForSeconds (3f);
		Destroy (gameObject);
	}
}
