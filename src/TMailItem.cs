/*
 * One row in the mail list. Initial hides all reward slots, records the mail, chooses a title from
 * the mail type, fills one TMailRewardInfo per reward, and spreads them horizontally with
 * TTools.SortIconPos. A tap stores this mail and row in TMailRoot.s_MailInfo and s_MailItem, then
 * opens the MAIL_CHECK mask. TMailButton's CHECK later reads m_RewardAry from that stored row to
 * validate the rewards before claiming.
 */
using UnityEngine;

public class TMailItem : MonoBehaviour
{
    #region public member property
    public UILabel m_Title;
    public TMailRewardInfo[] m_RewardAry;
    public UIWidget m_Source;

    public TRoleDataCenter.TRoleData m_RoleData;
    public int m_SkillLevel;
   
    #endregion

    #region protected member property
    /// <summary>
    /// Copy of the mail id; it is compared with "TutorialReward" to choose the achievement title.
    /// </summary>
    protected string m_RewardID;
    protected TPlayerData.TMailInfo m_MailInfo;
    
    /// <summary>
    /// Mail category passed to each reward slot; LEADERBOARD switches the slot to its own icon
    /// rules.
    /// </summary>
    protected TGlobalEnum.MAIL_TYPE e_Type;

    // default size
    protected const int SOURCE_WEDTH = 110;

    /// <summary>
    /// Together with SOURCE_WEDTH (110), this gap is passed to SortIconPos to space the reward
    /// icons.
    /// </summary>
    protected const float INTERVAL = 5f;
    #endregion

    #region public method
    public void Initial(TPlayerData.TMailInfo iMailInfo)
    {
        // Hiding first means a null mail leaves an empty row, and slots from an earlier mail do
        // not linger. Each slot's Initial re-enables only the slots it fills.
        this.RewardClose();

        if(iMailInfo == null)
        {
            return;
        }

        this.m_MailInfo = iMailInfo;
        this.m_RewardID = m_MailInfo.m_ID;

        if(TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
        {
            // Until the tutorial is finished, the row cannot scroll the list.
            UIDragScrollView lDragScrollView = m_Source.GetComponent<UIDragScrollView>();
            lDragScrollView.enabled = false;
        }

        // Mail types 0 to 7 map to MAIL_TYPE. Reward, achievement, ads and assist mails get a
        // bracketed tag or a fixed title. Achievement titles come from localisation by mail id,
        // except the tutorial reward. An unknown type keeps the previous e_Type and label text.
        switch (iMailInfo.m_MailType)
        {
            // System message 
            case 0:
                this.m_Title.text = m_MailInfo.m_MailTitle;
                
                e_Type = TGlobalEnum.MAIL_TYPE.SYSTEM_MSG;
                break;
            // System reward
            case 1:
                this.m_Title.text = "[系統獎勵] " + m_MailInfo.m_MailTitle;
                
                e_Type = TGlobalEnum.MAIL_TYPE.SYSTEM_REWARD;
                break;
            // Achievement
            case 2:
                if(m_RewardID.Equals("TutorialReward"))
                {
                    this.m_Title.text = m_MailInfo.m_MailTitle;
                }
                else
                {
                    this.m_Title.text = "[成就獎勵] " + TLocalizationSystem.Instance.GetText(m_MailInfo.m_ID);
                }
                e_Type = TGlobalEnum.MAIL_TYPE.ACHIEVEMENT; 
                break;
            // Special Event
            case 3: 
                e_Type = TGlobalEnum.MAIL_TYPE.SPECIAL_EVENT;
                this.m_Title.text = m_MailInfo.m_MailTitle; 
                break;
            case 4:
                e_Type = TGlobalEnum.MAIL_TYPE.REDEEM_CODE;
                this.m_Title.text = m_MailInfo.m_MailTitle; 
                break;
            case 6:
                e_Type = TGlobalEnum.MAIL_TYPE.LEADERBOARD;
                this.m_Title.text = m_MailInfo.m_MailTitle; 
                break;
            case 5:
                e_Type = TGlobalEnum.MAIL_TYPE.ADS;
                this.m_Title.text = "[廣告獎勵]";
                break;
            case 7:
                e_Type = TGlobalEnum.MAIL_TYPE.ASSIST;
                this.m_Title.text = "[應援獎勵]";
                break;
            default:
                break;
        }

        // Assumes the reward list is no longer than m_RewardAry; a longer list would throw
        // IndexOutOfRangeException.
        for(int i = 0 ; i < m_MailInfo.m_RewardList.Count ; i++)
        {
            m_RewardAry[i].Initial(m_MailInfo.m_RewardList[i], this.e_Type);
        }

        float[] lPosX = TTools.SortIconPos(SOURCE_WEDTH, m_MailInfo.m_RewardList.Count, INTERVAL);

        for(int i = 0 ; i < lPosX.Length ; i++)
        {
            // Only x comes from SortIconPos; each slot keeps its y.
            m_RewardAry[i].transform.localPosition = new Vector3(lPosX[i]
                            , m_RewardAry[i].transform.localPosition.y , 0);
        }
    }
    #endregion

    #region protected method
    protected void RewardClose()
    {
        for(int i = 0 ; i < m_RewardAry.Length ; i++)
        {
            m_RewardAry[i].gameObject.SetActive(false);
        }
    }
    #endregion

    #region private mono method
    private void OnClick()
    {
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString());

        // At gacha tutorial step 5, tapping a mail advances the tutorial.
        if(TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.GACHA && TTutorial4.Instance.e_Step == TTutorial4.STEP_TYPE.TUTORIAL_5)
        {
            TMaskUI.s_IsCanInput = true;
            TTutorial4.Instance.Next();
        }

        // The selection is stored before the mask opens, so the check dialog and TMailButton can
        // read it.
        TMailRoot.s_MailInfo = this.m_MailInfo;
        TMailRoot.s_MailItem = this.gameObject;

        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.MAIL_CHECK, this.m_MailInfo);
    }
    #endregion
}
