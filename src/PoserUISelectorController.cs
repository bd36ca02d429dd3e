/*
 * Keeps a grid of tab icons for the scene's models and props, each keyed by a category and a
 * unique ID. It tracks the selected pair and fills a name tag panel with visibility, hair physics
 * and dress toggles. Clicks and toggle changes are forwarded to poserMainManager.instance.
 * myChildren is a cached snapshot of the grid's poserTabElementController components. It is
 * rebuilt right after an add, but only in LateUpdate after removals; until then, removed entries
 * stay in it as null slots.
 */
using UnityEngine;


public class PoserUISelectorController : MonoBehaviour
{
    public UIGrid myGrid;

    public poserTabElementController[] myChildren;
    public GameObject curSelectInfo;
    public UILabel labelSelectModelName;
    public GameObject prefabElement;
    public poserToggleButtonController toggleButtonVisible;
    public poserToggleButtonController toggleHairPhysics;
    public poserToggleButtonController toggleDressEquip;
    public UISprite spriteBackgroundScrollView;
    public UISprite spriteNameTagIcon;
    public UISprite spriteNameTagColorBackground;
    /// <summary>
    /// -1 means nothing has been selected yet.
    /// </summary>
    int curSelectedCategory = -1;
    int curSelectedUniqID = -1;


    /// <summary>
    /// Set by removeAll and DeleteIcon so the snapshot and grid layout are rebuilt once in the next
    /// LateUpdate.
    /// </summary>
    bool reserveRefreshChild = false;

    void Start()
    {
        RefreshMyChild();

        // With no icons, the name tag and the scroll background are hidden; ShowName turns them
        // back on.
        if (myChildren.Length == 0)
        {
            curSelectInfo.SetActive(false);

            if (spriteBackgroundScrollView != null)
                spriteBackgroundScrollView.gameObject.SetActive(false);
        }
    }

    void Update()
    {

    }

    public void LateUpdate()
    {
        if (reserveRefreshChild)
        {
            reserveRefreshChild = false;

            RefreshMyChild();
            myGrid.Reposition();
        }
    }

    public void RefreshMyChild()
    {
        myChildren = myGrid.GetComponentsInChildren<poserTabElementController>();
    }

    public void AddIcon(int _category,int _type, int _uniqueID)
    {
        GameObject newObject = NGUITools.AddChild(myGrid.gameObject, prefabElement);
        newObject.GetComponent<poserTabElementController>().Init(this, _category, _type, _uniqueID);

        myGrid.Reposition();
        RefreshMyChild();

        if(myChildren.Length == 1)   // 리스트가 한개 밖에 없다면 포커싱
        {
            ChangeFocus(_category, _uniqueID);
        }
    }

    public void RefreshModelType(int _uniqueID, int _type) // 모델은 추가되고 나서 타입값이 나중에 갱신되므로 아이콘이미지 갱신 용도로 사용.
    {
        for(int i = 0; i < myChildren.Length; i++)
        {
            // Only model-category entries are matched, and only the first one with that ID is
            // re-initialised with the new type.
            if(myChildren[i].uniqueID == _uniqueID && myChildren[i].Category == (int)poserMainManager.TabEnum.ModelTab)
            {
                myChildren[i].Init(this, (int)poserMainManager.TabEnum.ModelTab, _type, _uniqueID);
                break;
            }
        }
    }

    /// <summary>
    /// Also records the pair as the current selection, which RefreshNameTag replays later.
    /// </summary>
    public void ShowName(int _category, int _uniqueID)
    {
        if (curSelectInfo.activeSelf == false)
        {
            curSelectInfo.SetActive(true);
            if (spriteBackgroundScrollView != null)
                spriteBackgroundScrollView.gameObject.SetActive(true);
        }

        curSelectedCategory = _category;
        curSelectedUniqID = _uniqueID;
       
        if (_category == (int)poserMainManager.TabEnum.ModelTab)
        {
            spriteNameTagIcon.spriteName = "Img_PoserUI_Icon_ModelSelected01";
            spriteNameTagIcon.MakePixelPerfect();

            spriteNameTagColorBackground.spriteName = "Img_PoserUI_ModelSelected_background01";

            int modelNameIndex = poserMainManager.instance.GetModelNameIndex(poserMainManager.instance.GetModelType(_uniqueID));
            labelSelectModelName.gameObject.GetComponent<PoserFixedString>().SetText(modelNameIndex);
            
            // A status of -1 hides the toggle, 0 shows it off, and any other value shows it on.
            int physicsHair = poserMainManager.instance.GetModelHairPhysicsStatus(_uniqueID);
            toggleHairPhysics.gameObject.SetActive(true);
            if (physicsHair == -1)
                toggleHairPhysics.gameObject.SetActive(false);
            else if (physicsHair == 0)
                toggleHairPhysics.SetToggle_Force(false);
            else
                toggleHairPhysics.SetToggle_Force(true);

            bool modelVisible = poserMainManager.instance.GetModelVisibleStatus(_uniqueID);
            toggleButtonVisible.SetToggle_Force(modelVisible);

            bool modelDress = poserMainManager.instance.GetModelDressStatus(_uniqueID);
            toggleDressEquip.gameObject.SetActive(true);
            toggleDressEquip.SetToggle_Force(modelDress);
        }
        else
        {
            spriteNameTagIcon.spriteName = "Img_PoserUI_Icon_Objects";
            spriteNameTagIcon.MakePixelPerfect();

            spriteNameTagColorBackground.spriteName = "Img_PoserUI_ModelSelected_background03";

            labelSelectModelName.gameObject.GetComponent<PoserFixedString>().SetText(168);

            toggleHairPhysics.gameObject.SetActive(false);

            bool propertyVisible = poserMainManager.instance.GetPropVisibleStatus(_uniqueID);
            toggleButtonVisible.SetToggle_Force(propertyVisible);

            toggleDressEquip.gameObject.SetActive(false);
        }
    }

