/*
 * Fits this camera's viewport to the screen rectangle between two world-space corner transforms,
 * as seen through a source camera that defaults to the main camera. Each late update recomputes
 * that normalized rect and sets the orthographic size to fullSize times its height.
 */
using UnityEngine;

/// <summary>
/// Viewports are used to display scenes 'inside' the UI.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;
    Camera mCam;

    void Start ()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 p = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 q = sourceCamera.WorldToScreenPoint(bottomRight.position);
 
            // Corners at screen (100,500) and (300,200) on a 1000x1000 screen give the rect (0.1,
            // 0.2, 0.2, 0.3).
            Rect rect = new Rect(
                p.x / Screen.width,
                q.y / Screen.height,
                (q.x - p.x) / Screen.width,
                (p.y - q.y) / Screen.height);
 
            float final = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != final) mCam.orthographicSize = final;
        }
    }
}
