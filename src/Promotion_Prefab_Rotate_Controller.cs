using UnityEngine;

public class Promotion_Prefab_Rotate_Controller : MonoBehaviour
{
	public float _rotateSpeed = 20.0f;
	public Vector3 curAngle = new Vector3(0, 0, 1);
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Speed is in degrees per second about curAngle, scaled by deltaTime so it does not depend
		// on frame rate.
		transform.Rotate( curAngle, Time.deltaTime * _rotateSpeed );
	}
}
