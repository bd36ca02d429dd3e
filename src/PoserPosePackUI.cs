/*
 * Configures one tab button in a pose or animation pack list and forwards clicks to the popup that
 * created it. Setting stores the parent object, index and type, sets the label text and picks an
 * icon sprite. OnClickThis later calls the parent's poserModelPresetLoadPopupManager for type 1 or
 * its PoserAnimationPresetPopup for type 2, so the parent must carry the matching component.
 */
using UnityEngine;

//포즈팩 UI상에서 관리하는 아이템에 대한 스크립트
public class PoserPosePackUI : MonoBehaviour
{
    public UIButton button;
    public UISprite buttonSprite;
    public GameObject selectedSprite;
    public PoserFixedString stringSet;

    GameObject _parentObject;

    public int _index { get; set; }
    public int _type { get; set; }
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void RemoveSelf()
    {
        // Detaching first takes the item out of its parent's children at once, since the destroy
        // itself is deferred until the end of the frame.
        transform.parent = null;
        DestroyObject(gameObject);
    }

    public void Setting(GameObject parent, int index,int type,int _title)
    {
        stringSet.SetText(_title);

        _parentObject = parent;
        _index = index;
        _type = type;
        // For type 1, indices 1 to 8 each pick a fixed icon; any other index, and any type other
        // than 1 or 2, leaves whatever sprite name was already set.
        if(type==1)
        {
            if(_index ==1)
            {
                buttonSprite.spriteName = "Img_PoserUI_Icon_CharacterPoseTab02";
            }
            else if(_index ==2)
            {
                buttonSprite.spriteName = "Img_PoserUI_Icon_CharacterPoseTab01";
            }
            else if(_index==3)
            {
                buttonSprite.spriteName = "Img_PoserUI_Icon_CharacterPoseTab03";
            }
            else if(_index==4)
            {
                buttonSprite.spriteName = "Img_PoserUI_Icon_CharacterPoseTab04";
            }
            else if (_index == 5)
            {
                buttonSprite.spriteName = "Img_PoserUI_Icon_CharacterPoseTab06";

			} else if (_index == 6) {
				buttonSprite.spriteName = "Img_PoserUI_Icon_CharacterPoseTab05";

			} else if (_index == 7) {
				buttonSprite.spriteName = "Img_PoserUI_Icon_PosePack05_DLC_MedievalWeapons";

			}
			// 현대무기도 포즈카테고리에 넣는 경우
			else if (_index == 8) {
				buttonSprite.spriteName = "Img_PoserUI_Icon_PosePack01_ModernWeapons01";

			}
		}
		else if (type==2)
		{

            if(_index == 0)
            {
                buttonSprite.spriteName = "Img_PoserUI_Icon_AnimationPack01_FemaleBasic";
            }
            else
            {
                buttonSprite.spriteName = "Img_PoserUI_Icon_AnimationPack01_B_Boying01";
            }
        }

        // Copying the chosen name into normalSprite keeps the button's idle look in step with the
        // sprite.
        button.normalSprite = buttonSprite.spriteName;
    }
    public void SetSelected(bool _isSelected)
    {
        selectedSprite.SetActive(_isSelected); 
    }

    public void OnClickThis()
    {
        if(_type == 1)
        {
            _parentObject.GetComponent<poserModelPresetLoadPopupManager>().OnClickCategory(_index);
        }
        else if(_type ==2)
        {
            _parentObject.GetComponent<PoserAnimationPresetPopup>().onClickTap(_index);
        }
    }

    public void RefreshThis(int _title)
    {
        stringSet.SetText(_title);
    }

   
}
