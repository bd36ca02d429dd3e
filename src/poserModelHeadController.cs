/*
 * Manages what sits on a model's head: one hair object, one face accessory and one hair accessory.
 * Attaching destroys the previous item and parents the new one here. Colour indices are stored
 * even when nothing is attached. Hair receives its stored index on attach. The face accessory
 * takes configured local offsets, and the hair accessory takes the transform and material passed
 * in.
 */
using UnityEngine;

public class poserModelHeadController : MonoBehaviour {


	public GameObject myHair;
	public GameObject myFaceAcce1;
	public GameObject myHairAcce1;

	/// <summary>
	/// Reapplied on every AttachHair, so the hair colour survives hair swaps.
	/// </summary>
	public int materialIndex = 0;
	public int materialIndex_Glasses = 0;
	public int materialIndex_HairAcce = 0;


	/// <summary>
	/// Local placement applied to each face accessory when it is attached.
	/// </summary>
	public Vector3 glassesRePosition;
	public Vector3 glassedReRotation;
	public Vector3 glassesReScale = Vector3.one;

	public MeshRenderer HeadMeshRenderer;

	// Use this for initialization
	void Start () {
	
	}

	public void SetHeadMaterial(Material _newMaterial){
		if (HeadMeshRenderer != null) {
			HeadMeshRenderer.material = _newMaterial;
		}
	}

	public bool bHasHair(){
		if (myHair != null){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Relies on the hair object carrying a poserHairStyleController.
	/// </summary>
	public bool bHasPhysicsHair(){
		if (myHair == null){
			return false;
		}
		return myHair.GetComponent<poserHairStyleController>().bHasPhysicsHair();
	}


	public bool GetPhysicsState(){
		if (myHair != null){
			return myHair.GetComponent<poserHairStyleController>().isPhysicsOn;
		}
		return false;
	}

	public void TogglePhysics(bool _bOn){
		if (myHair != null){
			myHair.GetComponent<poserHairStyleController>().TogglePhysics(_bOn);
		}
	}

	public void AttachHair(poserModelController _parent, GameObject _newHair){
		if (myHair != null) {
			// Unity carries out the destroy later in the frame. The new hair is parented right
			// away.
			Object.DestroyObject (myHair);
		}
		myHair = null;

		// Passing null just clears the hair.
		myHair = _newHair;

		if (myHair != null) {
			myHair.transform.parent = this.gameObject.transform;
			myHair.transform.localPosition = Vector3.zero;
			myHair.transform.localEulerAngles = Vector3.zero;
			myHair.transform.localScale = Vector3.one;

			// The hair receives the owning model for its physics setup, then the stored colour.
			myHair.GetComponent<poserHairStyleController>().InitPhysics(_parent);
			myHair.GetComponent<poserHairStyleController>().ChangeMaterial(materialIndex);
		}
	}

	public void ChangeHeadMaterial(int _index){
	}

	public void ChangeHairColor(int _index){
		materialIndex = _index;
		if (myHair != null) {
			myHair.GetComponent<poserHairStyleController>().ChangeMaterial(materialIndex);
		}
	}

	public void ChangeGlassesColor(int _index){
		materialIndex_Glasses = _index;
		if (myFaceAcce1 != null) {
			myFaceAcce1.GetComponent<poserHeadAcceController>().SetMaterial(_index);
		}
	}

	public void ChangeHairAcceColor(int _index){
		materialIndex_HairAcce = _index;
		if (myHairAcce1 != null) {
			myHairAcce1.GetComponent<poserHairAcceController>().SetMaterial(_index);
		}
	}

	public void AttachFaceAcce1(GameObject _newAcce){
		if (myFaceAcce1 != null) {
			Object.DestroyObject (myFaceAcce1);
		}
		myFaceAcce1 = null;

		// A null accessory only removes the current one.
		if (_newAcce == null) {
			return;
		}

		myFaceAcce1 = _newAcce;

		myFaceAcce1.transform.parent = this.gameObject.transform;
		myFaceAcce1.transform.localPosition = glassesRePosition;
		myFaceAcce1.transform.localEulerAngles = glassedReRotation;
		myFaceAcce1.transform.localScale = glassesReScale;
	}

	public void AttachHairAcce(GameObject _newAcce, Transform _reposition, int _material = 0){
		if (myHairAcce1 != null) {
			Object.DestroyObject (myHairAcce1);
		}
		myHairAcce1 = null;

	
		
		if (_newAcce == null) {
			return;
		}
		
		myHairAcce1 = _newAcce;
		
		myHairAcce1.transform.parent = this.gameObject.transform;
		// _reposition supplies only local values, which are copied onto the accessory. It must be
		// non-null whenever _newAcce is.
		myHairAcce1.transform.localPosition = _reposition.localPosition;
		myHairAcce1.transform.localEulerAngles = _reposition.localEulerAngles;
		myHairAcce1.transform.localScale = _reposition.localScale;
		// Unlike the glasses path, the material comes from the argument rather than the stored
		// materialIndex_HairAcce.
		myHairAcce1.GetComponent<poserHairAcceController>().SetMaterial(_material);
	}

}
