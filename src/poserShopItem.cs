/*
 * A shop entry for one downloadable pack, chosen by dlcIndex, that fills its artwork, localized
 * name, description and billing price, and switches between purchasable and purchased states.
 * Start runs Init with the flags from itemInfo. CompleteDLC asks the main manager whether the pack
 * is owned and shows the matching state. PurchaseDLC hands the purchase to the billing manager.
 * Both CompleteDLC and PurchaseDLC return at once for dlcIndex zero or below.
 */
using UnityEngine;

public class PoserShopItem : MonoBehaviour {

	//UI&Label...
	public UISprite background;
	public UILabel nameLabel;
	public UILabel descLabel;
	public UILabel priceLabel;
	public UIButton detailButton;
	public UILabel detailLabel;
	public UIButton purchaseButton;
	public UILabel purchaseLabel;
	public GameObject purchaseComplete;
	public PoserShopItemInfo itemInfo; 
	public UILabel discountLabel;
	public GameObject discountObj;
	public GameObject newObj;
	public GameObject priceObj;

	public int dlcIndex = -1;

	/// <summary>
	/// Read from the main manager on every access, so it reflects purchases made after Init ran.
	/// </summary>
	public bool isComplete
	{
		get{
			return poserMainManager.instance.IsPurchaseDLC(dlcIndex);
		}
	}

	// Use this for initialization
	void Start () {
		Init(itemInfo.isNew, itemInfo.isDiscount, itemInfo.discountRate);
	}
	
	// Update is called once per frame
	void Update () {
	}

	/*-------------------------------------------------------------
	 * 아이템 창 초기화. 
	 * 순서대로 신규 적용 여부 / 할인 적용 여부 / 할인률
	 *------------------------------------------------------------*/
	public void Init(bool _isNew, bool _isDiscount, float _discountRate){
	//I. Medieval Weapon Pack
		if(dlcIndex == 1){
			// Only indexes 1 and 2 set artwork and texts; any other value keeps the background and
			// labels the prefab already had.
			background.spriteName = "Img_PoserUI_DLC_MedievalWeapon01";
			nameLabel.text = poserMainManager.instance.GetXmlString(218);
			descLabel.text = string.Format(poserMainManager.instance.GetXmlString(219), 73 , 84);
		}
	//II. Modern Weapon Pack
		else if(dlcIndex == 2){
			background.spriteName = "Img_PoserUI_DLC_ModernWeapon02";
			nameLabel.text = poserMainManager.instance.GetXmlString(311);
			descLabel.text = string.Format(poserMainManager.instance.GetXmlString(312), 25 , 54);
		}

	//Activity Shop Item.
		discountObj.SetActive(itemInfo.isDiscount);
		newObj.SetActive(itemInfo.isNew);
		detailLabel.text = poserMainManager.instance.GetXmlString(313);

	//Discount Handling.
		priceLabel.text = PoserBillingManager.instance.GetPriceDLC(dlcIndex);
		if(itemInfo.isDiscount){
			// The discount text is written only for discounted items; otherwise the label keeps
			// its old text, but discountObj is hidden above.
			discountLabel.text = poserMainManager.instance.GetXmlString(310);
		}
	}

	public void CompleteDLC(){
		if(dlcIndex <= 0){
			return;
		}

		// Owned: show the completion marker, disable the button, and hide the purchase label and
		// price. Not owned: restore all four and reset the label text.
		if(isComplete){
			purchaseComplete.SetActive(true);
			purchaseButton.isEnabled = false;
			purchaseLabel.gameObject.SetActive(false);
			priceObj.SetActive(false);
		}
		else{
			purchaseLabel.text = poserMainManager.instance.GetXmlString(220);
			purchaseComplete.SetActive(false);
			purchaseButton.isEnabled = true;
			purchaseLabel.gameObject.SetActive(true);
			priceObj.SetActive(true);
		}
	}

	public void PurchaseDLC(){
		if(dlcIndex <= 0){
			return;
		}

		// The ownership check stops a second purchase request for a pack that is already owned.
		if(!poserMainManager.instance.IsPurchaseDLC(dlcIndex)){
			PoserBillingManager.instance.PurchaseDLC(dlcIndex);	
		}
	}

	public void OpenDetail(){
		string url = string.Empty;
		switch(dlcIndex){
		case 1 : url = "https://youtu.be/uSOeVw3NzYU";
			break;
		case 2 : url = "https://youtu.be/dvlidsR2AIE";
			break;
		}
		// For indexes other than 1 and 2, url stays empty and an empty string is passed to
		// OpenURL.
		Application.OpenURL(url);
	}
}
