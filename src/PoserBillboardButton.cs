/*
 * Keeps a UI marker over a world-space parent every frame: Update projects the parent's offset
 * position through the main camera into screen-centred pixel coordinates and scales the marker
 * from a camera distance that is set from outside.
 */
using UnityEngine;

public class PoserBillboardButton : MonoBehaviour {
	public Transform parentTransform;
	public Vector3	RepositionAtParent;
	public UILabel labelNumber;

	public float zoomMin;
	public float zoomMax;	
	public float distanceCamera;

	Vector3 oldPosition;

	public float	menualScale = 0.6f;
	public	bool		bForcedScale = true;
	public	float		DefaultScale = 0.6f;	

	void Start ()
    {
	}
	
	public void UpdatePosition()
    {
        if (parentTransform != null)
        {
            // Scale falls linearly with distance. With DefaultScale 0.6, a distanceCamera of 18
            // gives s 0.5 and a scale of 0.85, a distance of 36 gives 0.6, and larger distances
            // shrink it below DefaultScale.
            float s = (36.0f - distanceCamera) / 36.0f;
            float result = DefaultScale + s * 0.5f;

            Vector3 srcPosition = parentTransform.position + RepositionAtParent;
            Vector3 globalPosition = UnityEngine.Camera.main.WorldToViewportPoint(srcPosition);

            Resolution res = new Resolution { width = Screen.width, height = Screen.height };

            // Viewport coordinates run from 0 to 1 and are shifted so the screen centre is the
            // origin; for example, width 1080 and x 0.75 give 810 - 540 = 270.
            Vector3 pos = new Vector3(globalPosition.x * res.width - res.width * 0.5f, globalPosition.y * res.height - res.height * 0.5f, 0);
            this.transform.localPosition = pos;

            this.transform.localScale = new Vector3(result, result, 1);
            oldPosition = parentTransform.position;
        }        
    }	
	
	void Update () {
		UpdatePosition();
	}
}
