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
	private Vector3 jitter;
	
	void Awake() {
		if (!camTransform) {
			camTransform = GetComponent (typeof(Transform)) as Transform;
		}
	}
	
	void OnEnable() {
		originalPos = camTransform.localPosition;
	}
	
	void Update() {
		// Rebased each frame from the current position less last frame's jitter, so the camera
		// follows other moves and returns to its rest point when the shake ends.
		originalPos = camTransform.localPosition - jitter;
		if (shake > 0) {
			jitter = Random.insideUnitSphere * shakeAmount;
			camTransform.localPosition = originalPos + jitter;
			shake -= Time.deltaTime * decreaseFactor;
		} else {
			shake=0.0f;
			jitter = Vector3.zero;
			camTransform.localPosition=originalPos;
		}
	}
}
