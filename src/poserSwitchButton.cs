/*
 * A button that cycles through parallel lists of sprite names and description IDs, sliding the
 * current sprite left while the next one slides in over duration seconds. SetNext advances
 * currentID with wraparound, starts the slide and tells the parent object through SendMessage.
 * Update moves both sprites each frame and, when the slide ends, gives the current sprite the new
 * name and updates the label. buttonDescIndex needs at least as many entries as buttonNameList.
 */
using UnityEngine;

public class PoserSwitchButton : MonoBehaviour {

	public GameObject myParent;
	public int currentID;
	public PoserFixedString labelButtonName;
	public UISprite spriteCurrent;
	public UISprite spriteNext;

	public string[] buttonNameList;
	public int[] buttonDescIndex;

	public float distanceButtons = 80;

	private bool isChanging;
	private float duration = 0.2f;
	private float dt;

	// Use this for initialization
	void Start () {
	
	}
	
	public void Init(){
		spriteCurrent.spriteName = buttonNameList[currentID];
		spriteCurrent.MakePixelPerfect();
		labelButtonName.SetText(buttonDescIndex[currentID]);
	}

	/// <summary>
	/// Same as Init, but first records the parent that receives switch messages and the starting
	/// index.
	/// </summary>
	public void SetInit(GameObject _parent, int _startIndex){
		myParent = _parent;
		currentID = _startIndex;
		spriteCurrent.spriteName = buttonNameList[currentID];
		spriteCurrent.MakePixelPerfect();
		labelButtonName.SetText(buttonDescIndex[currentID]);
	}

	public int SetNext(float _duration =0.2f){
		duration = _duration;

		currentID++;
		// Wraps around: with 3 names, currentID goes 2, then 0.
		if(currentID >= buttonNameList.Length){
			currentID = 0;
		}
		// Resetting positions and dt means a SetNext during a running slide restarts the slide
		// from the start.
		spriteCurrent.transform.localPosition = Vector3.zero;

		spriteNext.enabled = true;
		spriteNext.transform.localPosition = new Vector3(distanceButtons, 0f, 0f);
		spriteNext.spriteName = buttonNameList[currentID];
		spriteNext.MakePixelPerfect();
		isChanging = true;
		dt = 0f;

		if(myParent != null){
			// SendMessage passes the new ID to a method named OnClickSwitchButton on the parent;
			// with the default options Unity logs an error if no receiver exists.
			myParent.SendMessage("OnClickSwitchButton", currentID);
		}

		return currentID;
	}
	
	// Update is called once per frame
	void Update () {
		if(isChanging){
			dt += Time.deltaTime;
			// Clamping dt keeps localRate at most 1, so a long frame cannot push the sprites past
			// their end positions.
			if(dt > duration){
				dt = duration;
			}
			// This equals dt / duration; for example, duration 0.2 and dt 0.05 give 0.25, so with
			// distance 80 the current sprite sits at -20 and the next at 60.
			float localRate = 1f - ((duration-dt)/duration);
			spriteCurrent.transform.localPosition = new Vector3(-distanceButtons*localRate, 0f, 0f);
			spriteNext.transform.localPosition = spriteCurrent.transform.localPosition + new Vector3(distanceButtons, 0f, 0f);

			// At the end the current sprite takes the new name and returns to the center while the
			// next sprite is hidden; the label changes only now.
			if(dt >= duration){
				isChanging = false;
				spriteCurrent.spriteName = buttonNameList[currentID];
				spriteCurrent.MakePixelPerfect();
				spriteCurrent.transform.localPosition = Vector3.zero;
				spriteNext.enabled = false;
				labelButtonName.SetText(buttonDescIndex[currentID]);
			}
		}
	}
	
	public void OnClickThis(){
		SetNext();
	}
}
