/*
 * Flies a missile forward at 60 units per second while turning it toward the aim point read from
 * MissileController when it spawns. Any collision destroys it and spawns an explosion; a tagged
 * enemy tank still alive takes 100 damage through HealthFunc.
 */
using UnityEngine;

public class MissileshellBehaviour : MonoBehaviour {
	GameObject mainplayer;
	Vector3 realpos;
	public GameObject missilepar;
	public float jerky = 0.5f;
	// Use this for initialization
	void Start () {
		mainplayer = GameObject.FindGameObjectWithTag("mytank");
		realpos = mainplayer.transform.GetComponent<MissileController>().realpos;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(Vector3.forward*Time.deltaTime*60,Space.Self);
		// Each frame the missile turns Time.deltaTime * jerky of the remaining angle, about 0.8%
		// at 60 fps with 0.5.
		transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(realpos-transform.position),Time.deltaTime*jerky);
	}
	void OnCollisionEnter(Collision col){
		if(col.gameObject.tag =="moveEnemyTank"){
			Destroy(gameObject);
			// Tanks at pd 0 are skipped, as another HealthFunc call would lower
			// GameManager.childcount again.
			if(col.gameObject.GetComponent<MoveAiTank>().pd !=0){
				col.gameObject.SendMessage("HealthFunc", 100f,SendMessageOptions.DontRequireReceiver);
			}
			Instantiate(missilepar,col.contacts[0].point,Quaternion.identity);
		}else if(col.gameObject.tag == "EnemyTank"){
			Destroy(gameObject);
			if(col.gameObject.GetComponent<AiTankBehaviour>().pd !=0){
				col.gameObject.SendMessage("HealthFunc", 100f,SendMessageOptions.DontRequireReceiver);
			}
			Instantiate(missilepar, col.contacts[0].point, Quaternion.identity);
		}
		else{
			Destroy(gameObject);
			Instantiate(missilepar, transform.position, Quaternion.identity);
		}
	}
}
