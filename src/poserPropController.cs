using UnityEngine;
using DigitalRubyShared;

// 프랍 오브젝트에 붙은 스크립트
public class poserPropController : MonoBehaviour
{
	public PoserPropsType propType;

	public MeshRenderer myRenderer;
	bool isSelected = false;

	public int uniqueID = 0;
	public int propID = 0;
	public int propCategory;            //핸드프랍에서는 사용하지 않음
	public int parentModelUniqueID = 0; //무슨 모델에 붙어잇는지 식별

	//초기에 가지고 있던 변환 정보
	public Vector3 defaultPosition;
	public Vector3 defaultRotation;
	public Vector3 defaultScale;

    public Texture myTexture = null;
    public Texture myNormalTexture = null;

    public bool isForeArmOnly = false;
    public int materialIndex = 0;

    public bool isLockColor = false;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

	//핸드프랍을 손에 붙이는 경우 초기화
	public void InitHandProp(int _parentModelUniqueID, int _propID, int _attachPosition,
	                         Vector3 _DefaultPosition, Vector3 _defaultRotation, Vector3 _defaultScale, bool _isSelect = false) 
	{
		parentModelUniqueID = _parentModelUniqueID;
		propID = _propID;
		defaultPosition = _DefaultPosition;
		defaultRotation = _defaultRotation;
		defaultScale = _defaultScale;

		// Any attach position other than 0 counts as the right hand.
		if (_attachPosition == 0) {
			propType = PoserPropsType.leftHand;
		} else {
			propType = PoserPropsType.rightHand;
		}
        transform.localPosition = _DefaultPosition;		//프랍의 초기 트랜스폼을 설정해준 값대로 되돌림
		transform.localEulerAngles = defaultRotation;   //프랍의 초기 트랜스폼을 설정해준 값대로 되돌림
        transform.localScale = defaultScale;   //프랍의 초기 트랜스폼을 설정해준 값대로 되돌림

		SetSelect(_isSelect);
	}
	public void ResetScale()
	{
		transform.localScale = defaultScale;   //프랍의 초기 트랜스폼을 설정해준 값대로 되돌림
    }
	public void ResetRotate()
	{
		transform.localEulerAngles = defaultRotation;   //프랍의 초기 트랜스폼을 설정해준 값대로 되돌림
    }
	public void ResetPosition()
	{
		transform.localPosition = defaultPosition;		//프랍의 초기 트랜스폼을 설정해준 값대로 되돌림
    }
	public void ResetAll()
	{
        transform.localScale = defaultScale;   //프랍의 초기 트랜스폼을 설정해준 값대로 되돌림
        transform.localPosition = defaultPosition;		//프랍의 초기 트랜스폼을 설정해준 값대로 되돌림
        transform.localEulerAngles = defaultRotation;   //프랍의 초기 트랜스폼을 설정해준 값대로 되돌림
    }

	//포즈를 선택하여 나오는경우 초기화(타입이 Global)
	public void InitGlobalProp(int _categoryID,int _propID, int _propUniqueID, bool _bSelect = false)
	{
        // Global props keep their current transform; only hand props are reset to their defaults.
        propType = PoserPropsType.global;
		propCategory = _categoryID;
		propID = _propID;

		SetSelect(_bSelect);
	}

	//mesh Collider에서 지면과 닿는곳을 찾음
	public float FindGround()
	{
		MeshCollider curCollider = GetComponent<MeshCollider> ();
		// Bounds are in world space, so this returns the lowest world y of the collider. It needs
		// a MeshCollider on this object.
		Vector3 myMin   = curCollider.bounds.min;		//축으로 정렬된 경계의 최소점		
        return myMin.y;						//최소값의 y값(최저점의 y값을 반환)
	}

    /// <summary>
    /// This is ignored while isLockColor is set. Negative indices clamp to 0, and the upper bound
    /// is left to GetPropMaterial.
    /// </summary>
    public void ChangeMaterial(int _index, bool _isForcedUnSelected = false)
    {
        if (!isLockColor)
        {
            materialIndex = _index;

            if (materialIndex < 0)
                materialIndex = 0;

            if (_isForcedUnSelected == false)
                SetSelect(isSelected);
            else
                SetSelect(false);
        }
    }

    public void SetSelect(bool _bOn) 
	{
        // Unlocked props swap materials. Locked props keep their own material and only tint it,
        // cyan when selected and grey otherwise.
        if (!isLockColor)
        {
            if (_bOn)
            {
                myRenderer.material = poserMainManager.instance.GetPropMaterial_Selected();
            }
            else {
                myRenderer.material = poserMainManager.instance.GetPropMaterial(materialIndex);
            }

            // Both maps are set again after each swap so the prop keeps its own textures whichever
            // material is in use.
            myRenderer.material.SetTexture("_MainTex", myTexture);
            myRenderer.material.SetTexture("_BumpMap", myNormalTexture);
        }
        else
        {
            if (_bOn)
            {
                myRenderer.material.color = new Color(21.0f / 255.0f, 255.0f / 255.0f, 236.0f / 255.0f);
            }
            else
            {
                myRenderer.material.color = new Color(198.0f / 255.0f, 203.0f / 255.0f, 203.0f / 255.0f);
            }

            myRenderer.material.SetTexture("_MainTex", myTexture);
            myRenderer.material.SetTexture("_BumpMap", myNormalTexture);
        }
        // This is stored last so ChangeMaterial can reapply the current selection state.
        isSelected = _bOn;
	}

    public void RemoveMe()
    {
        // Removal goes through the gesture script, so this object needs a
        // FingersPanRotateScaleScript.
        GetComponent<FingersPanRotateScaleScript>().DestroyThis();
    }
}
