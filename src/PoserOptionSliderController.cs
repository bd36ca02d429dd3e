/*
 * Maps a value in a min–max range onto a 0–1 slider and back, showing it in a label. Changes are
 * reported to the parent popup or to the main manager, depending on parentType.
 */
using UnityEngine;

public class PoserOptionSliderController : MonoBehaviour {


	public UILabel labelName;
	public UILabel labelValue;
	public UISlider slider;

	public GameObject myParent = null;

	public int sliderType = 0; // 0 = percentage, 1 = distance, 2 = integer
	public int myID;
	public int parentType;

	public float minValue = 3f;
	public float maxValue = 10f;
	public float curValue = 4f;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Init(GameObject _parent, int _id, string _name, float _min, float _max, float _cur, int _parentType = 0){

		parentType = _parentType;
		myParent = _parent;
		myID = _id;
		
		labelName.text = _name;

		if (sliderType == 2) {
			// The integer type shows three digits, so 7 appears as 007. Other types show one
			// decimal here, but two after a drag.
			labelValue.text = string.Format("{0:000}", _cur);
		} else {
			labelValue.text = string.Format("{0:F1}", _cur);
		}

		// Example: min 3, max 10, cur 4 gives (4-3)/(10-3) ≈ 0.143. A zero range gives a
		// non-finite ratio.
		float totalValue = _max - _min;
		float curTotalVaule = _cur - _min;
		float curRatio = curTotalVaule / totalValue;
		minValue = _min;
		maxValue = _max;
		curValue = _cur;
		slider.value = curRatio;

	}

	public void SetCurrentData(float _current){
		float totalValue = maxValue - minValue;
		float curTotalVaule = _current - minValue;
		float curRatio = curTotalVaule / totalValue;
		curValue = _current;
		slider.value = curRatio;
	}

	public void OnValueChange(){
		if (sliderType == 2) {
			// Mathf.Round sends halves to the even neighbour. For example, Lerp(3, 10, 0.5) = 6.5
			// rounds to 6.
			curValue = Mathf.Round( Mathf.Lerp(minValue, maxValue, slider.value) );
			labelValue.text = string.Format("{0}", curValue);
		} else {
			curValue = Mathf.Lerp(minValue, maxValue, slider.value);
			labelValue.text = string.Format("{0:F2}", curValue);
		}

		
		
		if (myParent == null) {
			return;
		}

		// parentType 0 reports to a poserMainPopupController on myParent. Any other value goes to
		// the main manager, but myParent must still be set.
		if (parentType == 0) {
			myParent.GetComponent<poserMainPopupController> ().SetChangeOption_Slider (myID, curValue);
		} else {

			poserMainManager.instance.SetChangeSlider(myID, curValue);

		}
	}

}
