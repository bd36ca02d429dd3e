using UnityEngine;

/// <summary>
/// Only holds references; the start menu reads activityThis to show the login state.
/// </summary>
public class PoserStartMenuButton : MonoBehaviour {
	public UIButton uiButton;
	public UISprite iconSprite;
	public UILabel label;
	public GameObject activityThis;

	public int buttonIndex;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
