/*
 * Shows one portrait button in the start-pose popup and reports clicks to the owning popup
 * manager. Init must run first, because it stores the parent and the child index that OnClickThis
 * uses.
 */
using UnityEngine;

public class StartPoseElementController : MonoBehaviour
{
    /// 스타트폼 팝업 컨트롤러
    /// 
    private poserPopupStartPoseManager parent;
    public UISprite myPortrait;

    private int myID;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    // 초기화
    public void Init(poserPopupStartPoseManager _parent , int _modelID , int _childID)
    {
        parent = _parent;

        myID = _childID;

        // The sprite name is the model's prefix plus the 1-based child number in two digits. For
        // example, model 3 and child 0 give Img_PoserUI_Icon_Poseset_femaleshorty_Initial01; an
        // unknown model leaves only the number.
        myPortrait.spriteName = GetPortraitName(_modelID , _childID) + string.Format("{0:00}", _childID + 1);
        myPortrait.MakePixelPerfect();
    }

    // 외형 이름 알아오기
    public string GetPortraitName(int _modelID , int _childID)
    {
        switch (_modelID)
        {
            case 0: return "Img_PoserUI_Icon_Poseset_male_Initial";

            case 1: case 6: case 7: return "Img_PoserUI_Icon_Poseset_female_Initial";

            case 2: return "Img_PoserUI_Icon_Poseset_maleshorty_Initial";

            case 3: case 8: return "Img_PoserUI_Icon_Poseset_femaleshorty_Initial";

            case 4: case 5: return "Img_PoserUI_Icon_Poseset_tiny_Initial";

            case 9: return "Img_PoserUI_Icon_Poseset_malesuperhero_Initial";

            case 10: return "Img_PoserUI_Icon_Poseset_femalesuperhero_Initial";

            case 11: return "Img_PoserUI_Icon_Poseset_bigman_Initial";

            default: return string.Empty;
        }
    }

    // 클릭 이벤트
    public void OnClickThis()
    {
        // Passes the child index, not the model ID, to the parent.
        parent.OnClickChild(myID);
    }
}