    public void OnClickPhysicsHair()
    {
        // The toggle is flipped first, so the manager receives the new state.
        toggleHairPhysics.SetToggle();
        poserMainManager.instance.SetPhysicsHair(toggleHairPhysics.isOn);
    }

    public void OnClickModelUnderWear()
    {
        // While dress is on and the selected model's materialIndex is above 1, the click only
        // shows a two-second toast and the toggle keeps its state.
        if (toggleDressEquip.isOn 
            && poserMainManager.instance.curSelectedModel != null
            && poserMainManager.instance.curSelectedModel.materialIndex > 1)
        {
            poserMainManager.instance.toastMessageController.SetText(string.Empty, poserMainManager.instance.GetXmlString(216), 2f);
            return;
        }

        toggleDressEquip.SetToggle();
        poserMainManager.instance.SetModelDressUp(toggleDressEquip.isOn);
    }

    public void OnClickVisibleModel()
    {
        toggleButtonVisible.SetToggle();
        poserMainManager.instance.SetVisibleModel(toggleButtonVisible.isOn);
    }

    /// <summary>
    /// Every slot is nulled at once; the array is rebuilt later in LateUpdate.
    /// </summary>
    public void removeAll()
    {
        for (int i = 0; i < myChildren.Length; i++)
        {
            Destroy(myChildren[i].gameObject);
            myChildren[i] = null;
        }

        reserveRefreshChild = true;
    }

    /// <summary>
    /// Only the first entry matching both category and ID is removed.
    /// </summary>
    public void DeleteIcon(int _category,int _uniqueID)
    {
        for (int i = 0; i < myChildren.Length; i++)
        {
            if(myChildren[i] != null && myChildren[i].uniqueID == _uniqueID && myChildren[i].Category == _category)
            {
                Destroy(myChildren[i].gameObject);
                myChildren[i] = null;
                break;
            }
        }

        reserveRefreshChild = true;
    }

    /// <summary>
    /// If nothing was ever selected, this passes -1 for both category and ID.
    /// </summary>
    public void RefreshNameTag()
    {
        ShowName(curSelectedCategory, curSelectedUniqID);
    }

    public void OnClickElement(int _category, int _uniqueID)
    {
        ShowName(_category, _uniqueID);
        ChangeFocus(_category, _uniqueID);

        if (_category == (int)poserMainManager.TabEnum.ModelTab)
            poserMainManager.instance.SetSelectModel(_uniqueID, false, true);  // 모델좌표계에서 눌렀다 
        else
            poserMainManager.instance.SetSelectProp(_uniqueID, false, true);  // 소품좌표계에서 눌렀다.
    }

    /// <summary>
    /// Updates focus and the name tag only, without calling back into poserMainManager.
    /// </summary>
    public void SetSelect(int _category, int _uniqueID)
    {
        ChangeFocus(_category, _uniqueID);
        ShowName(_category, _uniqueID);
    }

    /// <summary>
    /// Exactly the matching entry gets focus and all others lose it; null slots left by deletions
    /// are skipped.
    /// </summary>
    public void ChangeFocus(int _category, int _uniqueID)
    {
        for (int i = 0; i < myChildren.Length; i++)
        {
            if (myChildren[i] == null) continue;
            if (myChildren[i].uniqueID == _uniqueID && myChildren[i].Category == _category)
            {
                myChildren[i].SetFocus(true);
            }
            else
            {
                myChildren[i].SetFocus(false);
            }
        }

        curSelectedCategory = _category;
        curSelectedUniqID = _uniqueID;
    }

    /// <summary>
    /// Same as OnClickElement except that true is passed as the second argument to the manager's
    /// select call.
    /// </summary>
    public void OnDoubleClickElement(int _category, int _uniqueID)
    {
        ShowName(_category, _uniqueID);
        ChangeFocus(_category, _uniqueID);

        if (_category == (int)poserMainManager.TabEnum.ModelTab)
            poserMainManager.instance.SetSelectModel(_uniqueID, true, true);  // 모델좌표계에서 눌렀다 
        else
            poserMainManager.instance.SetSelectProp(_uniqueID, true, true);  // 소품좌표계에서 눌렀다.
    }

    public int GetSelectedCategory()
    {
        return curSelectedCategory;
    }

    public int GetSElectedUniqueID()
    {
        return curSelectedUniqID;
    }

    public void OnClickGroup()
    {

    }

    public void SetGroup()
    {
        
    }

}
