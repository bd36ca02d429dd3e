/*
 * Runs a popup for picking a model's head props across three tabs: hair, glasses and hair
 * accessory. OpenPopup stores the target model and either builds the tab buttons through Init on
 * first use or jumps straight to SelectTap. SelectTap destroys and re-instantiates the slot
 * prefabs under GridController, with a count that depends on the tab and the model type, and flags
 * each slot as locked or pro-only unless the user has purchased. SelectItem applies an unlocked
 * slot through poserMainManager, and onClickAccept hands the current tab and index to
 * SetModelPreset.
 */
using System.Collections.Generic;
using UnityEngine;

public class poserHeadPropPopupManager : MonoBehaviour
{
	public UIGrid GridController;
	public UILabel labelPurchase;
	public UILabel labelDesc;
	public UILabel labelTitle;
	public UILabel labelClosePopup;
	public UILabel labelAccept;
	public UIScrollView scrollMain;
	public UIGrid TapGrid;
	public UIScrollView scrollTap;

	public bool bChangeThisPopup;
	/// <summary>
	/// Set at the end of SelectTap and consumed by LateUpdate, which repeats the grid layout a
	/// frame later.
	/// </summary>
	public bool reserveRefresh;

	/// <summary>
	/// Starts at -1 so that the first SelectTap call can never match it and always builds the
	/// slots.
	/// </summary>
	public int curSelectedTap = -1;
	public int curSelectedIndex = -1;

    public poserModelController targetModel;

    public List<PoserUIHandElementConroller> myPropList = new List<PoserUIHandElementConroller>();
	public List<PoserTapElementController> myTapList = new List<PoserTapElementController>();

	public UILabel labelWatchAds;
	private int curSelectedModelID;

