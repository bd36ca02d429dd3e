using UnityEngine;

/// <summary>
/// Pins targetObject to a fixed viewport point of the main camera each frame.
/// </summary>
public class poserFixedPosition : MonoBehaviour
{
    public GameObject targetObject;

    /// <summary>
    /// x and y are viewport fractions and z is the distance from the camera in world units.
    /// </summary>
    public Vector3 ViewPortPosition = new Vector3(1f, 1f, 4f);      // 3차원으로 표시됨 x, y, z

    private Camera cam;

	// Use this for initialization
	void Start ()
    {
        cam = Camera.main;
	}
	
	// Update is called once per frame
	void LateUpdate ()
    {
        RepositionObject();
	}

    private void RepositionObject()
    {
        if (cam == null)
        {
            return;
        }

        Vector3 worldPosition = cam.ViewportToWorldPoint(ViewPortPosition);         // 화면 왼쪽하단이 0,0 오른쪽 상단이 1,1

        targetObject.transform.position = worldPosition;
    }
}
