/*
 * Plays a character that, once the shared isgunshell flag is set, drops computer as a 1 kg
 * rigidbody, enables its animator and starts running a second later. isonce limits this to one
 * time. HealthFunc lowers pd, decrementing GameManager.childcount once at zero, after which Update
 * switches to the death animation.
 */
using UnityEngine;
using System.Collections;

public class CharacterController : MonoBehaviour {
	
	private Animator animator;
	public GameObject computer;
	public float pd=100.0f;
	public bool isonce=true;
	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		if(GlobalScripts.GlobalInfo.isgunshell&&isonce)
		{
				Rigidbody rigid = (Rigidbody)computer.AddComponent (typeof(Rigidbody));
				rigid.mass = 1f;
				rigid.drag = 0f;
				rigid.angularDrag = 0.0f;
				GetComponent<Animator>().enabled=true;
				StartCoroutine(setRun());
				isonce=false;
				}
		if(pd==0.0f)
		{
			animator.SetBool("IsRun",false);
			animator.SetBool("IsDeath",true);
				}

	}
	public void HealthFunc(float blood){
		if(pd<=0){
			return;
		}
		pd -= blood;
		if(pd<=0){
			pd=0;
			GameManager.childcount--;
				}
			}
	
	IEnumerator setRun()
	{
		yield return new WaitForSeconds (1.0f);
		animator.SetBool("IsRun",true);
			}
}
