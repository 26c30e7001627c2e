/*
 * Flies a grenade shell forward at 120 units per second and destroys it on its first collision or
 * after three seconds. Tanks tagged as moving take 40 through a HealthFunc message and static ones
 * take 48, but only while their pd is nonzero. Every collision spawns the grenade effect.
 */
using UnityEngine;
using System.Collections;

public class GrenadeShellBehaviour : MonoBehaviour {
	public GameObject grenadepar;

	// Use this for initialization
	void Start () {
		StartCoroutine (FinalizeParticle ());
	}
	
	// Update is called once per frame
	void Update () {
		rigidbody.velocity = transform.forward * 120f;
	}
	
	void OnCollisionEnter (Collision col){
		if (col.gameObject.tag=="moveEnemyTank") {
			// Destroy is deferred to the end of the frame, so the damage and effect lines below
			// still run.
			Destroy(gameObject);
			if (col.gameObject.GetComponent<MoveAiTank>().pd!=0){
				col.gameObject.SendMessage("HealthFunc",40f, SendMessageOptions.DontRequireReceiver);
			}


			Instantiate (grenadepar, col.contacts[0].point, Quaternion.identity);
		} else if (col.gameObject.tag=="EnemyTank"){
			Destroy(gameObject);
			if (col.gameObject.GetComponent<AiTankBehaviour>().pd!=0){
			col.gameObject.SendMessage("HealthFunc",48f, SendMessageOptions.DontRequireReceiver);
			}
			Instantiate (grenadepar, col.contacts[0].point, Quaternion.identity);
		} else {
			Destroy (gameObject);
			// Untagged hits spawn the effect at the shell's own position, not the contact point.
			Instantiate (grenadepar, transform.position, Quaternion.identity);

		}
		
	}
	IEnumerator FinalizeParticle(){
		
		yield return new WaitForSeconds (3f);
		Destroy (gameObject);
	}
}
