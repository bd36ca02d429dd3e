/*
 * A toggle whose spriteToggleOn is visible only while isOn is true; SetToggle flips the state and
 * SetToggle_Force sets it directly.
 */
using UnityEngine;

public class poserToggleButtonController : MonoBehaviour {

	public UISprite spriteToggleOn;
	public GameObject myParent;
	public bool isOn = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetToggle_Force(bool _isOn){
		// Sets the state directly regardless of the current value, unlike SetToggle, which flips
		// it.
		isOn = _isOn;

			if(!isOn){
				spriteToggleOn.enabled = false;
			}
			else{
				spriteToggleOn.enabled = true;
			}



	}

	public void SetToggle(){

		isOn = !isOn;

		if(!isOn){
			spriteToggleOn.enabled = false;
		}
		else{
			spriteToggleOn.enabled = true;
		}
	}

	public void OnClickThis(){
	}
}
