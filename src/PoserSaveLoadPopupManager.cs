/*
 * Runs the save and load slot popup. InitPopup sets the mode, binds each slot controller under the
 * grid to its index, and hides every action label. A click on a slot calls OnClickSlot, which
 * highlights that slot and shows save, load, delete or purchase options from its lock and data
 * state. The action handlers pass the selected index to the main manager's confirm or save calls.
 */
using UnityEngine;

public class PoserSaveLoadPopupManager : MonoBehaviour
{
	public UILabel  labelTitle, labelClose, labelDeleteCurrent, labelLoadCurrent, labelSaveCurrent, labelDescription, labelPurchase, labelPurchaseDesc;
	public UISprite iconTitle;
	public UIGrid rootGrid;
	public bool bModeLoad = true;
	/// <summary>
	/// Index into myChildren of the chosen slot; it is -1 after InitPopup until a slot is clicked.
	/// </summary>
	public int curSelectedID = -1;
	public poserSaveSlotElementController[] myChildren;
	public UILabel labelLoadCurrent_FreeMode;
	public UISprite spriteLoadCurrent_FreeModeIcon;

	private bool isRefresh = false;


	void Start()
	{

    }


	void Update()
	{
		// Escape closes this popup only while the main manager's popup object is inactive.
		if (!poserMainManager.instance.popupManager.gameObject.activeSelf && Input.GetKeyUp(KeyCode.Escape))
		{
			OnClickClose();
		}
	}

	public void FixedUpdate()
	{
		if (bModeLoad)
		{
		}
	}

	public void OnClickWatchAdsAfterLoad()
	{

	}

	public void RefreshThis()
	{
		

	}

	/// <summary>
	/// Shows or hides the regular load label; the free-mode load label is hidden in both cases.
	/// </summary>
	public void ShowLoadButton(bool _bShow)
	{
		if (!_bShow)
		{
			labelLoadCurrent_FreeMode.gameObject.SetActive(false);
			labelLoadCurrent.gameObject.SetActive(false);
		}
		else
		{
			labelLoadCurrent.gameObject.SetActive(true);
			labelLoadCurrent_FreeMode.gameObject.SetActive(false);
		}
	}
	
	public void InitPopup(bool isLoadMode)
	{
        isRefresh = true;
        poserMainManager.instance.ShowUnderMainMenu(false);
        bModeLoad = isLoadMode;
		curSelectedID = -1;
		gameObject.SetActive(true);
		// Slot controllers are collected from the grid only when the array is empty, so an array
		// filled in the inspector is kept. Each controller is given its array position, which
		// becomes the slot ID it reports back on click.
		if(myChildren.Length == 0)
			myChildren = rootGrid.GetComponentsInChildren<poserSaveSlotElementController>();
		for(int i = 0; i< myChildren.Length; i++)
		{
			myChildren[i].Init(gameObject , i);
		}
		RefreshThis();
		// Every action label starts hidden until a slot is selected.
		labelLoadCurrent.gameObject.SetActive(false);
		labelDeleteCurrent.gameObject.SetActive(false);
		labelDescription.gameObject.SetActive(false);
		labelSaveCurrent.gameObject.SetActive(false);
		labelLoadCurrent_FreeMode.gameObject.SetActive(false);
		labelPurchase.gameObject.SetActive(false);
		labelPurchaseDesc.gameObject.SetActive(false);


		// The title string and the icon both depend on the mode.
		if (isLoadMode)
		{
			labelTitle.gameObject.GetComponent<PoserFixedString>().SetText(35);
			iconTitle.spriteName = "Img_PoserUI_Icon_LoadPose01";
			iconTitle.MakePixelPerfect();
		}
		else
		{
			labelTitle.gameObject.GetComponent<PoserFixedString>().SetText(34);
			iconTitle.spriteName = "Img_PoserUI_Icon_SavePose01";
			iconTitle.MakePixelPerfect();
		}
	}

