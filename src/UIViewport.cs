/*
 * Fits this camera's viewport to the screen rectangle that two world-space markers span as seen
 * from sourceCamera, and scales its orthographic size by that rectangle's height so the framed
 * content keeps its scale.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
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
    	if (sourceCamera == null)
    	{
    		sourceCamera = Camera.main;
    	}
    }

	void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            // Screen points are in pixels with y growing upward, so the top-left marker has the
            // larger y.
            var tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            var br = sourceCamera.WorldToScreenPoint(bottomRight.position);
    		
    		// Example on a 1000x500 screen with tl at (100,400) and br at (300,100): the rect is
    		// (0.1, 0.2, 0.2, 0.6) and size is fullSize*0.6.
    		var r = new Rect(
    			tl.x / Screen.width,
    			br.y / Screen.height,
    			(br.x - tl.x) / Screen.width,
    			(tl.y - br.y) / Screen.height);
    		
    		var size = fullSize * r.height;
    		
    		if (r != mCam.rect)
    			mCam.rect = r;
    		if (mCam.orthographicSize != size)
    			mCam.orthographicSize = size;
    	}
	}
}
