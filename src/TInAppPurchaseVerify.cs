// Checks a Google Play purchase with Google before the game counts it: trades the app's refresh token for an access token, then asks the purchase API about the purchase token; only a reply that reads purchased (purchaseState 0) passes.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fenvelin.Network;

public class TInAppPurchaseVerify : MonoBehaviour
{
    protected static TInAppPurchaseVerify s_Instance = null;

    public string m_TokenURL = "https://accounts.google.com/o/oauth2/token";
    public string m_PurchaseURL = "https://www.googleapis.com/androidpublisher/v2/applications/{0}/purchases/products/{1}/tokens/{2}";

    public static TInAppPurchaseVerify Instance { get { return s_Instance; } }

    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    /// <summary>
    /// Hands the token reply's text to iSuccess; a failed request or an error reply goes to iFail.
    /// </summary>
    public void GetGoogleAccessToken(System.Action<string> iSuccess, System.Action<string> iFail)
    {
        StartCoroutine(GetGoogleAccessTokenE(iSuccess, iFail));
    }

    protected IEnumerator GetGoogleAccessTokenE(System.Action<string> iSuccess, System.Action<string> iFail)
    {
        WWWForm _Form = new WWWForm();
        _Form.AddField("grant_type", "refresh_token");
        _Form.AddField("client_id", TSConfig.GOOGLEAPP_CLIENTID);
        _Form.AddField("client_secret", TSConfig.GOOGLEAPP_CLIENTSECRET);
        _Form.AddField("refresh_token", TSConfig.GOOGLEAPP_REFRESHTOKEN);
        WWW _WWW = new WWW(m_TokenURL, _Form);
        yield return _WWW;

        Dictionary<string, object> _Reply = null;
        if (string.IsNullOrEmpty(_WWW.error))
        {
            _Reply = MiniJSON.Json.Deserialize(_WWW.text) as Dictionary<string, object>;
        }

        if (_Reply != null && _Reply.ContainsKey("access_token"))
        {
            if (iSuccess != null)
                iSuccess(_WWW.text);
        }
        else if (iFail != null)
        {
            iFail(string.IsNullOrEmpty(_WWW.error) ? _WWW.text : _WWW.error);
        }
    }

    /// <summary>
    /// Asks Google about the purchase of iSKU with iToken; iSuccess gets the reply only when it
    /// says the product is purchased, every other outcome goes to iFail.
    /// </summary>
    public void CheckGoogleIABOK(string iSKU, string iToken, string iAccessToken, System.Action<string> iSuccess, System.Action<string> iFail)
    {
        StartCoroutine(CheckGoogleIABOKE(iSKU, iToken, iAccessToken, iSuccess, iFail));
    }

    protected IEnumerator CheckGoogleIABOKE(string iSKU, string iToken, string iAccessToken, System.Action<string> iSuccess, System.Action<string> iFail)
    {
        string _URL = string.Format(m_PurchaseURL, WWW.EscapeURL(TSConfig.ANDROID_GAMENAME), WWW.EscapeURL(iSKU), WWW.EscapeURL(iToken))
            + "?access_token=" + WWW.EscapeURL(iAccessToken);
        WWW _WWW = new WWW(_URL);
        yield return _WWW;

        if (!string.IsNullOrEmpty(_WWW.error))
        {
            if (iFail != null)
                iFail(_WWW.error);
            yield break;
        }

        Dictionary<string, object> _Reply = MiniJSON.Json.Deserialize(_WWW.text) as Dictionary<string, object>;
        if (_Reply != null && _Reply.ContainsKey("purchaseState") && _Reply["purchaseState"].ToString() == "0")
        {
            if (iSuccess != null)
                iSuccess(_WWW.text);
        }
        else if (iFail != null)
        {
            iFail(_WWW.text);
        }
    }
}
