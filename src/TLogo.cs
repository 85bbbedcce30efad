/*
 * Holds the logo screen for a fixed time and then moves on. Once Initial runs, it records the
 * start time and loads two localization tables. Update then asks the module system to switch to
 * the title module when m_WaitTime seconds have passed. Loaded sets up the localization system
 * whose instance Initial then uses. The remaining handlers only parse or log the text passed to
 * token and billing callbacks.
 */
using MiniJSON;
using System.Collections.Generic;
using UnityEngine;


public class TLogo : MonoBehaviour
{

    protected bool m_IsInitialed;
    protected float m_Timer;
    public float m_WaitTime = 3f;


    #region Unity function
    private void Awake()
    {
    }



    private void Update()
    {
        // m_IsInitialed stays false until Initial runs, so the timer is ignored before then.
        if (m_IsInitialed == true)
        {
            // With m_Timer = 10 and m_WaitTime = 3, the switch is requested on the first frame
            // where Time.time reaches 13.
            if (Time.time - m_Timer >= m_WaitTime)
            {
                // Clearing the flag first makes the module change be requested only once, not on
                // every later frame.
                m_IsInitialed = false;
                TModuleSystem.Instance.ReadyChangeModule((int)TGlobalEnum.MODULE_TYPE.TITLE, 1f);
            }
        }
    }
    #endregion


    #region callback
    private void Loaded()
    {
        // 初始化多語系
        TLocalizationSystem.Initial();
    }


    private void Initial()
    {
        m_IsInitialed = true;
        m_Timer = Time.time;

        TLocalizationSystem.Instance.LoadData(@"Localization/SystemLocalization");
        TLocalizationSystem.Instance.LoadData(@"Localization/TipLocalization");

    }
    #endregion


    #region callback
    void RefreshTokenIsOK(string iText)
    {
        Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(iText);

        // Dictionary indexing throws if either key is absent, and a non-object JSON result fails
        // at the cast above.
        TDebug.Log(data["expires_in"].ToString());
        TDebug.Log(data["token_type"].ToString());
    }


    void RefreshTokenIsFail(string iText)
    {
        TDebug.Log(iText);
    }
    #endregion



    #region
    protected void GoogleIABGetAccessTokenSuccessful(string iMsg)
    {
        TDebug.Log("Google IAB Get AccessToken Successful");
        Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(iMsg);

        // Stops here when deserialisation yields null, before any field is read.
        if (data == null)
        {
            TDebug.Log("[GoogleIABGetAccessTokenSuccessful] Json Fail");
            return;
        }



    }


    protected void GoogleIABGetAccessTokenFail(string iMsg)
    {
        TDebug.Log("Google IAB Get AccessToken Fail : " + iMsg);
    }


    protected void GoogleIABVerifySuccessful(string iMsg)
    {
        TDebug.Log("Google IAB Verify Successful : " + iMsg);
    }


    protected void GoogleIABVerifyFail(string iMsg)
    {
        TDebug.Log("Google IAB Verify Fail : " + iMsg);
    }

    #endregion


}