	/// <summary>
	/// Makes the next SelectTap rebuild even when the tab is unchanged; SelectTap clears it once it
	/// has started the rebuild.
	/// </summary>
	private bool isRefresh;


	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// The Escape key closes the popup the same way the close button does.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			onClickClose();
		}


	}

	void FixedUpdate()
	{
	}

	//광고
	public void OnClickVideoAds()
	{


	}



	void LateUpdate()
	{

		// Destroyed slots stay until the end of the frame, so the Reposition inside SelectTap may
		// still count them; this second pass lays out only the new slots.
		if (reserveRefresh)
		{
			GridController.Reposition();
			scrollMain.ResetPosition();

			reserveRefresh = false;
		}
	}

	/// <summary>
	/// Free users get the first four hair slots (0-3), the first three glasses slots (0-2) and the
	/// first four accessory slots; any later index is locked, and any tab other than 0-2 is never
	/// locked.
	/// </summary>
	bool IsLock(int _tab, int _index)
	{
		if (poserMainManager.instance.IsPurchaseUser()) return false;

		if (_tab == 0)
		{
			if (_index > 3) return true;
		}
		else if (_tab == 1)
		{
			if (_index > 2) return true;
		}
		else if (_tab == 2)
		{
			if (_index > 3) return true;
		}

		return false;
	}

	/// <summary>
	/// The rules match IsLock except on tab 1: glasses index 2 is pro-only but not locked, so it is
	/// shown and can be tapped but is not applied.
	/// </summary>
	bool IsProOnly(int _tab, int _index)
	{
		if (poserMainManager.instance.IsPurchaseUser()) return false;

		if (_tab == 0)
		{
			if (_index > 3) return true;
		}
		else if (_tab == 1)
		{
			if (_index >= 2) return true;
		}
		else if (_tab == 2)
		{
			if (_index >= 4) return true;
		}

		return false;
	}

	/// <summary>
	/// Keeps the existing slots and only recomputes their flags, using the list position as the
	/// index.
	/// </summary>
	void RefreshSlot(int _tab)
	{
		for (int i = 0; i < myPropList.Count; ++i)
		{
			bool isLock = IsLock(_tab, i);
			bool isProOnly = IsProOnly(_tab, i);

			myPropList[i].Refresh(isLock, isProOnly);
		}
	}

	/// <summary>
	/// The same tab only refreshes flags unless OpenPopup or Init set isRefresh, which forces a
	/// rebuild so a different model's hair set replaces the old slots.
	/// </summary>
	public void SelectTap(int _tapIndex, int _defaultSelect = 0, int _modelType = 0)
	{
		if (!isRefresh)
		{
			if (_tapIndex == curSelectedTap)
			{
				RefreshSlot(_tapIndex);
				return;
			}
		}

		isRefresh = false;

		curSelectedTap = _tapIndex;

		// The same slot prefab serves all three tabs; only the sprite and count differ.
		GameObject temp = Resources.Load("PrefabUI_HandPoseSlot") as GameObject;

		for (int i = 0; i < myPropList.Count; ++i)
		{
			GameObject.DestroyObject(myPropList[i].gameObject);
		}

		myPropList.Clear();

		// Model types the switch does not list keep three slots and an empty sprite name.
		int count = 3;
		string spritename = string.Empty;

		if (_tapIndex == 0)
		{
			switch (_modelType)
			{
				case 0:
					spritename = "Img_PoserUI_Icon_Poseset_Hair_Male_Standard_";
					count = 9;
					break;
				case 1:
				case 6:
				case 7:
					spritename = "Img_PoserUI_Icon_Poseset_Hair_Female_Standard_";
					count = 16;
					break;
				case 2:
					spritename = "Img_PoserUI_Icon_Poseset_Hair_Male_Shorty_";
					count = 6;
					break;
				case 3:
				case 8:
					spritename = "Img_PoserUI_Icon_Poseset_Hair_Female_Shorty_";
					count = 16;
					break;
				case 4:
				case 5:
					spritename = "Img_PoserUI_Icon_Poseset_Hair_Tiny_";
					count = 9;
					break;
				case 9:
					spritename = "Img_PoserUI_Icon_Poseset_Hair_Male_Superhero_";
					count = 9;
					break;
				case 10:
					spritename = "Img_PoserUI_Icon_Poseset_Hair_Female_Superhero_";
					count = 6;
					break;
				case 11:
					spritename = "Img_PoserUI_Icon_Poseset_Hair_Male_Bigman_";
					count = 3;
					break;
			}


			for (int i = 0; i < count; ++i)
			{
				GameObject c = NGUITools.AddChild(GridController.gameObject, temp);
				bool isLock = IsLock(_tapIndex, i);
				bool isProOnly = IsProOnly(_tapIndex, i);

				// On the hair tab, slot 0 takes the glasses icon instead of a hair sprite.
				if (i == 0)
				{
					c.GetComponent<PoserUIHandElementConroller>().InitPropElement(gameObject, _tapIndex, i, isLock, "Img_PoserUI_Icon_Prop_Glasses", isProOnly);
				}
				else
				{
					c.GetComponent<PoserUIHandElementConroller>().InitPropElement(gameObject, _tapIndex, i, isLock, spritename, isProOnly);
				}


				myPropList.Add(c.GetComponent<PoserUIHandElementConroller>());
			}
		}
		else if (_tapIndex == 1)
		{
			count = 6;
			spritename = "Img_PoserUI_Icon_Prop_Glasses";

			for (int i = 0; i < count; ++i)
			{
				GameObject c = NGUITools.AddChild(GridController.gameObject, temp);
				bool isLock = IsLock(_tapIndex, i);
				bool isProOnly = IsProOnly(_tapIndex, i);

				c.GetComponent<PoserUIHandElementConroller>().InitPropElement(gameObject, _tapIndex, i, isLock, spritename, isProOnly);
				myPropList.Add(c.GetComponent<PoserUIHandElementConroller>());
			}
		}
		else
		{
			count = 12;

			spritename = "Img_PoserUI_Icon_Props_HairAcce_";

			for (int i = 0; i < count; ++i)
			{
				GameObject c = NGUITools.AddChild(GridController.gameObject, temp);
				bool isLock = IsLock(_tapIndex, i);
				bool isProOnly = IsProOnly(_tapIndex, i);

				c.GetComponent<PoserUIHandElementConroller>().InitPropElement(gameObject, _tapIndex, i, isLock, spritename, isProOnly);
				myPropList.Add(c.GetComponent<PoserUIHandElementConroller>());
			}
		}

		// Highlights the tab button whose myIndex matches; all others are cleared.
		for (int i = 0; i < myTapList.Count; ++i)
		{
			if (myTapList[i].myIndex == _tapIndex)
			{
				myTapList[i].SetSelect(true);
			}
			else
			{
				myTapList[i].SetSelect(false);
			}
		}

		GridController.Reposition();
		scrollMain.ResetPosition();

		// The default selection is only highlighted here and is not applied to the model.
		curSelectedIndex = _defaultSelect;

		SelectItemOnly(curSelectedIndex);

		reserveRefresh = true;


	}

	public void Init(int _selectedTap = 0, int _selectID = 0, int _selectModelType = 0)
	{
		// The slots are emptied below, so SelectTap must rebuild them even for the same tab.
		isRefresh = true;

		for (int i = 0; i < myPropList.Count; ++i)
		{
			GameObject.DestroyObject(myPropList[i].gameObject);
		}


		myPropList.Clear();

		for (int i = 0; i < myTapList.Count; ++i)
		{
			GameObject.DestroyObject(myTapList[i].gameObject);
		}

		myTapList.Clear();

		// These keys give the tab captions in tab order, and RefreshText uses the same array, so
		// the two must stay in step.
		int[] strKeys = new int[] { 144, 145, 269 };
		int count = 3;

		GameObject temp = Resources.Load("PoseTabElement") as GameObject;

		for (int i = 0; i < count; ++i)
		{
			GameObject c = NGUITools.AddChild(TapGrid.gameObject, temp);

			c.GetComponent<PoserTapElementController>().Init(gameObject, poserMainManager.instance.GetXmlString(strKeys[i]), i, false, 1);
			myTapList.Add(c.GetComponent<PoserTapElementController>());
		}

		TapGrid.Reposition();

		SelectTap(_selectedTap, _selectID, _selectModelType);

		// The ads label is hidden in both branches; only the purchase label depends on purchase
		// status.
		if (poserMainManager.instance.IsPurchaseUser())
		{
			labelPurchase.gameObject.SetActive(false);
			labelWatchAds.gameObject.SetActive(false);
		}
		else
		{
			labelPurchase.gameObject.SetActive(true);
			labelWatchAds.gameObject.SetActive(false);
		}
	}

	public void OpenPopup(poserModelController _targetModel)
	{
		// Forces a rebuild even when tab 0 is already showing, because this model's type may call
		// for a different hair set.
		isRefresh = true;

		poserMainManager.instance.ShowUnderMainMenu(false);

		targetModel = _targetModel;

		gameObject.SetActive(true);
		bChangeThisPopup = false;

		// An empty tab list means Init has never run, so the tab buttons must be created first.
		if (myTapList.Count == 0)
		{
			Init(0, _targetModel.EquipHairType, _targetModel.modelID);
		}
		else
		{
			SelectTap(0, _targetModel.EquipHairType, _targetModel.modelID);
		}


		curSelectedIndex = _targetModel.EquipHairType;
		RefreshText();
		SelectItemOnly(curSelectedIndex);
	}





	/// <summary>
	/// Renames the existing tab buttons in place; there must be no more tabs than the three keys.
	/// </summary>
	public void RefreshText()
	{
		int[] strKeys = new int[] { 144, 145, 269 };

		for (int i = 0; i < myTapList.Count; i++)
		{
			myTapList[i].RefreshThis(poserMainManager.instance.GetXmlString(strKeys[i]));
		}
	}

	/// <summary>
	/// Rebuilds everything on the current tab with slot 0 selected; with no target model, it falls
	/// back to model type 0.
	/// </summary>
	public void RefreshList()
	{
		if (targetModel == null)
		{
			Init(curSelectedTap, 0, 0);
		}
		else
		{
			Init(curSelectedTap, 0, targetModel.modelID);
		}
	}

	public void RefreshThisCategory()
	{
		RefreshSlot(curSelectedTap);
	}

	/// <summary>
	/// Changes only the highlight and curSelectedIndex; nothing is applied to the model.
	/// </summary>
	public void SelectItemOnly(int _index)
	{
		curSelectedIndex = _index;

		for (int i = 0; i < myPropList.Count; ++i)
		{
			if (myPropList[i].myIndex == _index)
			{
				myPropList[i].SetSelect(true);
			}
			else
			{
				myPropList[i].SetSelect(false);
			}
		}
	}

	/// <summary>
	/// curSelectedIndex changes even when the tapped slot is locked or pro-only; in that case no
	/// slot is highlighted and nothing is applied.
	/// </summary>
	public void SelectItem(int _index)
	{
		curSelectedIndex = _index;

		for (int i = 0; i < myPropList.Count; ++i)
		{
			if (myPropList[i].myIndex == _index)
			{
				if (myPropList[i].isLock == false && myPropList[i].isProOnly == false)
				{
					myPropList[i].SetSelect(true);


					// The current tab decides which prop setter receives the index.
					if (curSelectedTap == 0)
					{
						poserMainManager.instance.SetHairProp(_index);
					}
					else if (curSelectedTap == 1)
					{
						poserMainManager.instance.SetGlassesProp(_index);
					}
					else
					{
						poserMainManager.instance.SetHairAcceProp(_index);
					}
				}
			}
			else
			{
				myPropList[i].SetSelect(false);
			}
		}
	}

	public void onClickClose()
	{
		// Restores the main menu that OpenPopup hid before hiding this popup.
		poserMainManager.instance.ShowUnderMainMenu(true);
		gameObject.SetActive(false);
		poserMainManager.instance.OnCloseHeadPropPopup();
	}

	public void onClickAccept()
	{
		// -1 means nothing is selected yet, so there is nothing to accept.
		if (curSelectedIndex < 0) return;


		poserMainManager.instance.SetModelPreset(curSelectedTap, curSelectedIndex, false);

	}


	public void onClickTap(int _tapIndex)
	{
		// Each tab highlights what is equipped in it: hair, glasses or hair accessory.
		int equipped;
		if (_tapIndex == 0)
		{
			equipped = targetModel.EquipHairType;
		}
		else if (_tapIndex == 1)
		{
			equipped = targetModel.EquipAcceType;
		}
		else
		{
			equipped = targetModel.EquipHairAcceType;
		}
		SelectTap(_tapIndex, equipped, targetModel.modelID);
	}
}
