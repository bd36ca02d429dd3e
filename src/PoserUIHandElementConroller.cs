/*
 * Drives one icon cell in a selectable list. Each Init variant stores the parent object and index,
 * sets a type code and builds the icon sprite name from a format string. It then applies the lock
 * state through Refresh and hides the selection highlight. OnClickThis uses the type code to
 * choose which popup manager component on the parent gets SelectItem(myIndex). So one of the Init
 * methods must run before the cell is clicked, and the parent must carry the component that
 * matches the code.
 */
using UnityEngine;

public class PoserUIHandElementConroller : MonoBehaviour
{
    public int myIndex;


    public UISprite spriteIcon;
    public UISprite spriteSelector;
    public UISprite spriteLock;
    public UISprite spriteLock_ProOnly;

    public GameObject parentObject;
    public bool isLock = true;
    public bool isProOnly = false;

    /// <summary>
    /// The type code picks the receiver in OnClickThis: 1 model pose, 2 prop element, 3 main props
    /// and 5 animation are set by their Init variants. Codes 0, 4 and 6 can only come through Init.
    /// </summary>
    public int myType = 0;

    void Start()
    {
    }

    void Update()
    {
    }

    public void InitMainProps(GameObject _parent, int _tapIndex, int _index, bool _isLock, string _iconName, bool _isProOnly)
    {
        myType = 3;

        parentObject = _parent;
        myIndex = _index;

        // The icon name is used as part of the format string, and the index is zero-padded to two
        // digits, so index 7 appends "07".
        spriteIcon.spriteName = string.Format(_iconName + "{0:00}", _index);
        spriteIcon.MakePixelPerfect();

        Refresh(_isLock, _isProOnly);

        spriteSelector.enabled = false;
    }

    public void InitPropElement(GameObject _parent, int _tapIndex, int _index, bool _isLock, string _iconName, bool _isProOnly)
    {
        myType = 2;

        parentObject = _parent;
        myIndex = _index;

        spriteIcon.spriteName = string.Format(_iconName + "{0:00}", _index);
        spriteIcon.MakePixelPerfect();

        Refresh(_isLock, _isProOnly);

        spriteSelector.enabled = false;

    }

    public void InitModelPose(GameObject _parent, int _tapIndex, int _index, bool _isLock, string _iconName, bool _isProOnly)
    {
        spriteLock.gameObject.SetActive(false);
        myType = 1;

        parentObject = _parent;
        myIndex = _index;

        // Model poses are numbered from one, so index 0 loads the sprite ending in "01".
        spriteIcon.spriteName = string.Format(_iconName + "{0:00}", _index + 1);
        spriteIcon.MakePixelPerfect();

        Refresh(_isLock, _isProOnly);

        spriteSelector.enabled = false;
    }

    public void InitAnim(GameObject _parent, int _tapIndex, int _index, bool _isLock, string _iconName, string _animName, bool _isProOnly)
    {

        spriteLock.gameObject.SetActive(false);
        myType = 5;
        parentObject = _parent;
        myIndex = _index;

        // Here the icon name is itself the format pattern, and the animation name fills its {0}
        // placeholder.
        spriteIcon.spriteName = string.Format(_iconName, _animName);
        spriteIcon.MakePixelPerfect();

        Refresh(_isLock, _isProOnly);

        spriteSelector.enabled = false;
    }

    public void Init(GameObject _parent, int _index, bool _isLock, int _elementType = 0, bool _isProOnly=false)
    {
        myType = _elementType;

        parentObject = _parent;
        myIndex = _index;

        spriteIcon.spriteName = string.Format("Img_PoserUI_Icon_HandPose_" + "{0:00}", _index);
        spriteIcon.MakePixelPerfect();

        Refresh(_isLock, _isProOnly);

        spriteSelector.enabled = false;
    }

    /// <summary>
    /// The pro flag has to be stored before the one-argument overload runs, because that overload
    /// reads isProOnly.
    /// </summary>
    public void Refresh(bool _isLock, bool _isProOnly)
    {
        isProOnly = _isProOnly;
        Refresh(_isLock);
    }

    /// <summary>
    /// Called alone, this keeps whatever pro-only flag was last stored.
    /// </summary>
    public void Refresh(bool _isLock)
    {
        isLock = _isLock;

        // Pro-only takes priority over the lock: the pro badge shows, the plain lock hides, and
        // the icon colour is left as it was.
        if (isProOnly)
        {
            spriteLock_ProOnly.gameObject.SetActive(true);
            spriteLock.gameObject.SetActive(false);
        }
        else
        {
            if (_isLock)
            {
                spriteIcon.color = Color.gray;
                spriteLock.gameObject.SetActive(true);
                spriteLock_ProOnly.gameObject.SetActive(false);
            }
            else
            {
                spriteIcon.color = Color.white;
                spriteLock.gameObject.SetActive(false);
                spriteLock_ProOnly.gameObject.SetActive(false);
            }
        }
    }

    public void SetSelect(bool bToggle)
    {
        spriteSelector.enabled = bToggle;
    }

    /// <summary>
    /// Any code outside 0 to 6 does nothing. The parent must have the matching manager component,
    /// because GetComponent's result is used without a check.
    /// </summary>
    public void OnClickThis()
    {
        if (myType == 0)
        {
            parentObject.GetComponent<poserPresetLoadPopupManager>().SelectItem(myIndex);
        }
        else if( myType == 1)
        {
            parentObject.GetComponent<poserModelPresetLoadPopupManager>().SelectItem(myIndex);
        }
        else if(myType == 2)
        {
            parentObject.GetComponent<poserHeadPropPopupManager>().SelectItem(myIndex);
        }
        else if (myType == 3)
        {
            parentObject.GetComponent<PoserMainPropPopupManager>().SelectItem(myIndex);
        }
        else if (myType == 4)
        {
            parentObject.GetComponent<PoserHandPoseAndPropPopupManager>().SelectItem(myIndex);
        }
        else if (myType == 5)
        {
            parentObject.GetComponent<PoserAnimationPresetPopup>().SelectItem(myIndex);
        }
        else if (myType == 6)
        {
            parentObject.GetComponent<poserShoePropPopupManager>().SelectItem(myIndex);
        }
    }
}
