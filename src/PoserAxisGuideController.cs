using UnityEngine;

/// <summary>
/// Has no members beyond an empty Start method.
/// </summary>
public class PoserAxisGuideController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
}
