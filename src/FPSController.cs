/*
 * Aims a gun on two axes from touch input and manages firing spread and the crosshair. Update
 * turns gun_H sideways within ±90 degrees of the body and tilts gun_V between -10 and 30 degrees
 * relative to gun_H. While the shared isgunshell flag is set, Update spawns shells and widens
 * gunOffset. OnGUI draws four crosshair pieces that gunOffset pushes apart. Update does nothing
 * while GameManager.childcount is zero.
 */
using UnityEngine;

public class FPSController : MonoBehaviour {
	public Transform gun_H;
	public Transform gun_V;
	public GameObject soldier;
	public GameObject gunShell;
	private Texture h_AimCross;
	private Texture v_AimCross;
	private Vector2 gunaimCrossPos;
	private GameObject touch;
	private TouchController mycontroller;
	private float gunOffset;
	private Vector3 gunSurgeDir;
	private float gunFireTime;
	// Use this for initialization
	void Start () {
		touch = GameObject.Find("Controller1");
		mycontroller = touch.GetComponent<TouchController>();
		v_AimCross = Resources.Load("Textures/W_1") as Texture;
		h_AimCross = Resources.Load("Textures/W_2") as Texture;
		gunaimCrossPos = new Vector2(Screen.width/2f, Screen.height/2f);
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.childcount==0){
			return ;
		}
		// Scaling by deltaTime makes the turn per second the same at any frame rate.
		float mouse_x = mycontroller.GetAxis("Mouse X")*20*Time.deltaTime;
		float mouse_y = mycontroller.GetAxis("Mouse Y")*20*Time.deltaTime;
		
		float cur_angle;
		
		cur_angle = Vector3.Angle(transform.forward, gun_H.forward);
		// Angle returns 0 to 180 only, so the sign comes from which side of transform.right the
		// gun points.
		if(Vector3.Angle(transform.right, gun_H.forward)>90) cur_angle = - cur_angle;
		// Trims the step so the gun stops exactly at the limit: cur_angle 85 and mouse_x 10 give
		// 95, so mouse_x becomes 5 and the gun lands on 90.
		if (cur_angle + mouse_x < -90) mouse_x += -90 - (cur_angle + mouse_x);
		if (cur_angle + mouse_x > 90) mouse_x += 90 - (cur_angle + mouse_x);
		
		gun_H.Rotate(Vector3.up, mouse_x);
		
		cur_angle = Vector3.Angle(gun_H.forward, gun_V.forward);
		// Gets the sign of the tilt from gun_H.up, the same way the sideways angle uses
		// transform.right.
		if(Vector3.Angle(gun_H.up, gun_V.forward)>90) cur_angle = - cur_angle;
		if (cur_angle + mouse_y < -10) mouse_y += -10 - (cur_angle + mouse_y);
		if (cur_angle + mouse_y > 30) mouse_y += 30 - (cur_angle + mouse_y);
		
		gun_V.Rotate(Vector3.right, -mouse_y);
		
		
		if(GlobalScripts.GlobalInfo.ismshell){
			gunSurgeDir = new Vector2(Random.Range(-3f, 3f), Random.Range(-3f, -0.1f));
		}
		if(GlobalScripts.GlobalInfo.isgunshell){
			gunFireTime += Time.deltaTime;
			// Every 0.1 s of firing a shell leaves gun_V and the spread grows, capped at 0.03 of
			// screen width. Between ticks it shrinks.
			if(gunFireTime>0.1f){
				gunFireTime = 0f;
				Instantiate(gunShell, gun_V.position, gun_V.rotation);
				if(gunOffset<0.03f){
					gunOffset += Time.deltaTime*0.3f;
				}
				else{
					gunOffset = 0.03f;
				}
			}
			else if(gunOffset>0){
				gunOffset -= Time.deltaTime*0.3f;
			}else{
				// Once gunOffset is zero or less, each frame halves what is left.
				gunOffset = Mathf.Lerp (gunOffset, 0, 0.5f);
			}
		}else if(gunOffset>0){
			gunOffset -= Time.deltaTime*0.3f;
		}else{
			gunOffset = Mathf.Lerp (gunOffset, 0, 0.3f);
		}
		// Moving more than 50 units from the soldier empties the health bar.
		if(Vector3.Distance(transform.position, soldier.transform.position)>50){
			GameManager.instance.myHealth.fillAmount = 0;
		}
	}
	void OnGUI(){
		// Draws only in tank aim mode, with cameraFlag clear and the game started.
		if(!GlobalScripts.GlobalInfo.istankaim || GlobalScripts.GlobalInfo.cameraFlag || !GameManager.instance.isstart){
			return;
		}
		// The side pieces sit at 47% and 52.5% of screen width and move outward by gunOffset times
		// width, which is 30 px at the 0.03 cap on a 1000 px screen.
		GUI.DrawTexture(new Rect(Screen.width*0.47f-Screen.width*gunOffset,
		                          Screen.height*0.4975f,
		                          Screen.width*0.01f,Screen.height*0.01f),h_AimCross);
		GUI.DrawTexture(new Rect(Screen.width*0.525f+Screen.width*gunOffset,
		                          Screen.height*0.4975f,
		                          Screen.width*0.01f,Screen.height*0.01f),h_AimCross);
		// The upper and lower pieces swap width and height in their sizes and move away from the
		// centre by the same offset.
		GUI.DrawTexture(new Rect(Screen.width*0.5f-Screen.height*0.0025f,
		                          Screen.height*0.5f-Screen.width*0.03f-Screen.width*gunOffset,
		                          Screen.height*0.01f,Screen.width*0.01f),v_AimCross);
		GUI.DrawTexture(new Rect(Screen.width*0.5f-Screen.height*0.0025f,
		                          Screen.height*0.5f+Screen.width*0.025f+Screen.width*gunOffset,
		                          Screen.height*0.01f,Screen.width*0.01f),v_AimCross);
	}
}
