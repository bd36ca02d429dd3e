/*
 * Signs the player in through native game services, Facebook or Google, turns the result into a
 * token, and uses it to fetch or register a server account whose purchased items are then applied
 * to the game. Each sign-in entry point opens the connecting popup, and each callback ends in
 * PlayerConnected, which calls Get. OnRequestFinished dispatches on the request's PID: Regist
 * chains back to Get, and an empty item list can lead into a store-to-server sync through
 * ForcedUpdate. State is shared through the static token and userKey, the request handle,
 * loginType and connectingType, and results are kept in ObscuredPrefs flags and the offline
 * certification on poserMainManager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;

using UnityEngine;

using VoxelBusters.NativePlugins;

using Facebook.Unity;
using Google;

using BestHTTP;

using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

public class PoserUserAccountManager : MonoBehaviour
{
    // 社交平台连接弹窗
    public PoserLoginPopup popup;

    // User数据请求句柄
    private HTTPRequest request;
    // 登录类型 : Game Center : 0 / Facebook : 1 / Google+ : 2
    private int loginType;
    // 当前媒体连接类型 : Start Menu : 1 / Setting Menu : 2
    private int connectingType = 1;
    // 老用户强制注册完成
    public static bool isForcedRegistDone = false;
    /// <summary>
    /// Set by Connect and cleared by the first authentication callback, so any further callback is
    /// logged and ignored.
    /// </summary>
    private bool syncConnection;

    // 老玩家强制服务器注册标识
    private bool isFirstLogin { get; set; }

    // 服务器用户索引 : 根据开发者的 提供服务商信息 通信获取的值
    private static string mUserKey = string.Empty;
    /// <summary>
    /// Sign-in token that Get and Regist send as userkey; set only through PlayerConnected.
    /// </summary>
    private static string mToken = string.Empty;

    // 平台索引
    public static int platform
    {
        // Constant 1, sent as platformid in every request built here.
        get { return 1; }
    }


    // FB权限列表
    List<string> perms = new List<string>() { "public_profile", "email" };
    // Google WebClientId
    string webClientId_Adnroid = "YOUR_WEB_CLIENT_ID.apps.googleusercontent.com";
    string webClientId_IOS = "YOUR_WEB_CLIENT_ID.apps.googleusercontent.com";
    /// <summary>
    /// Built once in Awake and reassigned to GoogleSignIn.Configuration at each Google login.
    /// </summary>
    GoogleSignInConfiguration configuration;

    /// <summary>
    /// Filled by ProductSynchronization and read back when the USER_FORCED_UPDATE reply arrives.
    /// </summary>
    List<string> myItems;

    /// <summary>
    /// Sets up the Facebook SDK and the Google sign-in configuration that Login_FB and
    /// Login_GooglePlus rely on.
    /// </summary>
    void Awake()
    {
        Init_FB();
        Init_GooglePlus();
    }

    void Start()
    {

    }

    /// <summary>
    /// Startup entry point; it takes the Android path, and Init_IOS is a separate public method.
    /// </summary>
    public void Init()
    {
        Init_Android();
    }

    // Init Android
    public void Init_Android()
    {
        // The stored flags are restored first, so the product-sync decisions made later see them.
        isForcedRegistDone = ObscuredPrefs.GetBool("isForcedRegistDone", false);
        isFirstLogin = ObscuredPrefs.GetBool("isFirstLogin", false);

        // A successful stored certification skips online login; otherwise the login popup is
        // shown.
        if(poserMainManager.instance.myOfflineCertification.isSuccessCertification)
        {
            AlreadyCerification();
        }
        else
        {
            popup.OpenPopup();
        }
    }

    // Init IOS
    public void Init_IOS()
    {
        if (poserMainManager.instance.myOfflineCertification.isSuccessCertification)
        {
            AlreadyCerification();
        }
        else
        {
            // Shows the logged-out state; the start menu opens only when privacyPolicy is set on
            // the main manager.
            poserMainManager.instance.startMenu.UpdateLoginSprite(false);


            if (poserMainManager.instance.privacyPolicy)
            {
                Debug.Log("Open StartMenu - Init_IOS");

                poserMainManager.instance.OpenStartMenu();
            }
        }
    }

    public static string userKey
    {
        get { return mUserKey; }
        set { mUserKey = value; }
    }
    static string token
    {
        get { return mToken; }
        set { mToken = value; }
    }
    

    static string platformName
    {
        get
        {
            // Suffix of the Facebook and Google tokens, giving <email>.fb.android or
            // <email>.gplus.android.
            return "android";
        }
    }

    /// <summary>
    /// Sets up the popup and asks the permission API to check GET_ACCOUNTS; no token is produced in
    /// this method.
    /// </summary>
    public void Login_Google(int _type)
    {
        connectingType = _type;

        // Type 1 (start menu) hides its menu before the connecting popup opens; the other login
        // methods do the same.
        if (_type == 1)
        {
            poserMainManager.instance.startMenu.CloseMenu2();
        }

        popup.OpenConnecting();

        // The cancel button appears after 3 seconds, giving the user a way out if no callback
        // arrives.
        StartCoroutine(ShowCancel());

        // User Permission Check
        poserMainManager.instance.permissionAPI.CheckPermission(PoserPermissionsAPI.GET_ACCOUNTS);
    }

    /// <summary>
    /// Common end point of every sign-in path.
    /// </summary>
    void PlayerConnected(string _token)
    {
        token = _token;

        // Tokens of up to 128 characters go to the server. For example, a 130-character token
        // aborts the connection and shows alert strings 302 and 308 instead.
        if (token.Length <= 128)
        {
            // An empty token neither calls Get nor aborts, so the connecting popup stays open.
            if (token != string.Empty && token != null && token != string.Empty)
            {
                Get();
            }
        }
        else
        {
            Abortconnect();
            NPBinding.UI.ShowAlertDialogWithSingleButton(poserMainManager.instance.GetXmlString(302),
                                                       poserMainManager.instance.GetXmlString(308),
                                                       "OK",
                                                       /*completion*/ null);
        }
    }

    /// <summary>
    /// Arms syncConnection before authenticating, so only the callback of this call is handled.
    /// </summary>
    public void Connect()
    {
        syncConnection = true;
        NPBinding.GameServices.LocalUser.Authenticate(/*completion*/OnUserLoginSucceeded);
    }
    void OnUserLoginSucceeded(bool _success, string _error)
    {
        if(syncConnection == false)
        {
            Debug.Log("Ghost Connection");
            return;
        }

        // Cleared at once, so a repeated callback for the same attempt is dropped.
        syncConnection = false;

        poserMainManager.instance.startMenu.UpdateLoginSprite(_success);

        if (!_success)
        {
            Abortconnect();
        }
        else
        {
			isFirstLogin = true;

			if (!isFirstLogin)
            {
                isFirstLogin = true;

                ObscuredPrefs.SetBool("isFirstLogin", true);

                NPBinding.GameServices.LocalUser.SignOut(/*completion*/FirstSignOut);
            }
            else
            {
                if (_success)
                {
                    // The game-services identifier becomes the token. Sign-out follows right after
                    // PlayerConnected; the server request goes on with the stored static token.
                    loginType = 0;

                    // GetToken
                    string _token = NPBinding.GameServices.LocalUser.Identifier;

                    PlayerConnected(_token);

                    NPBinding.GameServices.LocalUser.SignOut(/*completion*/OnUserSignOut);
                }
            }
        }
    }

    //Continue punning without logging in
    public void Dendy()
    {
        // Leaves without logging in and closes whichever popup the current connectingType uses;
        // for type 1 the login sprite is also set to logged out.
        if(connectingType == 1)
        {
            popup.Close();

            poserMainManager.instance.startMenu.UpdateLoginSprite(false);
        }
		else if (connectingType == 2)
		{
			popup.ClosePopupConnectType2();
		}
	}

    /// <summary>
    /// After this sign-out, authentication starts again through Connect, which re-arms
    /// syncConnection.
    /// </summary>
    void FirstSignOut(bool _success, string _error)
    {
        Connect();
    }
    void OnUserSignOut(bool _success, string _error)
    {
    }
    /// <summary>
    /// Same popup setup as the other logins, then game-services authentication.
    /// </summary>
    void ConnectGameCenter(string buttonName)
    {
        if (connectingType == 1)
        {
            poserMainManager.instance.startMenu.CloseMenu2();
        }

        popup.OpenConnecting();

        StartCoroutine(ShowCancel());

        Connect();
    }

    // Facebook Init
    void Init_FB()
    {
        // FB.Init completes asynchronously, and InitCallback activates the app afterwards; an SDK
        // that is already initialized is activated directly.
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity, null);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
    }

    /// <summary>
    /// Builds the token from the email field of the me?fields=email reply. For example, email E
    /// gives E.fb.android with loginType 1.
    /// </summary>
    void APICallBack(IResult result)
    {
        string authId = result.ResultDictionary["email"].ToString();
        string _token = string.Empty;


        if (authId != null && authId != string.Empty && authId != string.Empty)
        {
            _token = string.Format("{0}.fb.{1}", authId, PoserUserAccountManager.platformName);

            loginType = 1;

            PlayerConnected(_token);
        }
    }

    /// <summary>
    /// Pauses game time while the Facebook SDK hides Unity and restores timeScale 1 when the game
    /// is shown again.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

	// FB登錄或聯網_參數(_type
	public void Login_FB(int _type)
    {
		if (_type == 1)
        {
            poserMainManager.instance.startMenu.CloseMenu2();
        }

		popup.OpenConnecting();

		StartCoroutine(ShowCancel());

		connectingType = _type;

        // Without an initialized SDK only an alert is shown; the connecting popup stays open until
        // its cancel button is used.
        if(FB.IsInitialized)
        {
            FB.LogInWithReadPermissions(perms, AuthCallback);
        }
        else
        {
            NPBinding.UI.ShowAlertDialogWithSingleButton(poserMainManager.instance.GetXmlString(302),
                                                   poserMainManager.instance.GetXmlString(308),
                                                   "OK",
                                                   /*completion*/ null);
        }
    }

    // FB登錄後抓取暱稱email解析
    void AuthCallback(ILoginResult result)
    {
		// A successful login requests the email field, which APICallBack turns into the token;
		// anything else aborts the connection.
		if (FB.IsLoggedIn)
        {
            var aToken = AccessToken.CurrentAccessToken;

            // API Test
            FB.API("me?fields=email", HttpMethod.GET, APICallBack);
        }
        else
        {
            Abortconnect();
        }
    }

	// Google+ Init
	void Init_GooglePlus()
    {
        // Picks the Android web client ID on Android and the iOS one on any other platform, and
        // requests the email, which becomes the token.
        configuration =
        new GoogleSignInConfiguration()
        {
            WebClientId = Application.platform == RuntimePlatform.Android ? webClientId_Adnroid : webClientId_IOS,
            RequestEmail = true
        };
    }

    public void Login_GooglePlus(int _type)
    {
        if(_type == 1)
            poserMainManager.instance.startMenu.CloseMenu2();

        popup.OpenConnecting();

        StartCoroutine(ShowCancel());

        connectingType = _type;

        // The configuration is reapplied at each login with game sign-in turned off.
        GoogleSignIn.Configuration = configuration;
        GoogleSignIn.Configuration.UseGameSignIn = false;

        // The continuation is scheduled on the calling synchronization context, so
        // OnAuthenticationFinished runs back on the Unity main thread, where it may touch UI.
        GoogleSignIn.DefaultInstance.SignIn().ContinueWith(OnAuthenticationFinished, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
    }

    void LoginOut_GooglePlus()
    {
        GoogleSignIn.DefaultInstance.SignOut();
    }

    /// <summary>
    /// Failure and cancellation both abort. Success turns the email into
    /// &lt;email&gt;.gplus.android, sets loginType 2, and signs out of Google once the token is
    /// handed over.
    /// </summary>
    internal void OnAuthenticationFinished(System.Threading.Tasks.Task<GoogleSignInUser> task)
    {
        if (task.IsFaulted)
        {
            // Only the first inner exception is logged, cast to SignInException; with none, the
            // whole aggregate exception is logged.
            using (IEnumerator<System.Exception> enumerator = task.Exception.InnerExceptions.GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    GoogleSignIn.SignInException error = (GoogleSignIn.SignInException)enumerator.Current;
                    Debug.Log("OnAuthenticationFinished: " + error);
                }
                else
                {
                    Debug.Log("OnAuthenticationFinished: Exception" + task.Exception);
                }
            }
            Abortconnect();
        }
        else if (task.IsCanceled)
        {
            Abortconnect();
        }
        else if (task.IsCompleted)
        {
			string authId = task.Result.Email;

            string _token = string.Empty;

            if (authId != null && authId != string.Empty && authId != string.Empty)
            {
                _token = string.Format("{0}.gplus.{1}", authId, PoserUserAccountManager.platformName);

                loginType = 2;

                PlayerConnected(_token);

                LoginOut_GooglePlus();
            }
        }
    }

    /// <summary>
    /// Registers the static token as a new account; OnRequestFinished calls Get again when the
    /// reply status is ok.
    /// </summary>
    public void Regist()
    {
        SendUerInfoRegist send = new SendUerInfoRegist();
        send.userkey = token;
        send.platformid = platform;

        request = PoserPacketManager.Connect(PID.USERINFO_REGIST, send, OnRequestFinished);
    }
    

    /// <summary>
    /// Looks up the account for the static token. The offline certification is reset before sending
    /// and created again in OnRequestFinished from the reply.
    /// </summary>
    public void Get()
    {
        SendUserInfoGet send = new SendUserInfoGet();
        send.userkey = token;
        send.platformid = platform;

        poserMainManager.instance.myOfflineCertification.ResetCertification();

        request = PoserPacketManager.Connect(PID.USERINFO_GET, send, OnRequestFinished);
    }

	/// <summary>
	/// Same lookup using the token held by the offline certification; the reply goes to
	/// OnRequestFinished_AlreadyCertification, which creates no new certification.
	/// </summary>
	void Get_AlreadyCertification()
	{
		SendUserInfoGet send = new SendUserInfoGet();
		send.userkey = poserMainManager.instance.myOfflineCertification.token;
		send.platformid = platform;

		poserMainManager.instance.myOfflineCertification.ResetCertification();

		request = PoserPacketManager.Connect(PID.USERINFO_GET, send, OnRequestFinished_AlreadyCertification);
	}

	/// <summary>
	/// Sends the owned product IDs under the current userKey; the reply is handled by the
	/// USER_FORCED_UPDATE branch of OnRequestFinished.
	/// </summary>
	public void ForcedUpdate(List<string> ids)
    {
        SendUserForcedUpdate send = new SendUserForcedUpdate();
        send.userid = userKey;
        send.platformid = platform;
        send.itemlist = ids;

        PoserPacketManager.Connect(PID.USER_FORCED_UPDATE, send, OnRequestFinished);
    }

    /// <summary>
    /// Starts ProductSynchronization, which gathers the owned IDs and calls the list overload.
    /// </summary>
    public void ForcedUpdate()
    {
		StartCoroutine(ProductSynchronization());
	}

    /// <summary>
    /// For type 1 it resets everything to guest: token, userKey, the request, the certification,
    /// Pro and both DLCs, the ID label and the sprite. For other types it only aborts the request
    /// and closes the popup, leaving account state as it was.
    /// </summary>
    public void Abortconnect()
    {
        Debug.Log("Abort Connect");

        if (connectingType == 1)
        {
            token = string.Empty;
            userKey = string.Empty;

            if(request != null)
            {
                request.Abort();
            }
            request = null;

            poserMainManager.instance.myOfflineCertification.ResetCertification();

            poserMainManager.instance.NotPro();
            poserMainManager.instance.NotDLC(1);
            poserMainManager.instance.NotDLC(2);

            poserMainManager.instance.startMenu.tokenLabel.text = "ID: Guest";

            poserMainManager.instance.startMenu.UpdateLoginSprite(false);

            popup.Close();
        }
        else
        {
            if (request != null)
            {
                request.Abort();
            }
            request = null;

            popup.Close();
        }
    }

    public void CloseThis()
    {
        if (request != null)
        {
            request.Abort();
        }
        request = null;

        popup.Close();
    }

   /// <summary>
   /// Only shows alert strings 25 and 24; it is used when a Pro owner picks the ez_pro purchase.
   /// </summary>
   public void CloseAlreadyPurchaseUser()
    {
        NPBinding.UI.ShowAlertDialogWithSingleButton(poserMainManager.instance.GetXmlString(25),
                                                        poserMainManager.instance.GetXmlString(24),
                                                        "OK",
                                                        /*completion*/ null);
    }

    /// <summary>
    /// Applies the stored offline certification without any server call. token and userKey are
    /// cleared, both saved flags are set so no forced sync runs later, and Pro and DLC 1 come from
    /// the certification.
    /// </summary>
    public void AlreadyCerification()
    {
        token = string.Empty;
        userKey = string.Empty;

        if (request != null)
        {
            request.Abort();
        }
        request = null;

        isForcedRegistDone = true;
        ObscuredPrefs.SetBool("isForcedRegistDone", true);

        isFirstLogin = true;
        ObscuredPrefs.SetBool("isFirstLogin", true);

        poserMainManager.instance.startMenu.tokenLabel.text = string.Format("ID: {0}", poserMainManager.instance.myOfflineCertification.GetUserIDString());

        poserMainManager.instance.startMenu.UpdateLoginSprite(true);

        if (poserMainManager.instance.myOfflineCertification.hasProVersion)
        {
            poserMainManager.instance.SuccessPurchase();
        }
        else
        {
            poserMainManager.instance.NotPro();
        }

        if (poserMainManager.instance.myOfflineCertification.hasDLC1)
        {
            poserMainManager.instance.SuccessPurchaseDLC(1);
        }
        else
        {
            poserMainManager.instance.NotDLC(1);
        }

        popup.Close();
    }

    IEnumerator ShowCancel()
    {
        yield return new WaitForSeconds(3.0f );

        popup.ShowCancelButton();
    }

    // AndroId & iOS _ ProductSync
    IEnumerator ProductSynchronization()
    {
        // Recreated on each run; the USER_FORCED_UPDATE reply reads this list back.
        myItems = new List<string>();

        while (true)
        {
            if (PoserBillingManager.instance.isInitialized)
            {
                for (int i = 0; i < PoserBillingManager.instance.ownedProducts.Count; i++)
                {
                    string _productId = PoserBillingManager.instance.ownedProducts[i];

                    if (_productId == PRODUCTS_ID.Product_PRO)
                    {
                        myItems.Add(_productId);
                    }
                    if (_productId == PRODUCTS_ID.Product_FANTASY1)
                    {
                        myItems.Add(_productId);
                    }
                }

                if (myItems.Count > 0)
                {
                    ForcedUpdate(myItems);
                }
                else
                {
                    NotForcedUpdateItems();
                }

                break;
            }

            yield return null;
        }

        yield return null;
    }

    //  NotForcedUpdateItems
    void NotForcedUpdateItems()
    {
        poserMainManager.instance.myOfflineCertification.SaveCertification(false, false, false);

        poserMainManager.instance.startMenu.UpdateLoginSprite(true);

        poserMainManager.instance.NotPro();
        poserMainManager.instance.NotDLC(1);
        poserMainManager.instance.NotDLC(2);

        if (connectingType == 1)
        {
            Debug.Log("Call the Close No 3");

            popup.Close();
        }
        else if (connectingType == 2)
        {
			popup.ClosePopupConnectType2();

			PoserBillingManager.instance.Purchase();
        }
    }

	// Items Setting
	void SettingProduct_Android()
    {
		// Before the first forced sync, store purchases are pushed to the server; after it, an
		// empty server list just means nothing is owned.
		if (!isForcedRegistDone)
		{
			StartCoroutine(ProductSynchronization());
		}
		else
		{
			NotForcedUpdateItems();
		}
    }

	/// <summary>
	/// Seeds the billing owned list from the main manager's purchase flags. With any item, billing
	/// is marked initialized, so ForcedUpdate's sync passes its wait on the first frame. With none,
	/// the certification is marked successful and a store restore starts.
	/// </summary>
	void SettingProduct_IOS()
	{
		if (poserMainManager.instance.IsPurchaseUser())
		{
			PoserBillingManager.instance.ownedProducts.Add(PRODUCTS_ID.Product_PRO);
		}

		if (poserMainManager.instance.IsPurchaseDLC(1))
		{
			PoserBillingManager.instance.ownedProducts.Add(PRODUCTS_ID.Product_FANTASY1);
		}


        if (PoserBillingManager.instance.ownedProducts.Count > 0)
        {
            PoserBillingManager.instance.isInitialized = true;
            
            ForcedUpdate();
        }
        else
        {
            poserMainManager.instance.myOfflineCertification.isSuccessCertification = true;

            PoserBillingManager.instance.Restore();
        }
    }


    /// <summary>
    /// Applies the server's item list. A null or empty list goes to the Android sync path;
    /// otherwise each server ID is matched against the billing setting products by name and
    /// identifier. For example, server item X plus a setting product named Product_PRO with
    /// identifier X sets isPro.
    /// </summary>
    void SettingProduct(List<string> itemlist)
    {
        bool isPro = false;
        bool isPreset = false;
        bool isWeapons = false;

        if (itemlist == null || itemlist.Count <= 0)
        {
            SettingProduct_Android();
        }
        else
        {
            for (int i = 0; i < itemlist.Count; i++)
            {
                for (int j = 0; j < PoserBillingManager.instance.settingProducts.Length; j++)
                {
                    BillingProduct _product = PoserBillingManager.instance.settingProducts[j];

                    if (_product.Name == PRODUCTS_NAME.Product_PRO||
						_product.Name == PRODUCTS_NAME.ez_pro)
                    {
                        if (itemlist[i] == _product.ProductIdentifier)
                        {
                            isPro = true;
                        }
                    }

                    if (_product.Name == PRODUCTS_NAME.Product_FANTASY1 ||
						_product.Name == PRODUCTS_NAME.ez_fantasy)
                    {
                        if (itemlist[i] == _product.ProductIdentifier)
                        {
                            isPreset = true;
                        }
                    }

					if (_product.Name == PRODUCTS_NAME.ez_weapons)
					{
						if (itemlist[i] == _product.ProductIdentifier)
						{
							isWeapons = true;
						}
					}
				}
            }

            // All three flags are stored through SaveCertification before the purchase state is
            // applied.
            poserMainManager.instance.myOfflineCertification.SaveCertification(isPro, isPreset, isWeapons);

            if (isPro)
            {
                poserMainManager.instance.SuccessPurchase();
            }
            else
            {
                poserMainManager.instance.NotPro();
            }

            if (isPreset)
            {
                poserMainManager.instance.SuccessPurchaseDLC(1);
            }
            else
            {
                poserMainManager.instance.NotDLC(1);
            }

			if (isWeapons)
			{
				poserMainManager.instance.SuccessPurchaseDLC(2);
			}
			else
			{
				poserMainManager.instance.NotDLC(2);
			}

			poserMainManager.instance.startMenu.UpdateLoginSprite(true);

            if (connectingType == 1)
            {
                Debug.Log("Call the Close No 2");

                popup.Close();
            }
            // Popup Fantasy Library
            else if (connectingType == 2)
            {
                // In the type-2 flow, a Pro owner whose current billing choice is ez_pro gets the
                // already-purchased alert; everyone else continues into Purchase.
                if (isPro == true && PoserBillingManager.instance.currentName == PRODUCTS_NAME.ez_pro)
                {
                    popup.ClosePopupConnectType2();

                    CloseAlreadyPurchaseUser();
                }
                else
                {
                    popup.ClosePopupConnectType2();

                    PoserBillingManager.instance.Purchase();
                }
            }
        }
    }


	/// <summary>
	/// Shared reply handler for Regist, Get and ForcedUpdate, told apart by the PID in req.Tag.
	/// Bodies are Base64-decoded and passed through ReplaceError before JSON parsing.
	/// </summary>
	void OnRequestFinished(HTTPRequest req, HTTPResponse resp)
	{
#region DebugData

        string log = string.Empty;
		// Stays true for every outcome other than a successful response: server error codes,
		// network errors, aborts, timeouts and states the switch does not list. The final block
		// then clears userKey and closes the popup.
		bool isFin = true;

		switch (req.State)
		{
			// The request finished without any problem.
			case HTTPRequestStates.Finished:
				if (resp.IsSuccess)
				{
					isFin = false;

					string convertString = Base64Tool.Decoding(resp.DataAsText);
					convertString = Base64Tool.ReplaceError(convertString);

					if ((PID)req.Tag == PID.USERINFO_REGIST)
					{
						RecvUserInfoRegist regist = JsonMapper.ToObject<RecvUserInfoRegist>(convertString);

						if (regist.status == "ok")
						{
							Get();
						}
					}
					// AutoRegist
					if ((PID)req.Tag == PID.USERINFO_GET)
					{
						// A missing user is registered automatically. Returning here skips the
						// final block, and the REGIST reply chains back to Get.
						if (convertString.Contains("User No Exist"))
						{
							Regist();
							return;
						}

						RecveUserInfoGet getData = JsonMapper.ToObject<RecveUserInfoGet>(convertString);

						// AccountID
						userKey = getData.data.userid;

						// The certification is built from the token, the returned account ID and
						// the login method, before the items are applied.
						poserMainManager.instance.myOfflineCertification.CreateNewCertification(token, userKey, loginType);

						SettingProduct(getData.data.itemlist.items);

					}
					if ((PID)req.Tag == PID.USER_FORCED_UPDATE)
					{
						RecvUserForcedUpdate forcedData = JsonMapper.ToObject<RecvUserForcedUpdate>(convertString);

						if (forcedData.status == "ok")
						{
							// Status ok marks the forced sync as done and applies the IDs that
							// were sent, kept in myItems.
							isForcedRegistDone = true;

							ObscuredPrefs.SetBool("isForcedRegistDone", true);

							bool isPro = false;
							bool preset1 = false;

							// For example, myItems [ez_fantasy] gives preset1 true and isPro
							// false.
							for (int i = 0; i < myItems.Count; i++)
							{
								if (myItems[i] == PRODUCTS_ID.Product_PRO ||
									myItems[i] == PRODUCTS_ID.ez_pro)
								{
									isPro = true;
								}

								if (myItems[i] == PRODUCTS_ID.Product_FANTASY1 ||
									myItems[i] == PRODUCTS_ID.ez_fantasy)
								{
									preset1 = true;
								}
							}

							poserMainManager.instance.myOfflineCertification.SaveCertification(isPro, preset1, false);

							if (isPro)
							{
								poserMainManager.instance.SuccessPurchase();
							}
							else
							{
								poserMainManager.instance.NotPro();
							}

							if (preset1)
							{
								poserMainManager.instance.SuccessPurchaseDLC(1);
							}
							else
							{
								poserMainManager.instance.NotDLC(1);
							}

							poserMainManager.instance.startMenu.UpdateLoginSprite(true);

							if (connectingType == 1)
							{
								CloseThis();
							}
							// Popup Fantasy Library
							else if (connectingType == 2)
							{
								if (isPro == true && PoserBillingManager.instance.currentName == PRODUCTS_NAME.ez_pro)
								{
									popup.ClosePopupConnectType2();

									CloseAlreadyPurchaseUser();
								}
								else
								{
									PoserBillingManager.instance.Purchase();
								}
							}
						}
						else
						{
							// Any other status counts as owning nothing: an empty certification,
							// Pro and DLC 1 revoked, and the user still shown as logged in.
							poserMainManager.instance.myOfflineCertification.SaveCertification(false, false, false);

							poserMainManager.instance.startMenu.UpdateLoginSprite(true);

							poserMainManager.instance.NotPro();
							poserMainManager.instance.NotDLC(1);

							if (connectingType == 1)
							{
								CloseThis();
							}
							// Popup Fantasy Library
							else if (connectingType == 2)
							{
								PoserBillingManager.instance.Purchase();
							}
						}
					}
				}
				else
				{
					HTTPManager.Logger.Warning("CookieAuthentication", log = string.Format("Request Finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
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
		#endregion


		if (isFin)
        {
            Debug.Log("Call the Close No 1");

            userKey = string.Empty;

            popup.Close();
        }
    }


	//已驗證的郵箱較驗
	void OnRequestFinished_AlreadyCertification(HTTPRequest req, HTTPResponse resp)
	{
		#region DebugData

		// Handles the lookup made with the stored certification token. Unlike OnRequestFinished,
		// it does not recreate the certification and does no popup cleanup on failure.
		string log = string.Empty;
		bool isFin = true;

		switch (req.State)
		{
			// The request finished without any problem.
			case HTTPRequestStates.Finished:
				if (resp.IsSuccess)
				{
					isFin = false;

					string convertString = Base64Tool.Decoding(resp.DataAsText);
					convertString = Base64Tool.ReplaceError(convertString);

					// AutoRegist
					if ((PID)req.Tag == PID.USERINFO_GET)
					{
						// Regist sends the static token, and its reply goes to OnRequestFinished
						// rather than back here.
						if (convertString.Contains("User No Exist"))
						{
							Regist();
							return;
						}

						RecveUserInfoGet getData = JsonMapper.ToObject<RecveUserInfoGet>(convertString);

						// AccountID
						userKey = getData.data.userid;


						SettingProduct(getData.data.itemlist.items);

					}

				}
				else
				{
					HTTPManager.Logger.Warning("CookieAuthentication", log = string.Format("Request Finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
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
		#endregion
	}
}
