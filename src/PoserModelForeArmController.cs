using UnityEngine;

/// <summary>
/// Empty component with no behaviour of its own.
/// </summary>
public class PoserModelForeArmController : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}

	
}
