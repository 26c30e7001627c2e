using UnityEngine;

public class AitankExp : MonoBehaviour {
	public GameObject destroytankpar;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
	/// <summary>
	/// Spawns destroytankpar at this object's position on each collision with an object tagged
	/// "destank", so repeated hits spawn repeated effects.
	/// </summary>
	void OnCollisionEnter(Collision col){
		if(col.collider.gameObject.tag=="destank")
		{
		Instantiate(destroytankpar,transform.position,Quaternion.identity);	
				}
			}
}
