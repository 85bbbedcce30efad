/*
 * Fills a reward tier view with the tier's localised title and five reward slots, one for each
 * reward column group from A to E, each set through TLeaderboardRewardInfo.Initial. A null tier
 * leaves the view as it was.
 */
using UnityEngine;

public class TLeaderboardRewardUISource : MonoBehaviour 
{
	public TLeaderboardRewardInfo[]		m_Source;
	public UILabel						m_Title;
	
	public void Initial(TRankRewardDataCenter.TRankRewardData iRankData)
	{
		if(iRankData == null)
		{
			return;
		}
		
		m_Title.text					= TLocalizationSystem.Instance.GetText(iRankData.RankKey);
		m_Source[0].Initial(iRankData.RewardTypeA,iRankData.RewParameterA1,iRankData.RewParameterA2);
		m_Source[1].Initial(iRankData.RewardTypeB,iRankData.RewParameterB1,iRankData.RewParameterB2);
		m_Source[2].Initial(iRankData.RewardTypeC,iRankData.RewParameterC1,iRankData.RewParameterC2);
		m_Source[3].Initial(iRankData.RewardTypeD,iRankData.RewParameterD1,iRankData.RewParameterD2);
		m_Source[4].Initial(iRankData.RewardTypeE,iRankData.RewParameterE1,iRankData.RewParameterE2);
	}
}
