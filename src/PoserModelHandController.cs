/*
 * Holds at most one prop on a hand and loads it by category and two-digit index from Resources.
 * The prop is parented to this hand, or to the model's forearm on the same side. The chosen
 * material index is kept, so it carries over whenever the prop is swapped. The setters and getters
 * act on the prop's local transform and fall back to neutral values when the hand is empty.
 */
using UnityEngine;

public class PoserModelHandController : MonoBehaviour {
	/// <summary>
	/// Passed on to each new prop through InitHandProp.
	/// </summary>
	public int parentUniqueID = 0;
	public int curCategory = -1;
	public int HandSide = 0; // 0 = left ; 1 = right

	/// <summary>
	/// These three defaults are handed to every newly loaded prop in InitHandProp.
	/// </summary>
	public Vector3 defaultPosition;
	public Vector3 defaultScale;
	public Vector3 defaultRotate;

	
	public GameObject myProp;
	public int curPropIndex = 0;
	/// <summary>
	/// Kept even while the hand is empty, so the next prop loaded gets this material.
	/// </summary>
	public int curPropMaterialIndex = 0;

	// Use this for initialization
	void Start () {
	
	}



	// Update is called once per frame
	void Update () {
	
	}

	public int GetPropMaterialIndex(){
		return curPropMaterialIndex;
	}

	public void setPropLocalPosition(Vector3 _pos){
		if(myProp != null){
			myProp.transform.localPosition = _pos;
		}
	}
	
	public void setPropLocalScale(Vector3 _scale){
		if (myProp != null) {
			myProp.transform.localScale = _scale;
		}
	}
	public void setPropLocalRotation(Vector3 _rot){
		if (myProp != null) {
			myProp.transform.localEulerAngles = _rot;
		}
	}

	public void setTransform(Vector3 _pos, Vector3 _scale, Vector3 _rot){
		if (myProp != null) {
			myProp.transform.localPosition = _pos;
			myProp.transform.localScale = _scale;
			myProp.transform.localEulerAngles = _rot;
		}
	}

	/// <summary>
	/// This overload sets localRotation from the quaternion directly, with no Euler conversion.
	/// </summary>
	public void setTransform(Vector3 _pos, Vector3 _scale, Quaternion _qRot){
		if (myProp != null) {
			myProp.transform.localPosition = _pos;
			myProp.transform.localScale = _scale;
			myProp.transform.localRotation = _qRot;
		}
	}

	/// <summary>
	/// When the hand is empty, the getters return zero position, unit scale, zero Euler rotation
	/// and the identity quaternion.
	/// </summary>
	public Vector3 getPropPos(){
		if (myProp == null)
			return Vector3.zero;
		return myProp.transform.localPosition;
	}
	
	public Vector3 getPropScale(){
		if (myProp == null)
			return Vector3.one;
		return myProp.transform.localScale;
	}
	
	public Vector3 getPropRot(){
		if (myProp == null)
			return Vector3.zero;
		return myProp.transform.localEulerAngles;
	}

	public Quaternion getPropRot_Quaternion(){
		if (myProp == null)
			return Quaternion.identity;
		return myProp.transform.localRotation;
	}

	public void setChangeHandProp(int _parentUniqueID, int _category, int _propIndex, GameObject _parentModel){
		// Asking again for the same index in the same category does nothing. This includes index 0
		// when the hand is already empty in that category.
		if(curPropIndex == _propIndex && _category == curCategory)
			return;

		GameObject temp = null;

		// The old prop is destroyed before the new prefab is checked. If the load then fails, the
		// hand is left empty, so the old prop can be asked for again.
		if (myProp != null) {
			Object.DestroyObject (myProp);
			myProp = null;
			curPropIndex = 0;
		}

		// An index of 0 or below leaves the hand empty: the old prop is already gone and myProp is
		// set to null below.
		if (_propIndex > 0) {
			if (_category == 0) { // 0 is basic

				// The index is padded to two digits. For example, index 7 in category 0 loads
				// Props/prefab_Props_Hand_07.
				if (Resources.Load ("Props/prefab_Props_Hand_" + string.Format ("{0:00}", _propIndex)) == null) {
					return;
				}
				temp = GameObject.Instantiate (Resources.Load ("Props/prefab_Props_Hand_" + string.Format ("{0:00}", _propIndex))) as GameObject;

			
			} else if (_category == 1) { // 1 is fantasy

				if (Resources.Load ("Props/prefab_Props_Hand_Fantasy_" + string.Format ("{0:00}", _propIndex)) == null) {
					return;
				}
				temp = GameObject.Instantiate (Resources.Load ("Props/prefab_Props_Hand_Fantasy_" + string.Format ("{0:00}", _propIndex))) as GameObject;

			} else { // 2 is modern

				// Any category other than 0 or 1 loads from the Modern set.
				if (Resources.Load ("Props/prefab_Props_Hand_Modern_" + string.Format ("{0:00}", _propIndex)) == null) {
					return;
				}
				temp = GameObject.Instantiate (Resources.Load ("Props/prefab_Props_Hand_Modern_" + string.Format ("{0:00}", _propIndex))) as GameObject;
				
			}

			if (temp == null) {
				return;
			}
		
			// Forearm-only props follow the forearm for this HandSide on the parent model instead
			// of following the hand.
			if (temp.GetComponent<poserPropController>().isForeArmOnly) {
				temp.transform.parent = _parentModel.GetComponent<poserModelController>().GetForeArm(HandSide).transform;
			}
			else{
				temp.transform.parent = this.gameObject.transform;
			}
		
			temp.GetComponent<poserPropController>().InitHandProp(_parentUniqueID, _propIndex, HandSide, defaultPosition, defaultRotate, defaultScale);
			temp.GetComponent<poserPropController>().ChangeMaterial(curPropMaterialIndex);
		}

		curPropIndex = _propIndex;
		curCategory = _category;
		myProp = temp;

		// For a new prop this applies the stored material again after the call above. With no
		// prop, it only rewrites curPropMaterialIndex.
		setMaterial (curPropMaterialIndex);

		
	}

	public void setMaterial(int _index){
		curPropMaterialIndex = _index;
		if (myProp != null) {
			myProp.GetComponent<poserPropController>().ChangeMaterial(_index);
		}
	}

	public void resetProp(){
	}

}
