/*
 * Gives head a 5000 kg Rigidbody, pushes it with an explosion force centred on explosionPos, and
 * destroys the wreck after ten seconds. Without a head none of this happens.
 */
using UnityEngine;

public class AiTankDesroy : MonoBehaviour {

	public GameObject head=null;

	public Transform explosionPos;
	public float explosionForce = 900000f;
	public float explosionRadius = 5f;
	// Use this for initialization
	void Start () {
		if (head != null) {
			Rigidbody rigid = (Rigidbody)head.AddComponent (typeof(Rigidbody));
			rigid.mass = 5000f;
			rigid.drag = 0f;
			rigid.angularDrag = 0.0f;
			
			rigid.AddExplosionForce (explosionForce, explosionPos.position, explosionRadius);
	
			Destroy (this.gameObject,10.0f);
				}
		}
	
	// Update is called once per frame
	void Update () {
	}
}
