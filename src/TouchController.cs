using UnityEngine;

/// <summary>
/// On-screen touch pad. GetAxis gives the drag of the touch held this frame, and 0 while nothing is
/// held or while this object is hidden.
/// </summary>
public class TouchController : MonoBehaviour {
	public float GetAxis (string axisName) {
		if (!gameObject.activeInHierarchy || !Input.GetMouseButton(0)) {
			return 0f;
		}
		return Input.GetAxis(axisName);
	}
}
