/*
 * Shop panel that calls CompleteDLC on every item when it opens or refreshes and closes on Escape.
 * PoserShopItemInfo holds per-item flags that are serialized for the inspector.
 */
using UnityEngine;
using System;

public class PoserShop : MonoBehaviour {

    public PoserShopItem[]    items;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Update runs only while the panel is active, so Escape closes it only when it is shown.
        if( Input.GetKeyUp(KeyCode.Escape) ){
            Close();
        }
	}


    public void Open()
    {
        gameObject.SetActive(true);
		foreach (PoserShopItem item in items)
			item.CompleteDLC();
    }

    public void Refresh()
    {
		foreach (PoserShopItem item in items)
			item.CompleteDLC();
    }

  
	


    public void Close()
    {
        gameObject.SetActive(false);
    }

}

[Serializable]
public class PoserShopItemInfo
{
    public bool isNew = false;
    public bool isDiscount = false;
    public float discountRate = 0;
}