	/// <summary>
	/// In save mode, an unlocked slot offers save, plus its description when it holds data, and a
	/// locked slot offers only purchase. In load mode, a locked slot offers purchase, and an
	/// unlocked slot offers load and delete only when it holds data.
	/// </summary>
	public void OnClickSlot(int _slotID)
	{
		for (int i = 0; i < myChildren.Length; i++)
		{
			if (i == _slotID)
				myChildren[i].SelectThis(true);
			else
				myChildren[i].SelectThis(false);
		}
		curSelectedID = _slotID;
		if (!bModeLoad)
		{
			if (!myChildren[_slotID].isLockSlot)
			{
				labelPurchase.gameObject.SetActive(false);
				labelPurchaseDesc.gameObject.SetActive(false);
				labelLoadCurrent.gameObject.SetActive(false);
				labelSaveCurrent.gameObject.SetActive(true);
				if (myChildren[_slotID].isSaveData())
				{
					labelDescription.text = myChildren[_slotID].myDesc;
					labelDescription.gameObject.SetActive(true);
				}
				else
				{
					labelDescription.gameObject.SetActive(false);
				}
			}
			else
			{
				labelDescription.gameObject.SetActive(false);
				labelLoadCurrent.gameObject.SetActive(false);
				labelSaveCurrent.gameObject.SetActive(false);
				labelPurchase.gameObject.SetActive(true);
				labelPurchaseDesc.gameObject.SetActive(true);
			}
		}
		else
		{
			if (myChildren[_slotID].isLockSlot)
			{
				                           
				labelDescription.gameObject.SetActive(false);
				labelLoadCurrent.gameObject.SetActive(false);
				labelSaveCurrent.gameObject.SetActive(false);
				ShowLoadButton(false);
				labelPurchase.gameObject.SetActive(true);
				labelPurchaseDesc.gameObject.SetActive(true);
				labelDeleteCurrent.gameObject.SetActive(false);
			}
			else
			{
				labelPurchase.gameObject.SetActive(false);
				labelPurchaseDesc.gameObject.SetActive(false);
				if (myChildren[_slotID].isSaveData())
				{
					labelDescription.text = myChildren[_slotID].myDesc;
					labelDescription.gameObject.SetActive(true);
					labelDeleteCurrent.gameObject.SetActive(true);
					ShowLoadButton(true);
				}
				else
				{
					labelDescription.gameObject.SetActive(false);
					labelDeleteCurrent.gameObject.SetActive(false);
					ShowLoadButton(false);
				
				}
			}
		}
	}
	/// <summary>
	/// Delete and load act only on a slot that holds data; the main manager then asks for
	/// confirmation for that slot index.
	/// </summary>
	public void OnClickDeleteSelectSlot()
	{
		if (myChildren[curSelectedID].isSaveData())
		{
			poserMainManager.instance.ConfirmDeleteFile(curSelectedID);
		}
	}
	public void OnClickPurchase()
	{
	}
	public void OnClickLoadSelectedSlot()
	{
		if (myChildren[curSelectedID].isSaveData())
		{
			poserMainManager.instance.ConfirmLoadFile(curSelectedID);
		}
	}
	/// <summary>
	/// Saving over existing data goes through a confirmation, while an empty slot is written
	/// straight away.
	/// </summary>
	public void OnClickSaveSelectedSlot()
	{
		if (myChildren[curSelectedID].isSaveData())
		{
			poserMainManager.instance.ConfirmSaveFile(curSelectedID);
		}
		else
		{
			poserMainManager.instance.SaveFile_ProjectData(curSelectedID);
		}
	}

	/// <summary>
	/// Reloads every slot from storage, then re-applies the selected slot's labels through
	/// OnClickSlot.
	/// </summary>
	public void RefreshAll()
	{
		for (int i = 0; i < myChildren.Length; i++)
		{
			myChildren[i].Refresh();

		}
		OnClickSlot(curSelectedID);
	}

	public void RefreshSlotInfo(int _slot)
	{
		myChildren[_slot].Refresh();

	}
	/// <summary>
	/// Restores the menu underneath before hiding this popup.
	/// </summary>
	public void OnClickClose()
	{
		poserMainManager.instance.ShowUnderMainMenu(true);
		gameObject.SetActive(false);
	}

}
