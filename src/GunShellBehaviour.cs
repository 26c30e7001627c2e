using UnityEngine;
using System.Collections;

public class GunShellBehaviour : MonoBehaviour {
	public GameObject gunshellpar;
	public GameObject helipar;
	public GameObject armycarshellpar;
	
	// Use this for initialization
	void Start () {
		StartCoroutine (FinalizeParticle ());
	}
	
	// Update is called once per frame
	void Update () {
		// Moves 250 units/s forward in local space and drops 1 unit/s, without using physics
		// velocity.
		float move = 250f*Time.deltaTime;
		transform.Translate(0,-1f*Time.deltaTime,move);
		
		
		RaycastHit hit;
		// Soldiers are found by a ray ahead as long as one frame's move rather than by collision. A
		// hit costs 27 health only while pd is nonzero, and then spawns an effect 0.9 to 1.2 units
		// above them with a small random horizontal offset.
		if (Physics.Raycast (transform.position, transform.forward, out hit, move)) {
			if (hit.collider.gameObject.tag=="character"){
				Destroy(gameObject);
				if(hit.collider.gameObject.transform.GetComponent<CharacterController>().pd!=0){
					hit.collider.gameObject.transform.GetComponent<CharacterController>().HealthFunc(27f);
					Instantiate (helipar, hit.collider.transform.position+new Vector3(Random.Range(0f,0.5f),Random.Range(0.9f,1.2f),Random.Range(0f,0.5f)), Quaternion.identity);
				}
			}
		}
	}
	/// <summary>
	/// Tank hits deal only 1 health each. The message does not require a receiver, so a tank
	/// without HealthFunc is skipped.
	/// </summary>
	void OnCollisionEnter (Collision col){
		
		if (col.gameObject.tag=="moveEnemyTank") {
			Destroy(gameObject);
			if (col.gameObject.GetComponent<MoveAiTank>().pd!=0){
				col.gameObject.SendMessage("HealthFunc",1f, SendMessageOptions.DontRequireReceiver);
			}
			
			Instantiate (gunshellpar, col.contacts[0].point, Quaternion.identity);
			
		} else if (col.gameObject.tag=="EnemyTank"){
			Destroy(gameObject);
			if (col.gameObject.GetComponent<AiTankBehaviour>().pd!=0){
				col.gameObject.SendMessage("HealthFunc",1f, SendMessageOptions.DontRequireReceiver);
			}
			Instantiate (gunshellpar, col.contacts[0].point, Quaternion.identity);
		} else {
			Destroy (gameObject);
			Instantiate (gunshellpar, transform.position, Quaternion.identity);
			
		}
		
	}
	/// <summary>
	/// Removes shells that hit nothing after three seconds.
	/// </summary>
	IEnumerator FinalizeParticle(){
		
		yield return new WaitForSeconds (3f);
		Destroy (gameObject);
	}
}
