/*
 * Represents one save slot in the popup. It reads the slot's save version, description and
 * thumbnail from ObscuredPrefs under keys prefixed by its slot ID, and shows a thumbnail, a
 * placeholder sprite or a no-data label. Clicks are reported to the parent
 * PoserSaveLoadPopupManager.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class poserSaveSlotElementController : MonoBehaviour {

	public GameObject myParent;
	public int slotID;
	public UILabel labelNodata;
	public UITexture myThumbnail;
	public UISprite spriteLock;
	public UISprite spriteSelector;
	public UISprite spriteTempScreenShot;


	public bool bHasSaveFile;
	public Texture2D myTexture2D;
	public string myDesc = string.Empty;
	public bool isLockSlot = false;

	void Start()
	{

    }

	void Update()
	{

	}

	public void Init(GameObject _parent, int _slotID)
	{
        slotID = _slotID;
		myParent = _parent;
		spriteSelector.gameObject.SetActive(false);
        LoadFile_ProjectData_Thumbnail(); // Reloading everytime opens
        // Purchase users get every slot; other users get only slots 0 and 1, and slot 2 onwards is
        // locked.
        if (poserMainManager.instance.IsPurchaseUser())
        {
            spriteLock.gameObject.SetActive(false);
			isLockSlot = false;
		}
        else if(_slotID <= 1) 
		{
            isLockSlot = false;
            spriteLock.gameObject.SetActive(false);

        }
		else
		{
			isLockSlot = true;
            spriteLock.gameObject.SetActive(true);


        }
    }


    public void LoadFile_ProjectData_Thumbnail()
    {
        // For slot 3 the key is "3_SaveVersion". A missing key gives 0, and any version below 100
        // counts as no save.
        int saveVersion = ObscuredPrefs.GetInt(string.Format("{0}_SaveVersion", slotID), 0);
		if (saveVersion < 100) //empty data
		{
            bHasSaveFile = false;
			myThumbnail.mainTexture = null;
			myThumbnail.enabled = false;
            labelNodata.gameObject.SetActive(true);
            spriteTempScreenShot.gameObject.SetActive(false);
            return;
        }
        myThumbnail.enabled = true;
        myDesc = ObscuredPrefs.GetString(string.Format("{0}_SaveSlotDescription", slotID), "No Data");

        byte[] thumbnailArray = ObscuredPrefs.GetByteArray(string.Format("{0}_SaveSlotThumbImage", slotID), new byte());
        if(thumbnailArray != null)
        {
            // The previous thumbnail texture is destroyed before a new one replaces it. LoadImage
            // then resizes the texture to the stored image, and the widget is forced to 90 by 90
            // after MakePixelPerfect.
            Destroy(myTexture2D);
            Texture2D tex = new Texture2D(170, 170, TextureFormat.RGB24, false);
            myTexture2D = tex;
            tex.LoadImage(thumbnailArray);
            tex.Apply();
            myThumbnail.mainTexture = tex;
            myThumbnail.MakePixelPerfect();
			myThumbnail.width =  90;
			myThumbnail.height = 90;
        }

		

		bHasSaveFile = true;
        labelNodata.gameObject.SetActive(false);
		// A save without a thumbnail texture shows the placeholder screenshot sprite instead.
		if(myThumbnail.mainTexture == null)
		{
			spriteTempScreenShot.gameObject.SetActive(true);
		}
		else
		{
			spriteTempScreenShot.gameObject.SetActive(false);
		}
    }


	public void SelectThis(bool _bOnOff)
	{
		spriteSelector.gameObject.SetActive(_bOnOff);
	}

	public void Refresh()
	{
        LoadFile_ProjectData_Thumbnail();
	}
	public void OnClickSelected()
	{
		myParent.GetComponent<PoserSaveLoadPopupManager>().OnClickSlot(slotID);
	}

	public bool isSaveData()
	{
		return bHasSaveFile;
	}
}
