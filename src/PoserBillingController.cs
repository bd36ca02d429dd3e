/*
 * Runs in-app purchasing through the VoxelBusters billing plugin and a game server. Start asks the
 * store for product info, and the event handlers registered in OnEnable record prices and owned
 * ids. A purchase records currentName, asks the server for a developer payload and buys with it,
 * then sends the receipt back for a payload check and an item request. Each server reply arrives
 * in OnRequestFinished, keyed by the request tag, and moves the chain on. The last step shows a
 * dialog whose dismissal grants the entitlement on the offline certification and saves it, while
 * Restore rebuilds entitlements from restored transactions.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using BestHTTP;
using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// Product names as configured in the plugin settings; GetProduct and the completion handlers
/// compare currentName against these.
/// </summary>
public class PRODUCTS_NAME
{
    public static string Product_PRO = "PRO";
    public static string Product_FANTASY1 = "FANTASY1";

    public static string ez_pro = "ez_pro";
    public static string ez_fantasy = "ez_fantasy";
    public static string ez_weapons = "ez_weapons";
}
/// <summary>
/// Store product identifiers, compared against BillingProduct.ProductIdentifier and against the
/// restored or owned id lists; the ez_ entries are the same strings as their PRODUCTS_NAME
/// counterparts.
/// </summary>
public class PRODUCTS_ID
{
    public static string Product_PRO = "easy_poser_pro";
    public static string Product_FANTASY1 = "easy_poser_fantasypack";

    public static string ez_pro = "ez_pro";
    public static string ez_fantasy = "ez_fantasy";
    public static string ez_weapons = "ez_weapons";
}

/// <summary>
/// LitJson maps these fields from the transaction's raw purchase data, so the property names must
/// match the JSON keys; one instance is kept between the payload check and the item request.
/// </summary>
public class GoogleReceipt
{
    public string orderId { get; set; }
    public string packageName { get; set; }
    public string productId { get; set; }
    public long purchaseTime { get; set; }
    public int purchaseState { get; set; }
    public string developerPayload { get; set; }
    public string purchaseToken { get; set; }
}

public class PoserBillingManager : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake; the last instance to wake overwrites it.
    /// </summary>
    public static PoserBillingManager instance;

    /// <summary>
    /// Becomes true only after a product request that returns no error, and nothing here resets it.
    /// </summary>
    public bool isInitialized { get; set; }
    /// <summary>
    /// Receipt of the purchase in progress; OnSuccessPurchase_Android sets it and the reply to the
    /// item request clears it.
    /// </summary>
    private GoogleReceipt receipt;

    /// <summary>
    /// Identifiers the user owns; ownedProducts exposes this same list, so additions made through
    /// either name are shared.
    /// </summary>
    private List<string> products = new List<string>();
    /// <summary>
    /// Product info from the store, used only for price lookups; it stays empty until the product
    /// request succeeds.
    /// </summary>
    private List<BillingProduct> infoProduct = new List<BillingProduct>();
    public List<string> ownedProducts { get { return products; } }

    public VoxelBusters.NativePlugins.BillingProduct[] settingProducts { get { return NPSettings.Billing.Products; } }

    /// <summary>
    /// Name of the product whose purchase is in flight. The payload reply, the completion dialog
    /// and PurchaseSuccessOnComplete all read it, so it must be set before the server chain starts.
    /// </summary>
    public string currentName = string.Empty;

    public GameObject pleaseWaitObject;
    public UILabel pleaseWaitLabel;

    /// <summary>
    /// Handle of the running PleaseWait animation, kept so the reply handler can stop it.
    /// </summary>
    Coroutine pleaseWaitRoutine;

    /// <summary>
    /// Handlers are added on enable and removed on disable in matching pairs, so re-enabling does
    /// not register a second copy that would run each event twice.
    /// </summary>
    void OnEnable()
    {
        Billing.DidFinishRequestForBillingProductsEvent += OnDidFinishProductsRequest;
        Billing.DidFinishProductPurchaseEvent += OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
    }

    void OnDisable()
    {
        Billing.DidFinishRequestForBillingProductsEvent -= OnDidFinishProductsRequest;
        Billing.DidFinishProductPurchaseEvent -= OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
    }

    /// <summary>
    /// On success, every returned product goes into infoProduct and those the plugin reports as
    /// purchased also go into the owned list. On error nothing changes and isInitialized keeps its
    /// value.
    /// </summary>
    private void OnDidFinishProductsRequest(BillingProduct[] _products, string _error)
    {
        if (_error == null)
        {
            foreach (BillingProduct product in _products)
            {
                if (NPBinding.Billing.IsProductPurchased(product) == true)
                {
                    ownedProducts.Add(product.ProductIdentifier);
                }

                infoProduct.Add(product);
            }

            isInitialized = true;
        }
        else
        {
          
        }
    }

    /// <summary>
    /// The receipt is stored before the check request is sent because the CHECKPAYLOAD reply reads
    /// it to build the item request. The wait indicator shown here stays up until the REQUESTITEM
    /// reply.
    /// </summary>
    void OnSuccessPurchase_Android(BillingTransaction _transaction)
    {
        receipt = JsonMapper.ToObject<GoogleReceipt>(_transaction.RawPurchaseData);
        SendGooglepayCheckpayload obj = new SendGooglepayCheckpayload();
        obj.productid = receipt.productId;
        obj.payload = receipt.developerPayload;
        PoserPacketManager.Connect(PID.GOOGLEPAY_CHECKPAYLOAD, obj, OnRequestFinished);

        pleaseWaitObject.SetActive(true);
        pleaseWaitRoutine = StartCoroutine(PleaseWait());
    }

    /// <summary>
    /// With a certified account, the owned list is rebuilt from the saved certification flags plus
    /// the new product and sent to the server; the USER_FORCED_UPDATE reply then saves the flags
    /// and shows the completion dialog. Without certification the dialog is shown at once.
    /// </summary>
    void OnSuccessPurchase_IOS(BillingTransaction _transaction)
    {
        if (poserMainManager.instance.myOfflineCertification.isSuccessCertification)
        {
            ownedProducts.Clear();

            if (poserMainManager.instance.myOfflineCertification.hasProVersion)
            {
                ownedProducts.Add(PRODUCTS_ID.Product_PRO);
            }
            if (poserMainManager.instance.myOfflineCertification.hasDLC1)
            {
                ownedProducts.Add(PRODUCTS_ID.Product_FANTASY1);
            }
            if (poserMainManager.instance.myOfflineCertification.hasDLC2)
            {
                ownedProducts.Add(PRODUCTS_ID.ez_weapons);
            }

            ownedProducts.Add(_transaction.ProductIdentifier);

            SendUserForcedUpdate obj = new SendUserForcedUpdate();
            obj.itemlist = ownedProducts;
            obj.userid = poserMainManager.instance.myOfflineCertification.userID;
            obj.platformid = PoserUserAccountManager.platform;
            PoserPacketManager.Connect(PID.USER_FORCED_UPDATE, obj, OnRequestFinished);
        }
        else
        {
            OnPurchaseFlowFinishedAction(currentName);
        }        
    }

    /// <summary>
    /// Only verified, purchased transactions continue; failed, cancelled or unverified ones are
    /// dropped without any message.
    /// </summary>
    void OnDidFinishTransaction(BillingTransaction _transaction)
    {
        if (_transaction != null && _transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS
            && _transaction.TransactionState == eBillingTransactionState.PURCHASED)
        {
            OnSuccessPurchase_Android(_transaction);
        }
    }

    /// <summary>
    /// Restored ids are appended to the owned list. Add does not skip ids already present, but the
    /// checks below only test membership, so repeats do not change the result; a null array leaves
    /// the list as it is.
    /// </summary>
    void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
    {
      
        if (_transactions != null)
        {
            foreach (BillingTransaction _transaction in _transactions)
            {                
                string _productId = _transaction.ProductIdentifier;
                ownedProducts.Add(_productId);
            }
        }

        // Certified accounts hand off to the account manager; otherwise each entitlement is
        // switched on or off locally, accepting either id family for pro and for fantasy.
        if (poserMainManager.instance.myOfflineCertification.isSuccessCertification)
        {
            poserMainManager.instance.userAccountManager.ForcedUpdate();
        }
        else
        {
            bool _pro = false;            
            bool _dlc1 = false;
            bool _dlc2 = false;

            for (int i = 0; i < ownedProducts.Count; i++)
            {
                if (ownedProducts[i] == PRODUCTS_ID.Product_PRO || ownedProducts[i] == PRODUCTS_ID.ez_pro)
                {
                    _pro = true;                    
                } 
                
                if (ownedProducts[i] == PRODUCTS_ID.Product_FANTASY1 || ownedProducts[i] == PRODUCTS_ID.ez_fantasy)
                {
                    _dlc1 = true;
                }

                if(ownedProducts[i] == PRODUCTS_ID.ez_weapons)
                {
                    _dlc2 = true;
                }
            }

            // Each flag calls either its grant or its revoke method, so a restore can also switch
            // an entitlement off when its id is absent.
            if (_pro) poserMainManager.instance.SuccessPurchase();
            else poserMainManager.instance.NotPro();

            if (_dlc1) poserMainManager.instance.SuccessPurchaseDLC(1);
            else poserMainManager.instance.NotDLC(1);

            if (_dlc2) poserMainManager.instance.SuccessPurchaseDLC(2);
            else poserMainManager.instance.NotDLC(2);
        }
    }

    /// <summary>
    /// Runs before any Start, so other components can use instance from their own Start.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Results arrive through OnDidFinishProductsRequest, which is already subscribed because
        // OnEnable runs before Start.
        NPBinding.Billing.RequestForBillingProducts(VoxelBusters.NativePlugins.NPSettings.Billing.Products);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Matches by the configured Name, not by store identifier, and returns the first match, or
    /// null when none matches.
    /// </summary>
    BillingProduct GetProduct(string name)
    {
        foreach (var item in NPSettings.Billing.Products)
        {
            if (item.Name == name)
            {
                return item;
            }
        }

        return null;
    }

    public void Restore()
    {
        NPBinding.Billing.RestorePurchases();
    }

    /// <summary>
    /// Buys the product in currentName, which must already be set.
    /// </summary>
    public void Purchase()
    {
        this.Purchase(currentName);
    }

    /// <summary>
    /// An uncertified account gets an alert whose button opens the account popup. A certified one
    /// asks the server for a developer payload, and the purchase continues in the MAKEPAYLOAD
    /// branch of OnRequestFinished.
    /// </summary>
    void Purchase_Android(string name)
    {
        if (!poserMainManager.instance.myOfflineCertification.isSuccessCertification)
        {
            NPBinding.UI.ShowAlertDialogWithSingleButton(poserMainManager.instance.GetXmlString(286)
                , poserMainManager.instance.GetXmlString(285), "OK", OnAlertComplete);            
        }
        else
        {
            SendGooglepayMakepayload obj = new SendGooglepayMakepayload();
            obj.productid = GetProduct(name).ProductIdentifier;
            PoserPacketManager.Connect(PID.GOOGLEPAY_MAKEPAYLOAD, obj, OnRequestFinished);
        }            
    }

    void Purchase_IOS(string name)
    {
        BillingProduct product = GetProduct(name);
        NPBinding.Billing.BuyProduct(product);
    }

    /// <summary>
    /// The name is stored first because every later step of the chain reads currentName rather than
    /// a parameter.
    /// </summary>
    void Purchase(string name)
    {
        currentName = name;

        Purchase_Android(name);
    }

    public void PurchasePro()
    {
        Purchase(PRODUCTS_NAME.ez_pro);
    }

    /// <summary>
    /// Index 1 is the fantasy pack and 2 the weapons pack; any other index does nothing.
    /// </summary>
    public void PurchaseDLC(int index)
    {
        if (index == 1)
        {
            Purchase(PRODUCTS_NAME.ez_fantasy);
        }
        else if (index == 2)
        {
            Purchase(PRODUCTS_NAME.ez_weapons);
        }
    }

    /// <summary>
    /// Returns the localized price of the first loaded product with either pro id, or an empty
    /// string while product info has not loaded.
    /// </summary>
    public string GetPricePro()
    {
        for (int i = 0; i < infoProduct.Count; i++)
        {
            if (infoProduct[i].ProductIdentifier == PRODUCTS_ID.Product_PRO
                || infoProduct[i].ProductIdentifier == PRODUCTS_ID.ez_pro)
            {
                return string.Format("{0}", infoProduct[i].LocalizedPrice);
            }
        }

        return string.Empty;
    }

    public string GetPriceDLC(int index)
    {
        string ppname = string.Empty;

        if (index == 1)
        {
            // The fantasy pack's identifier depends on the runtime platform: Android uses the ez_
            // id and other platforms use the longer one.
            ppname = UnityEngine.Application.platform == RuntimePlatform.Android ? PRODUCTS_ID.ez_fantasy : PRODUCTS_ID.Product_FANTASY1;
        }
        else if (index == 2)
        {
            ppname = PRODUCTS_ID.ez_weapons;
        }

        for (int i = 0; i < infoProduct.Count; i++)
        {
            if (infoProduct[i].ProductIdentifier == ppname)
            {
                return string.Format("{0}", infoProduct[i].LocalizedPrice);
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Chooses the dialog text by product family, and a name matching none of them gets an empty
    /// message. Every branch ends in PurchaseSuccessOnComplete when the button is pressed.
    /// </summary>
    void OnPurchaseFlowFinishedAction(string name)
    {
        if (name == PRODUCTS_NAME.Product_PRO
            || name == PRODUCTS_NAME.ez_pro)
        {
            NPBinding.UI.ShowAlertDialogWithSingleButton(poserMainManager.instance.GetXmlString(25)
                , poserMainManager.instance.GetXmlString(26), "OK", PurchaseSuccessOnComplete);    
        }
        else
        {
            string aa = string.Empty;
            if (name == PRODUCTS_NAME.Product_FANTASY1
                || name == PRODUCTS_NAME.ez_fantasy)
            {
                aa = poserMainManager.instance.GetXmlString(298);
            }
            else if (name == PRODUCTS_NAME.ez_weapons)
            {
                aa = string.Format(poserMainManager.instance.GetXmlString(239), poserMainManager.instance.GetXmlString(311));
            }

            NPBinding.UI.ShowAlertDialogWithSingleButton(poserMainManager.instance.GetXmlString(25)
                , aa, "OK", PurchaseSuccessOnComplete);    
        }       
    }

    /// <summary>
    /// Hides both banner slots before opening the account popup.
    /// </summary>
    private void OnAlertComplete(string buttonPressed)
    {
        poserMainManager.instance.myAdManager.HideBanner(0);
        poserMainManager.instance.myAdManager.HideBanner(1);

        poserMainManager.instance.selectAccountPopup.OpenAccountPopup(1010, 2, 1);
    }

    /// <summary>
    /// The entitlement is granted only when the completion dialog is dismissed. This sets the
    /// matching certification flag, notifies the main manager and saves, then clears currentName so
    /// the next purchase starts clean.
    /// </summary>
    void PurchaseSuccessOnComplete(string buttonPressed)
    {
        if(currentName == PRODUCTS_NAME.Product_PRO
            || currentName == PRODUCTS_NAME.ez_pro)
        {
            poserMainManager.instance.myOfflineCertification.hasProVersion = true;
            poserMainManager.instance.SuccessPurchase();
        }
        else if(currentName == PRODUCTS_NAME.Product_FANTASY1
            || currentName == PRODUCTS_NAME.ez_fantasy)
        {
            poserMainManager.instance.myOfflineCertification.hasDLC1 = true;
            poserMainManager.instance.SuccessPurchaseDLC(1);
        }
        else if(currentName == PRODUCTS_NAME.ez_weapons)
        {
            poserMainManager.instance.myOfflineCertification.hasDLC2 = true;
            poserMainManager.instance.SuccessPurchaseDLC(2);
        }

        poserMainManager.instance.myOfflineCertification.SaveThis();


        currentName = string.Empty;
    }

    /// <summary>
    /// Cycles the label through one, two and three dots every 0.8 seconds: wait goes 1, 2, 3 and
    /// then wraps from 4 back to 1. It loops forever and ends only when stopped.
    /// </summary>
    IEnumerator PleaseWait()
    {
        int wait = 1;

        while (true)
        {
            if(wait == 1)
            {
                pleaseWaitLabel.text = "Wait.";
            }
            else if(wait == 2)
            {
                pleaseWaitLabel.text = "Wait..";
            }
            else if(wait == 3)
            {
                pleaseWaitLabel.text = "Wait...";
            }

            wait++;
            if(wait >= 4)
            {
                wait = 1;
            }

            yield return new WaitForSeconds(0.8f);
        }
    }

	/// <summary>
	/// Handles every server reply in the purchase chain. req.Tag carries the PID that picks the
	/// branch, and the body is Base64 text holding JSON.
	/// </summary>
	void OnRequestFinished(HTTPRequest req, HTTPResponse resp)
    {
        string log = string.Empty;
        bool bStopCoroutine = true;

        switch (req.State)
        {
            // The request finished without any problem.
            case HTTPRequestStates.Finished:
                if (resp.IsSuccess)
                {
                    string aa = Base64Tool.Decoding(resp.DataAsText);

                    // A successful reply may lead to another request, so the wait indicator is
                    // left running; every other outcome stops it at the end.
                    bStopCoroutine = false;
                    PID pp = (PID)req.Tag; ;
                    if (pp == PID.GOOGLEPAY_MAKEPAYLOAD)
                    {
                        var rObj = JsonMapper.ToObject<RecvGooglepayMakepayload>(aa);
                        if (rObj.status == "ok")
                        {
                            // The server payload is attached to the product before buying so the
                            // store transaction carries it; OnSuccessPurchase_Android reads
                            // developerPayload back from the receipt for the check.
                            BillingProduct product = GetProduct(currentName);
                            product.DeveloperPayload = rObj.developerPayload;
                            NPBinding.Billing.BuyProduct(product);            
                        }                        
                    }
                    else if (pp == PID.GOOGLEPAY_CHECKPAYLOAD)
                    {
                        var rObj = JsonMapper.ToObject<RecvGooglepayCheckpayload>(aa);
                        // The stored receipt supplies the product id, payload and purchase token
                        // for the item request; a failed check or a missing receipt ends the chain
                        // here.
                        if (rObj.status == "ok" && receipt != null)
                        {
                            SendGooglepayRequestItem obj = new SendGooglepayRequestItem();
                            obj.productid = receipt.productId;
                            obj.payload = receipt.developerPayload;
                            obj.token = receipt.purchaseToken;
                            obj.userid = poserMainManager.instance.myOfflineCertification.userID;
                            obj.platformid = PoserUserAccountManager.platform;
                            PoserPacketManager.Connect(PID.GOOGLEPAY_REQUESTITEM, obj, OnRequestFinished);
                        }                        
                    }
                    else if (pp == PID.GOOGLEPAY_REQUESTITEM)
                    {
                        // The receipt is cleared whatever the status, and a failure also clears
                        // currentName without showing any dialog.
                        var rObj = JsonMapper.ToObject<RecvGooglepayRequestItem>(aa);
                        if (rObj.status == "ok")
                        {
                            OnPurchaseFlowFinishedAction(currentName);
                        }
                        else
                        {
                            currentName = string.Empty;
                        }

                        receipt = null;
                    }
                    else if (pp == PID.USER_FORCED_UPDATE)
                    {
                        // Flags are rebuilt from the owned list using only the Product_PRO,
                        // Product_FANTASY1 and ez_weapons ids and saved to the certification, and
                        // then the completion dialog follows.
                        var rObj = JsonMapper.ToObject<RecvUserForcedUpdate>(aa);
                        if(rObj.status == "ok")
                        {
                            bool _pro = false;                            
                            bool _dlc1 = false;
                            bool _dlc2 = false;

                            for(int i = 0; i < ownedProducts.Count; i++)
                            {
                                if (ownedProducts[i] == PRODUCTS_ID.Product_PRO)
                                {
                                    _pro = true;
                                }

                                if (ownedProducts[i] == PRODUCTS_ID.Product_FANTASY1)
                                {
                                    _dlc1 = true;
                                }

                                if(ownedProducts[i] == PRODUCTS_ID.ez_weapons)
                                {
                                    _dlc2 = true;
                                }
                            }

                            poserMainManager.instance.myOfflineCertification.SaveCertification(_pro, _dlc1, _dlc2);
                            OnPurchaseFlowFinishedAction(currentName);
                        }
                    }
                }
                else
                {
                    // A non-success HTTP status is only logged, so bStopCoroutine stays true and
                    // the indicator is hidden below.
                    HTTPManager.Logger.Warning("CookieAuthentication", log = 
                                               string.Format("Request Finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
                        resp.StatusCode,
                        resp.Message,
                        resp.DataAsText));
                }

                break;
            // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
            case HTTPRequestStates.Error:
                HTTPManager.Logger.Warning("CookieAuthentication", log = "Request Finished with Error! " + (req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception"));
                break;
            // The request aborted, initiated by the user.
            case HTTPRequestStates.Aborted:
                HTTPManager.Logger.Warning("CookieAuthentication", log = "Request Aborted!");
                break;
            // Connecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                HTTPManager.Logger.Error("CookieAuthentication", log = "Connection Timed Out!");
                break;
            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                HTTPManager.Logger.Error("CookieAuthentication", log = "Processing the request Timed Out!");
                break;
        }

        PID p = (PID)req.Tag;

        // The item request is the last step, so its reply always hides the indicator, even when it
        // succeeded.
        if(p == PID.GOOGLEPAY_REQUESTITEM)
        {
            pleaseWaitObject.SetActive(false);
            if (pleaseWaitRoutine != null)
            {
                StopCoroutine(pleaseWaitRoutine);
                pleaseWaitRoutine = null;
            }
        }

        if (bStopCoroutine == true)
        {
            pleaseWaitObject.SetActive(false);
            if (pleaseWaitRoutine != null)
            {
                StopCoroutine(pleaseWaitRoutine);
                pleaseWaitRoutine = null;
            }
        }                
    }
}
