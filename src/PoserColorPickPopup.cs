/*
 * Shows a grid of color buttons for a model (type 1) or a prop (type 2) and sends the chosen color
 * to poserMainManager. OpenPopup reads the current material indices, resets the tab state and
 * calls OnClickTap. OnClickTap destroys the previous buttons and builds a new set; the button
 * count and colors depend on the popup type and the tab. Each button calls back into ColorPick,
 * which marks that button as selected and applies its color to the part chosen by
 * selectedTapIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoserColorPickPopup : MonoBehaviour
{
    public UIGrid pickerGrid;
    public PoserUIClipController clipController;
	public List<PoserTapElementController> tapList = new List<PoserTapElementController>();

	/// <summary>
	/// Palettes for eye tabs 5 and 6 and for shoe tab 8 of the model popup. OnClickTap reads
	/// eyeColors[0..14] and shoeColors[0..1], so they need at least 15 and 2 entries.
	/// </summary>
	public Color[] eyeColors;
	public Color[] shoeColors;

    private List<PoserColorPick> colorPicks = new List<PoserColorPick>();
    /// <summary>
    /// -1 means no tab built yet, so the next OnClickTap never takes the early return; OpenPopup
    /// sets it so each opening builds a fresh grid.
    /// </summary>
    private int selectedTapIndex = -1;
    /// <summary>
    /// Current material index of each part, read from the selected model or prop in OpenPopup and
    /// updated by ColorPick.
    /// </summary>
    private int selectedID_Skin = -1;
    private int selectedID_Hair = -1;
    private int selectedID_LeftHand = -1;
    private int selectedID_RightHand = -1;
    private int selectedID_LeftEye = -1;
    private int selectedID_RightEye = -1;
    private int selectedID_Prop = -1;

    // type = 1 model,   type = 2  prop
    private int popupType = -1;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (UnityEngine.Input.GetKeyUp(KeyCode.Escape))
        {
            ClosePopup();
        }
    }

    // type = 1 model,   type = 2  prop
    public void OpenPopup(int _type, int _prevSelectedColor, int _selectedTapIndex)
    {
		if (_type == 1)
        {
            int[] modelTempText = { 235, 236, 237, 238, 145, 259, 260, 269, 301 };     // Color : Skin, Hair, Hand Stick, Hand Stick, Eye Glass, Eye Left, Eye Right, Accessory, Shoes
            // Tab labels are written only when the popup opens on tab 0. tapList needs at least as
            // many entries as modelTempText, which has nine.
            if (_selectedTapIndex == 0)
            {
                for (int i = 0; i < modelTempText.Length; i++)
                {
					tapList[i].Init(gameObject, poserMainManager.instance.GetXmlString(modelTempText[i]), i, false, 5);
                }
            }
            selectedID_Skin = poserMainManager.instance.curSelectedModel.materialIndex;
            selectedID_Hair = poserMainManager.instance.curSelectedModel.materialIndex_Hair;
            // Hand colors come from each hand controller, so the hand tabs start from the prop
            // each hand currently holds.
            selectedID_LeftHand = poserMainManager.instance.curSelectedModel.myLeftHandController.GetPropMaterialIndex();
            selectedID_RightHand = poserMainManager.instance.curSelectedModel.myRightHandController.GetPropMaterialIndex();
        }
        else
        {
            selectedID_Prop = poserMainManager.instance.curSelectedProp.materialIndex;
        }

        popupType = _type;
        selectedTapIndex = -1;
        // popupType must be set before this call, because OnClickTap picks the button count and
        // colors from it.
        OnClickTap(_selectedTapIndex);
        pickerGrid.Reposition();
    }

    public void ClosePopup()
    {
        gameObject.SetActive(false);
    }

    public void ColorPick(int type, int _id)
    {
        if (type == 1)
        {
            // Only the button whose id equals _id shows its selection marker; every other marker
            // is cleared.
            for (int i = 0; i < colorPicks.Count; i++)
            {
                if (colorPicks[i].id == _id)
                {
                    colorPicks[i].seletedObj.SetActive(true);
                }
                else
                {
                    colorPicks[i].seletedObj.SetActive(false);
                }
            }
            // selectedTapIndex picks the part: 0 is skin, 1 is hair, 2 and 3 are the left and
            // right hand props (hand side 0 and 1). Tabs 4 to 8 go straight to the manager without
            // being recorded here.
            if (selectedTapIndex == 0)
            {
                selectedID_Skin = _id;
                poserMainManager.instance.OnClickModelMenu_ChangeColor(_id);
            }
            else if (selectedTapIndex == 1)
            {
                selectedID_Hair = _id;
                poserMainManager.instance.ChangeHairMaterial(_id);
            }
            else if (selectedTapIndex == 2)
            {
                selectedID_LeftHand = _id;
                poserMainManager.instance.ChangeHandPropMaterial(0, _id);
            }
            else if (selectedTapIndex == 3)
            {
                selectedID_RightHand = _id;
                poserMainManager.instance.ChangeHandPropMaterial(1, _id);
            }
            else if (selectedTapIndex == 4)
            {
                poserMainManager.instance.ChangeGlassesMaterial(_id);
            }
            else if (selectedTapIndex == 5)
            {
                poserMainManager.instance.ChangeEyeMaterial(0, _id);
            }
            else if (selectedTapIndex == 6)
            {
                poserMainManager.instance.ChangeEyeMaterial(1, _id);
            }
            else if (selectedTapIndex == 7)
            {
                poserMainManager.instance.ChangeHairAcceMaterial(_id);
            }
            else if (selectedTapIndex == 8)
            {
                poserMainManager.instance.ChangeShoeMaterial(_id);
            }
        }
        else if (type == 2)
        {
            for (int i = 0; i < colorPicks.Count; i++)
            {
                if (colorPicks[i].id == _id)
                {
                    colorPicks[i].seletedObj.SetActive(true);
                }
                else
                {
                    colorPicks[i].seletedObj.SetActive(false);
                }
            }
            // A prop popup has a single color target, so the tab index plays no part.
            poserMainManager.instance.ChangeGlobalPropMaterial(_id);
        }
    }

    public void AcceptCurrentColor()
    {

    }

    public void OnClickTap(int _index)
    {
		for (int i = 0; i < tapList.Count; i++)
		{
			if(tapList[i].myIndex == _index)
			{
				tapList[i].SetSelect(true);
			}
			else
			{
				tapList[i].SetSelect(false);
			}
		}

        // The tab highlight is refreshed first. Clicking the tab that is already open therefore
        // only re-highlights it and keeps the existing buttons.
        if (selectedTapIndex == _index)
        {
            return;
        }

        selectedTapIndex = _index;

        // Button count is 16 by default and for every prop popup. In the model popup, tab 0 has
        // 12, tabs 5 to 7 have 15 and tab 8 has 2; for example, model tab 6 builds 15 buttons.
        int curTotalCount = 16;
        if (popupType == 1)
        {
            if (_index == 0)
            {
                curTotalCount = 12;
            }
            else if (_index == 5 || _index == 6 || _index == 7 )
            {
                curTotalCount = 15;
            }
			else if( _index == 8)
			{
				curTotalCount = 2;
			}
        }

        for (int i = 0; i < colorPicks.Count; i++)
        {
            // Unity destroys objects only after the current update. Detaching them from the grid
            // first keeps the old buttons out of the Reposition at the end of this method.
            colorPicks[i].transform.parent = null;
            Destroy(colorPicks[i].gameObject);
        }
        colorPicks.Clear();

        GameObject loadFrame = Resources.Load("PrefabUI_ColorPickButton") as GameObject;
        for (int i = 0; i < curTotalCount; i++)
        {
            GameObject pickObj = NGUITools.AddChild(pickerGrid.gameObject, loadFrame);
            // Each button is given the popup type and its slot number i, the same index used below
            // to look up its color.
            pickObj.GetComponent<PoserColorPick>().Init(popupType, i);
            if (popupType == 1 && _index == 0)
            {
                // Skin buttons show the model materials, eye tabs 5 and 6 use eyeColors and shoe
                // tab 8 uses shoeColors. Every other tab, including tab 7, shows prop materials.
                pickObj.GetComponent<PoserColorPick>().ChangeColor(poserMainManager.instance.GetModelMaterial(i).color);
            }
            else
            {
                if ( popupType == 1 && (_index == 5 || _index == 6) )
                {
                    pickObj.GetComponent<PoserColorPick>().ChangeColor(eyeColors[i]);
                }
				else if(popupType == 1 && _index == 8)
				{
					pickObj.GetComponent<PoserColorPick>().ChangeColor(shoeColors[i]);
				}
				else
				{
					pickObj.GetComponent<PoserColorPick>().ChangeColor(poserMainManager.instance.GetPropMaterial(i).color);
				}
            }
            // ColorPick handles the button's clicks. The button is also kept in colorPicks so that
            // the next tab change can destroy it and ColorPick can toggle its marker.
            pickObj.GetComponent<PoserColorPick>().onClickDelegate += ColorPick;
            colorPicks.Add(pickObj.GetComponent<PoserColorPick>());
        }
        pickerGrid.Reposition();
    }
}
