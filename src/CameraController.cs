/*
 * Aims the player's weapons from TouchController axes while the shared cameraFlag is on. With
 * cameraTrans false it yaws turret and pitches carron. Otherwise it yaws gunTurret within ±90° and
 * pitches gunCarron between −10° and 30°. With cameraFlag off it resets the main camera to a 60°
 * field of view. Start needs an object named "Controller" that carries a TouchController.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public float zoomSpeed = 300.0f;
	public float camLen=0.1f;
	private float zoomTime = 0.0f;
	private const float MAX_DISTANCE = 250.0f;
	
	// 카메라 최소 거리 설정
	private float camMinDistance = 0.0f; 
	private TouchController sightcontroller=null;
	GameObject touch;
	
	public Transform turret = null; // 포탑
	public Transform carron = null; // 포신
	
	public Transform gunTurret = null; // 총탑
	public Transform gunCarron = null; // 총신
	
	// Use this for initialization
	void Start () {
		touch=GameObject.Find ("Controller");
		sightcontroller = touch.GetComponent<TouchController>();
		originalRotation = turret.localRotation;
	}
	
	private float rotationX = 0.0f;
	private float rotationY = 0.0f;

	
	private Quaternion originalRotation;     
	
	// Update is called once per frame
	void Update () {
		float val = 0, rad = 0;
		if (GlobalScripts.GlobalInfo.cameraFlag) {
			if (GlobalScripts.GlobalInfo.cameraTrans == false) {	
				// 카메라가 오른쪽으로 회전하는 경우
				if (sightcontroller.GetAxis("Mouse X") > 0) {
					turret.RotateAround(turret.position, turret.up, sightcontroller.GetAxis("Mouse X") * Time.deltaTime*20.0f);
				} else if (sightcontroller.GetAxis("Mouse X") < 0) {
					// 카메라가 왼쪽으로 회전하는 경우
					turret.RotateAround(turret.position, turret.up, sightcontroller.GetAxis("Mouse X") * Time.deltaTime*20.0f);
				}
				
				if (sightcontroller.GetAxis("Mouse Y") > 0) {
					// The limit reads a quaternion component rather than an angle, and is checked
					// before rotating, so one frame's step can overshoot it.
					if (carron.localRotation.x >= -0.1f) {
						carron.RotateAround(carron.position, -carron.right, sightcontroller.GetAxis("Mouse Y") * Time.deltaTime*20.0f);
					} 
				} else if (sightcontroller.GetAxis("Mouse Y") < 0) {
					if (carron.localRotation.x <= 0.03f) {
						carron.RotateAround(carron.position, -carron.right, sightcontroller.GetAxis("Mouse Y") * Time.deltaTime*20.0f);
					}
				}
				
			} else {
				val = sightcontroller.GetAxis("Mouse X") * 20.0f * Time.deltaTime;
				rad = sightcontroller.GetAxis("Mouse Y") * 20.0f * Time.deltaTime; // 총 각도의 제어 (Y)
				
				float limit = Vector3.Angle (transform.forward, gunTurret.forward);
				// Gives the yaw a sign, negative when gunTurret points away from this object's
				// right.
				if (Vector3.Angle (transform.right, gunTurret.forward) > 90.0f) {
					limit = -limit;
				}
				
				// Trims val so the turret stops at the limit; for example, limit 85 and val 10
				// give 95, so val becomes 5 and the turret ends at 90.
				if(limit + val < -90.0f){
					val += -90.0f - (limit+val);
				}
				if(limit + val > 90.0f){
					val += 90.0f - (limit+val);
				}
				
				gunTurret.Rotate(Vector3.up, val);
				
				limit = Vector3.Angle (gunTurret.forward, gunCarron.forward);
				if(Vector3.Angle(gunTurret.up, gunCarron.forward) > 90.0f){
					limit = -limit;
				}
				
				// The same trimming applies to pitch, with −10 and 30 as the bounds.
				if(limit + rad < -10.0f){
					rad += -10.0f - (limit+rad);
				}
				if(limit + rad > 30.0f){
					rad += 30.0f - (limit+rad);
				}
				
				gunCarron.Rotate(Vector3.right, -rad);
				
			}
			
		
		}
		if (!GlobalScripts.GlobalInfo.cameraFlag) {
			Camera.main.fieldOfView = 60.0f;
		}
		
	}
	
	/// <summary>
	/// Wraps the angle by 360 at most once before clamping; for example, 370 becomes 10.
	/// </summary>
	static public float ClampAngle(float angle,float min,float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}

	void OnGUI() {
		if(GlobalScripts.GlobalInfo.cameraFlag==false)
			return;
	}

}
