/*
 * Gates two features behind Android runtime permissions: account access leads to the user account
 * manager's Connect, and storage write leads to a screenshot. CheckPermission runs the feature at
 * once when the permission is already held. Otherwise it shows a one-button alert whose callback
 * requests the permission, and PermissionGrantedCallback then runs the feature or, for accounts,
 * calls Dendy on refusal.
 */
using UnityEngine;
using PartaGames.Android;
using VoxelBusters.NativePlugins;

public class PoserPermissionsAPI : MonoBehaviour
{
    //basic permissions
    public static readonly string GET_ACCOUNTS = "android.permission.GET_ACCOUNTS";
    public static readonly string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";


    public void CheckPermission(string permission)
    {
        // Any permission string other than the two constants falls through both branches and does
        // nothing.
        if (!PermissionGranterUnity.IsPermissionGranted(permission))
        {
            if(permission == GET_ACCOUNTS)
            {
                NPBinding.UI.ShowAlertDialogWithSingleButton(poserMainManager.instance.GetXmlString(286), poserMainManager.instance.GetXmlString(296),
                    "OK", CheckPermission1);
            }
            else if (permission == WRITE_EXTERNAL_STORAGE)
            {
                NPBinding.UI.ShowAlertDialogWithSingleButton(poserMainManager.instance.GetXmlString(286), poserMainManager.instance.GetXmlString(243),
                    "OK", CheckPermission2);
            }
        }
        else
        {
            if(permission == GET_ACCOUNTS)
            {
                poserMainManager.instance.userAccountManager.Connect();
            }
            else if (permission == WRITE_EXTERNAL_STORAGE)
            {
                poserMainManager.instance.TakeScreenShot();
            }
        }
    }

    /// <summary>
    /// The button name is ignored; pressing the single OK button always asks for the permission.
    /// </summary>
    void CheckPermission1(string buttonName)
    {
        RequestPermission(GET_ACCOUNTS);
    }

    void CheckPermission2(string buttonName)
    {
        RequestPermission(WRITE_EXTERNAL_STORAGE);
    }

    public void RequestPermission(string permission)
    {
        PermissionGranterUnity.GrantPermission(permission, PermissionGrantedCallback);
    }

    void PermissionGrantedCallback(string permission, bool isGranted)
    {
        if(permission == GET_ACCOUNTS)
        {
            if (isGranted)
            {
                poserMainManager.instance.userAccountManager.Connect();
            }
            else
            {
                poserMainManager.instance.userAccountManager.Dendy();
            }
        }
        else if (permission == WRITE_EXTERNAL_STORAGE && isGranted)
        {
            poserMainManager.instance.TakeScreenShot();
        }
    }
}
