/*
 * Fills one reward entry from a mail record. On click it advances the tutorial when that step is
 * waiting, then opens the reward check for this mail.
 */
using UnityEngine;

public class TRewardItem : MonoBehaviour 
{
	protected const int MAIL_INDEXD = 4;
	public UILabel m_Title;
	public UILabel m_Detail;
	public UISprite m_RewardIcon;
	public UILabel m_RewardCount;
	
	protected string m_RewardID;
	protected TPlayerData.TMailInfo m_MailInfo;
	
	public void Initial(TPlayerData.TMailInfo iMailInfo)
	{
		if(iMailInfo == null)
		{
			return;
		}
		m_Title.text = iMailInfo.m_MailTitle;
		m_Detail.text = iMailInfo.m_MailDesc;
		m_RewardID = iMailInfo.m_ID;
		
		// Only indices 0 through 4 are read, and each pass overwrites the same count label and
		// icon, so the last of them decides what shows; a list of three shows the third reward.
		for(int i =0;i<iMailInfo.m_RewardList.Count;i++)
		{
			if(i > MAIL_INDEXD)					//僅取0~4的桌取
			{
				continue;
			}
			m_RewardCount.text = iMailInfo.m_RewardList[i].m_RewardP2.ToString();
			if(iMailInfo.m_RewardList[i].m_RewardType == (int)TGlobalEnum.REWARD_TYPE.MONEY)
			{
				if(iMailInfo.m_RewardList[i].m_RewardP1 == 2)
				{
					m_RewardIcon.spriteName = "Common_Coin";
				}
				else if(iMailInfo.m_RewardList[i].m_RewardP1 == 1)
				{
					m_RewardIcon.spriteName = "Common_Diamand";
				}
			}
			m_RewardIcon.MakePixelPerfect();
		}
		m_MailInfo = iMailInfo;
	}
	
	public void OnClick()
	{
		if(TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.GACHA)
		{
			if(TTutorial4.Instance.e_Step == TTutorial4.STEP_TYPE.TUTORIAL_5)
			{
				TTutorial4.Instance.Next(null);
			}
		}
		TVillage.Instance.AppearRewardCheck(m_MailInfo);
	}
}
