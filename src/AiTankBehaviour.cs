/*
 * Runs an enemy tank that stays parked, aims at the object tagged "mytank" and fires shells at it
 * once the game has started. Each frame it picks a firing range from shared state. The range is
 * 250 once the global launch flag is set, 120 while at full health, and otherwise 150, in which
 * case it sets that flag itself. While the target is in range it turns barrel and turret toward it
 * at capped rates and fires on a random 3–6 s timer. HealthFunc lowers pd, and when pd reaches
 * zero the next Update hides the tank and spawns the wreck.
 */
using UnityEngine;

public class AiTankBehaviour : MonoBehaviour {

	public WheelCollider[] Wheel;
	public float pd = 100.0f; // 포탑의 체력
	private GameObject mytank = null;
	
	public Transform carronSP = null; // 발사 지점
	public Transform Carron = null; // 포신
	public Transform Turret = null; // 포탑
	public Transform gyroBase = null;
	public Transform gyro = null;

	/// <summary>
	/// Counts up only on frames where the target is in range, and is compared against shotDelay,
	/// which is re-rolled after every shot.
	/// </summary>
	private float shotTime = 0f;
	private float shotDelay;
	
	// 포탄의 발사에 적용하기 위한 실제 Position
	private Vector3 realAimPos = Vector3.zero;
	
	/// <summary>
	/// Random aim error added to the shell's look-at point; it is re-rolled every in-range frame
	/// after the fire check, so a shell uses the previous frame's value.
	/// </summary>
	private Vector3 offset = Vector3.zero;
	public GameObject AiTankShootFlame;
	public GameObject AiTankShell;
	public GameObject destroyTank;
	public GameObject myHealthbar;
	bool Isaitankshell = false;

	public GameObject[] smoke;
	// Use this for initialization
	void Start () {
		offset = new Vector3 (Random.Range (-0.5f, 0.5f), Random.Range (0.1f, 0.4f), Random.Range (-0.5f, 0.5f));
		shotDelay = Random.Range(3.0f,6.0f);
		mytank = GameObject.FindGameObjectWithTag ("mytank");
		// Brake를 검
		foreach (WheelCollider collider in Wheel) {
			// Infinite brake torque keeps every wheel collider from rolling, so the tank never
			// moves on its own.
			collider.brakeTorque = Mathf.Infinity;
		}
	}
	
	// Update is called once per frame
	void Update () {
		float val = 0;
		float rad = 0;
		// Before the game starts nothing runs, not even the health bar toggle.
		if (GameManager.instance.isstart == false) {
			return; 
				}
		if (GlobalScripts.GlobalInfo.isPause) {
			myHealthbar.SetActive(false);		
				} else {
			myHealthbar.SetActive(true);			
		}
		// Exact comparison works because HealthFunc clamps pd to 0 once it drops that far.
		if (pd != 0) {
			if(GlobalScripts.GlobalInfo.isStartlauch)
			{
				if (Vector3.Distance (transform.position, mytank.transform.position) < 250.0f) {
					Isaitankshell = true;
				} else {
					Isaitankshell=false;
				}
			}
			else if(pd==100)
			{
				if (Vector3.Distance (transform.position, mytank.transform.position) < 120.0f) {
					Isaitankshell = true;
				} else {
					Isaitankshell=false;
				}
			}
			else
			{
				// A damaged tank raises the shared flag, so every tank reading it uses the 250
				// range from the next frame on.
				GlobalScripts.GlobalInfo.isStartlauch=true;
				if (Vector3.Distance (transform.position, mytank.transform.position) < 150.0f) {
					Isaitankshell = true;
				} else {
					Isaitankshell=false;
				}
			}

			if (Isaitankshell) {

				shotTime+=Time.deltaTime;
				realAimPos = mytank.transform.position;
				Vector3 vec = Vector3.zero;

				vec = realAimPos - Turret.position;
				val = Vector3.Angle(Turret.up, vec);
				
				rad = Vector3.Angle(Turret.up, carronSP.forward);
				
				// Clamping to 80–100 keeps the barrel within 10° of the turret's horizontal plane;
				// for example, a target at 95° with the barrel at 90° gives 5°, about 0.087 rad.
				val = Mathf.Clamp(val, 80f, 100f);
				
				rad = (val - rad) * Mathf.PI / 180;
				
				// Caps elevation at 0.5 rad per second, about 0.0083 rad per frame at 60 fps, so
				// the 0.087 rad example takes several frames.
				float angle = 0.5f* Time.deltaTime;
				if (Mathf.Abs(rad) > angle) {
					rad = Mathf.Sign(rad) * angle;
				}
				
				Carron.RotateAroundLocal(new Vector3(1, 0, 0), rad);

				vec = realAimPos - gyroBase.position;

				val = Vector3.Angle (Turret.up, vec);
				val = vec.magnitude * Mathf.Cos (val * Mathf.PI / 180);
				vec = Turret.up * val;

				// Placing gyro at the target's height along Turret.up makes gyro.forward the flat
				// direction to the target in the turret's plane.
				gyro.position = gyroBase.position + vec;
				gyro.LookAt(realAimPos, Turret.up);
				val = Vector3.Angle(Turret.forward, gyro.forward);
				val = val * Mathf.PI / 180;
				
				// The yaw error is capped at 0.3 rad per second.
				rad = 0.3f * Time.deltaTime;
				if (val > rad) {
					val = rad;
				}
				
				rad = Vector3.Angle(Turret.right, gyro.forward);
				// An angle above 90° to Turret.right means the target is on the left, so the turn
				// is negated; at exactly 90° the turret does not turn.
				if (rad!=90) {
					if (rad > 90f) {
						val = -val;
					}
					Turret.RotateAroundLocal(new Vector3(0, 1, 0), val);
				}
				
				// 포탄 발사
				if(shotTime>shotDelay)
				{
					shotTime = 0;
					shotDelay = Random.Range(3.0f,6.0f);
					Instantiate (AiTankShootFlame, carronSP.position, carronSP.rotation);
					// 대상으로 향하는 포탄 인스턴스화
					GameObject ShellObj = (GameObject)Instantiate (AiTankShell, carronSP.position, carronSP.rotation);
					ShellObj.transform.LookAt(mytank.transform.position+offset);
				}
				
				offset = new Vector3 (Random.Range (-0.3f, 0.3f), Random.Range (0.15f, 0.35f), Random.Range (-0.3f, 0.3f));
			}
		} else {
			// Deactivating stops further Updates, so the wreck is spawned only once.
			gameObject.SetActive(false);
			Instantiate (destroyTank, transform.position, transform.rotation);		
				}
	}
	public void HealthFunc(float blood){
		// Damage on a dead tank is ignored, so childcount is decremented only once per tank.
		if(pd<=0){
			return;
		}
		pd -= blood;
		if(pd<=0){
			pd=0;
			GameManager.childcount--;
				}
		// Both smoke effects turn on below 50 health, so smoke needs at least two entries.
		if(pd>0&&pd<50)
		{
			smoke[0].SetActive(true);
			smoke[1].SetActive(true);
				}		
			}
}
