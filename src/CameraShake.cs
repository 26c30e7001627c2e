using UnityEngine;
 
/// <summary>
/// Jitters the camera locally while shake is positive; shake counts down in seconds scaled by
/// decreaseFactor.
/// </summary>
public class CameraShake : MonoBehaviour {
	
	public Transform camTransform;
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;
	public float shake;
	
	private Vector3 originalPos;
	
	void Awake() {
		if (!camTransform) {
			camTransform = GetComponent (typeof(Transform)) as Transform;
		}
	}
	
	void OnEnable() {
		originalPos = camTransform.localPosition;
	}
	
	void Update() {
		// Rebased each frame from the current, already shaken position, so the camera can drift
		// rather than return to a fixed rest point.
		originalPos = camTransform.localPosition;
		if (shake > 0) {
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			shake -= Time.deltaTime * decreaseFactor;
		} else {
			shake=0.0f;
			camTransform.localPosition=originalPos;
		}
	}
}
