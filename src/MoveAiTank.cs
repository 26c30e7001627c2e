/*
 * Drives one enemy tank once GameManager.instance.isstart is set. It follows its waypoints once,
 * spinning the wheel meshes, and while the player is in range it turns cannon and turret toward
 * the player at limited rates and fires every 3 to 7 s. pd is its health: HealthFunc subtracts
 * damage, lowers GameManager.childcount on reaching 0 and shows smoke below 50, and the next
 * Update hides the tank and spawns a wreck.
 */
using UnityEngine;
using GlobalScripts;

public class MoveAiTank : MonoBehaviour {
	/// <summary>
	/// Health; exactly 100 means never hit, which selects the shorter detection range.
	/// </summary>
	public float pd = 100;
	public WheelCollider[] Wheel;

	GameObject mytank;

	public Transform carronSP;
	public Transform Carron;
	public Transform Turret;
	public Transform gyroBase;
	public Transform gyro;
	float shotTime = 0.0f;
	float shotDelay;
	Vector3 realAimPos = Vector3.zero;

	public GameObject AiTankShootFlame;
	public GameObject AiTankShell;
	public GameObject destroyTank;
	Vector3  currentWaypoint ;
	public Transform[] wayPoints;
	private int currentIndex = 0;
	bool Isaitankshell = false;
	bool Isaitankway = true;
	public GameObject[] smoke;
	public GameObject myHealthbar;
	Vector3 offset = Vector3.zero;
	public Transform[] wheels;
	// Use this for initialization
	void Start () {
		offset = new Vector3(Random.Range(-1.0f,1.0f), Random.Range(0.2f,6.0f), Random.Range(-1.0f,1.0f));
		shotDelay = Random.Range(3.0f,7.0f);
		mytank = GameObject.FindGameObjectWithTag ("mytank");
		foreach (WheelCollider WC in Wheel) {
			// Infinite brake torque locks the wheel colliders; movement comes from Translate
			// further down.
			WC.brakeTorque = Mathf.Infinity;
		}
		currentWaypoint = wayPoints[currentIndex].position;
	}
	
