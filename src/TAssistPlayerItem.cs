/*
 * Displays one assist request row with the requester's name, portrait, description and a
 * countdown, and disables the row's button once 20 minutes have passed since the request time.
 * Initial stores the request and fills the row. Update then calls SetTime every frame to refresh
 * the countdown. ButtonClick copies the row's request into the shared static s_AssistInfo before
 * opening the assist-check mask.
 */
using System;
using UnityEngine;

public class TAssistPlayerItem : MonoBehaviour
{
    /// <summary>
    /// Static, so all rows share it; it holds the request of the row clicked most recently.
    /// </summary>
    public static TPlayerData.TAssistInfo s_AssistInfo = null;

    public UILabel m_PlayerName;
    public UILabel m_TimeCountDown;
    public UILabel m_Desc;
    public UISprite m_ButtonSprite;
    public UIButton m_Button;
    public UISprite m_HeadPic;
    public UISprite m_HeadFrame;

    protected TPlayerData.TAssistInfo m_AssistInfo;

    void Update()
    {
        SetTime();
    }

    public void Initial(TPlayerData.TAssistInfo iAssistData)
    {
        if (iAssistData == null)
        {
            return;
        }

        m_AssistInfo = iAssistData;
        m_PlayerName.text = iAssistData.m_PlayerName;
        SetTime();

        TRoleDataCenter.TRoleData tData = TRoleDataCenter.Instance.GetData(iAssistData.m_RoleID);
        if (tData != null)
        {
			UIAtlas HeadAtlas = TGameInitial.GetHeadAtlas(tData.Rare);
			if (HeadAtlas != null)
			{
				m_HeadPic.atlas = HeadAtlas;
			}
			
            m_HeadPic.spriteName = tData.DataID;
            m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(tData.Property1);
        }
        else
        {
            // If no role data is found for the request, the portrait and frame are hidden rather
            // than left showing stale sprites.
            m_HeadPic.gameObject.SetActive(false);
            m_HeadFrame.gameObject.SetActive(false);
        }

        m_Desc.text = "[FFFF00]" + iAssistData.m_PlayerName + "[-]" + TLocalizationSystem.Instance.GetText("ASSIST_AT") +
            "[FFFF00]" + iAssistData.m_StageName + "[-]" + TLocalizationSystem.Instance.GetText("ASSIST_NEED_HELP");
    }

    protected void SetTime()
    {
        if (m_AssistInfo == null)
        {
            return;
        }

        TimeSpan tKeepTime = new TimeSpan(0, 20, 0);
        // The difference of the two tick values is read as TimeSpan ticks of 100 ns each.
        TimeSpan tNew = new TimeSpan(TTools.GetNowTimeTick() - m_AssistInfo.m_Time);
        if (tNew.Ticks > tKeepTime.Ticks)
        {
            m_Button.enabled = false;
            m_TimeCountDown.text = string.Empty;
        }
        else
        {
            // Remaining time is 20 minutes minus elapsed. For example, 5 min 3 s elapsed gives 14
            // min 57 s and shows "14:57", while 14 min 7 s left shows "14:7" because seconds are
            // not zero-padded.
            TimeSpan tTimeSpan = new TimeSpan(tKeepTime.Ticks - tNew.Ticks);
            m_TimeCountDown.text = TLocalizationSystem.Instance.GetText("ASSIST_COUNTDOWN") + tTimeSpan.Minutes.ToString() +":" + tTimeSpan.Seconds.ToString();
        }
    }

    public void ButtonClick()
    {
        s_AssistInfo = m_AssistInfo;
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.ASSIST_CHECK);
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString());
    }
}
