/*
 * Defines the request and response shapes exchanged with the game server, plus a static helper
 * that sends them. Connect looks up the endpoint URL for a PID and serializes the request object
 * with LitJson. It passes that JSON through Base64Tool.Encoding as the raw POST body and sends it
 * asynchronously, and the supplied delegate receives the reply. Response classes are meant to be
 * filled back from JSON, so their property names must match the server's keys exactly.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Facebook;
using Facebook.Unity;
using System;
using System.Text;
using BestHTTP;
#region Response
public class RecvUserInfoRegist
{
    public string status{get;set;}
    public string data{get;set;}   
}
#endregion

#region Reqeust
public class SendUserInfoGet
{
    public string userkey{get;set;}
    public int platformid{get;set;}   
}
#endregion

#region Response
public class UserInfoGetDItemlist
{
    public List<string> items{get;set;}
}
public class UserInfoGetData
{
    public string userid{get;set;}
    public UserInfoGetDItemlist itemlist{get;set;}
    public int platform{get;set;}   
}
public class RecveUserInfoGet
{
    public string status{get;set;}
    public UserInfoGetData data{get;set;}   
}
#endregion

#region Reqeust
public class SendUserForcedUpdate
{
    public string userid {get;set;}
    public List<string> itemlist {get;set;}
    public int platformid{get;set;}
}
#endregion

#region Response
public class RecvUserForcedUpdate
{
    public string status{get;set;}
    public string data{get;set;}
}
#endregion
#region Reqeust
public class SendGooglepayMakepayload
{
    public string productid{get;set;}
}
#endregion

#region Response
public class RecvGooglepayMakepayload
{
    public string status{get;set;}
    public string developerPayload{get;set;}
}
#endregion

#region Reqeust
public class SendGooglepayCheckpayload
{
    public string productid{get;set;}
    public string payload{get;set;}
}
#endregion

#region Response
public class RecvGooglepayCheckpayload
{
    public string status{get;set;}
    public string data{get;set;}
}
#endregion

#region Reqeust
public class SendGooglepayRequestItem
{
    public string productid{get;set;}
    public string payload{get;set;}
    public string token{get;set;}
    public string userid { get; set; }
    public int platformid { get; set; }
}
#endregion

#region Response
public class RecvGooglepayRequestItem
{
    public string status{get;set;}
}
#endregion


public class PoserPacketManager
{   
    //serverpacket connect
    public static HTTPRequest Connect(PID pid, System.Object obj, OnRequestFinishedDelegate onRequestFinished)
    {
        // The URL comes from GetUri, so a PID with no case there yields an empty string, and the
        // System.Uri constructor throws before any request is made.
        HTTPRequest request = new HTTPRequest(new System.Uri(GetUri(pid)), BestHTTP.HTTPMethods.Post, onRequestFinished);
        request.SetHeader("Content-Type", "application/json");
        request.RawData = Base64Tool.Encoding(GetJSonString(obj));
        request.EnableTimoutForStreaming = true;
        // Tagging with the PID lets a shared onRequestFinished handler tell which endpoint a
        // response belongs to.
        request.Tag = pid;
        request.Send();

        // The request is returned already sent, so callers can hold on to it, for example to abort
        // it, without sending it themselves.
        return request;
    }

    //server uri
    private static string GetUri(PID pid)
    {
        // The base address is read from the PlayerPrefs key ServerAddress on every call, so
        // changing that key redirects later requests; the built-in default is used only when the
        // key is absent.
        string baseurl = PlayerPrefs.GetString("ServerAddress", "http://203.0.113.10:6060");
        string tempUrl = string.Empty;

        switch(pid)
        {
            case PID.USERINFO_REGIST:
                tempUrl = string.Format("{0}/user/regist", baseurl);
                break;
            case PID.USERINFO_GET:
                tempUrl = string.Format("{0}/user/info", baseurl);
                break;
            case PID.GOOGLEPAY_MAKEPAYLOAD:
                tempUrl = string.Format("{0}/googlepay/makepayload", baseurl);
                break;
            case PID.GOOGLEPAY_CHECKPAYLOAD:
                tempUrl = string.Format("{0}/googlepay/checkpayload", baseurl);
                break;
            case PID.GOOGLEPAY_REQUESTITEM:
                tempUrl = string.Format("{0}/googlepay/requestitem", baseurl);
                break;
            case PID.USER_FORCED_UPDATE:
                tempUrl = string.Format("{0}/user/forced_update", baseurl);
                break;
        }
        return tempUrl;
    }
    //create toJson
    private static string GetJSonString(System.Object obj)
    {
        // JsonMapper writes public properties under their own names, so a SendUserInfoGet with
        // userkey "abc" and platformid 1 becomes {"userkey":"abc","platformid":1}.
        string jsonString = LitJson.JsonMapper.ToJson(obj);
        return jsonString;
    }
}