	// Update is called once per frame
	void Update () {
		float val,rad = 0.0f;
		if (!GameManager.instance.isstart) {
			return;
		}
		if (GlobalScripts.GlobalInfo.isPause) {
			myHealthbar.SetActive (false);
		} else {
			myHealthbar.SetActive (true);
		}
		if (pd != 0) {
			// Once any tank has been hit, the shared isStartlauch makes every tank use 200. Before
			// that an unhit tank fires within 130, and a hit one sets the flag and uses 100 for
			// that frame.
			if (GlobalInfo.isStartlauch) {
				if (Vector3.Distance (transform.position, mytank.transform.position) < 200) {
					Isaitankshell = true;
				} else {
					Isaitankshell = false;
				}
			} else {
				if (pd == 100) {
					if (Vector3.Distance (transform.position, mytank.transform.position) < 130) {
						Isaitankshell = true;
					} else {
						Isaitankshell = false;
					}
				} else {
					GlobalInfo.isStartlauch =true;
					if (Vector3.Distance (transform.position, mytank.transform.position) < 100) {
						Isaitankshell = true;
					} else {
						Isaitankshell = false;
					}
				}
			}
				if (Isaitankway) {
					foreach (Transform trans in wheels) {
						trans.Rotate (250 * Time.deltaTime, 0, 0);
					}
				}
				if (!Isaitankshell && !Isaitankway) {
					return;
				}
				if (Isaitankshell) {
					shotTime += Time.deltaTime;
					realAimPos = mytank.transform.position;
					
					Vector3 dis = Vector3.zero; 
				
					dis = realAimPos - Turret.position;
					val = Vector3.Angle (Turret.up, dis);
				
				
					// Elevation: the wanted angle from Turret.up is clamped to 80 to 100 degrees
					// and the gap to the cannon is limited to 0.5 rad/s, e.g. wanted 85, current
					// 90 gives -0.087 rad, cut to -0.0083 at 60 fps.
					rad = Vector3.Angle (Turret.up, carronSP.forward);
					val = Mathf.Clamp (val, 80, 100);
					rad = (val - rad) * Mathf.PI / 180;
					
					float maxRad = 0.5f * Time.deltaTime;	                               
					if (Mathf.Abs (rad) > maxRad) {
						rad = Mathf.Sign (rad) * maxRad;
					}
					Carron.RotateAroundLocal (new Vector3 (1, 0, 0), rad);
					
					
					dis = realAimPos - gyroBase.position;
					val = Vector3.Angle (Turret.up, dis);
					// The gyro sits along Turret.up at the target's height, so gyro.forward lies
					// across the up axis and only yaw remains.
					val = dis.magnitude * Mathf.Cos (val * Mathf.PI / 180);
					dis = Turret.up * val;
					gyro.position = gyroBase.position + dis;
					gyro.LookAt (realAimPos, Turret.up);
					val = Vector3.Angle (Turret.forward, gyro.forward);
					val = val * Mathf.PI / 180;
					rad = 0.3f * Time.deltaTime;
					if (val > rad)
						val = rad;
					// Yaw is limited to 0.3 rad/s; over 90 degrees from Turret.right negates the
					// turn, and exactly 90 leaves it unturned.
					rad = Vector3.Angle (Turret.right, gyro.forward);
					if (rad != 90) {
						if (rad > 90)
							val = -val;
						Turret.RotateAroundLocal (new Vector3 (0, 1, 0), val);
					}
					// A new random threshold is drawn after each shot, so shots come 3 to 7 s apart.
					if (shotTime > shotDelay) {
						shotTime = 0.0f;
						shotDelay = Random.Range(3.0f,7.0f);
						Instantiate (AiTankShootFlame, carronSP.position, carronSP.rotation);
						GameObject AiTankShelltemp = (GameObject)Instantiate (AiTankShell, carronSP.position, carronSP.rotation);
						AiTankShelltemp.transform.LookAt (mytank.transform.position+offset);
					}
					// Redrawn every frame, so a shot uses the offset from the frame before: x and
					// z within 0.5, y 0.2 to 0.6.
					offset = new Vector3(Random.Range(-0.5f,0.5f), Random.Range(0.2f,0.6f), Random.Range(-0.5f,0.5f));
				}
				if (Isaitankway) {
					// Moves 1 unit/s and turns 50 degrees/s toward the waypoint at its own height.
					transform.Translate (transform.forward * Time.deltaTime * 1, Space.World);
					Vector3 pathpos = new Vector3 (currentWaypoint.x, transform.position.y, currentWaypoint.z);
					float angle = Vector3.Angle (transform.forward, (pathpos - transform.position).normalized);
					if (angle > Time.deltaTime * 50) {
						if (Vector3.Angle (transform.right, (pathpos - transform.position).normalized) < 90) {
							transform.RotateAround (transform.position, transform.up, Time.deltaTime * 50);
						} else {
							transform.RotateAround (transform.position, transform.up, -Time.deltaTime * 50);
						}
					}
					// After the last waypoint the route ends for good and the tank stays where it
					// stopped.
					if (Vector3.Distance (transform.position, currentWaypoint) < 5) {
						currentIndex++;
						if (currentIndex >= wayPoints.Length) {
							currentIndex = 0;
							Isaitankway = false;	
						} else {
							currentWaypoint = wayPoints [currentIndex].position;	
						}
					}
				}
		}else{
			gameObject.SetActive(false);
			Instantiate(destroyTank, transform.position, transform.rotation);
		}
	}
	
	/// <summary>
	/// A missile's 100 damage takes a full tank to 0 in one call; smoke shows only while 0 &lt; pd
	/// &lt; 50.
	/// </summary>
	public void HealthFunc(float blood){
		pd -=blood;
		if(pd<=0){
			pd=0;
			GameManager.childcount--;
		}

		if(pd>0 && pd <50){
			smoke[0].SetActive(true);
			smoke[1].SetActive(true);
		}

	}
	void OnGUI(){
		if(Carron.renderer.isVisible){
			Vector3 carronpos = Camera.main.WorldToScreenPoint(Carron.position);
			float height = 0f;
			if(carronpos.z*3 <50){
				height = carronpos.z*3;
			}else{
				height = 50;
			}
			if(pd >50){
				GUI.color = Color.green;
			}else{
				GUI.color = Color.red;
			}
		}
		
	}
}
