/*
 * Wraps Unity Ads in a single MonoBehaviour instance. Awake claims the static slot, and callers
 * register callbacks. ShowUnityAds starts an ad only when the SDK is initialized, idle and the
 * placement is ready. UnityAdCallback then routes the result to the finished, skipped or failed
 * callbacks. The callbacks live on the instance and are dropped when it is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class TAds : MonoBehaviour
{
    public bool m_IsTestMode = true;
    public string m_UnityAdsID;
    public string m_UnityAdsZone;

    protected static TAds s_Instance;
    private Action m_AdFinishedAction = null;
    private Action m_AdSkippedAction = null;
    private Action m_AdFailedAction = null;

    public static TAds Instance
    {
        get
        {
            return s_Instance;
        }
    }

    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            // A second copy removes only this component, not its GameObject, so the first instance
            // keeps the slot.
            UnityEngine.Object.Destroy(this);
        }
    }

    private void OnDestroy()
    {
        // Only the registered instance clears the slot, so destroying a rejected duplicate leaves
        // the live one untouched.
        if (s_Instance == this)
        {
            s_Instance = null;

            m_AdFinishedAction = null;
            m_AdSkippedAction = null;
            m_AdFailedAction = null;
        }
    }

    /// <summary>
    /// 	設置回調
    public void RegisterAdsAction(Action iFinished, Action iSkipped, Action iFailed)
    {
        if (iFinished != null)
        {
            // Handlers are appended, so registering the same handler twice makes it run twice per
            // result; a null argument leaves that slot unchanged.
            m_AdFinishedAction += iFinished;
        }
        if (iSkipped != null)
        {
            m_AdSkippedAction += iSkipped;
        }
        if (iFailed != null)
        {
            m_AdFailedAction += iFailed;
        }
    }

    /// <summary>
    /// 	顯示廣告
    public void ShowUnityAds(string iZone)
    {
        // Returns silently without calling any callback when the SDK is not initialized, an ad is
        // already playing, or, below, the placement is not ready.
        if (!Advertisement.isInitialized || Advertisement.isShowing)
        {
            return;
        }

        if (string.IsNullOrEmpty(iZone))
        {
            // A null or empty zone falls back to the rewardedVideo placement.
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = UnityAdCallback };
                // 強制替換為rewardedVideo
                Advertisement.Show("rewardedVideo", options);
            }
        }
        else
        {
            if (Advertisement.IsReady(iZone))
            {
                var options = new ShowOptions { resultCallback = UnityAdCallback };
                Advertisement.Show(iZone, options);
            }
        }
    }
    protected void UnityAdCallback(ShowResult iResult)
    {
        switch (iResult)
        {
            case ShowResult.Finished:
                if (m_AdFinishedAction != null)
                {
                    m_AdFinishedAction();
                }
                break;
            case ShowResult.Skipped:
                if (m_AdSkippedAction != null)
                {
                    m_AdSkippedAction();
                }
                break;
            case ShowResult.Failed:
                if (m_AdFailedAction != null)
                {
                    m_AdFailedAction();
                }
                break;
        }
    }

    /// <summary>
    /// 	是否可以顯示廣告
    public bool IsUnityAds(string iZone)
    {
        return Advertisement.isInitialized && Advertisement.IsReady(iZone);
    }
}
