/*
 * Stores an identifier, a model type and an animation name for a posed object.
 */
using UnityEngine;

public class PoserAnimController : MonoBehaviour
{
    public int _uniqueID = 0;
    public int _modelType = 0;
    public string animName = string.Empty;

    // Use this for initialization
    void Start()
    {
	}	
}
