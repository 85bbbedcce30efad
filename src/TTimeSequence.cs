//TTimeSequence.cs
//並び替えを行う
//-------------------------------------

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sorts the given list in place by ascending m_SerialNumber, breaking ties by ascending
/// RoleData.Number. It then publishes that same list object as
/// TSequenceAndFilter.s_SequenceMemberList and runs the callback.
/// </summary>
public class TTimeSequence : TSequenceStrategy
{
	#region TSequenceStrategy メンバ

	void TSequenceStrategy.Sort(List<TPlayerData.TMember> iMemberList,System.Action iCallback)
	{
		List<TPlayerData.TMember> nMemberStaus = iMemberList;
		for( int i = 0; i < nMemberStaus.Count; i++ )
		{
			for( int j = iMemberList.Count - 1; j > i ; j-- )
			{								
				// Each pass scans from the back and swaps smaller serials into slot i, so after
				// pass i that slot holds the minimum of the rest. An empty list skips publishing.
				if(nMemberStaus[j].m_SerialNumber < nMemberStaus[i].m_SerialNumber)
				{
					//--取得
					TPlayerData.TMember nSequenceData = nMemberStaus[i];					
					//--切替
					nMemberStaus[i] = nMemberStaus[j];
					nMemberStaus[j] = nSequenceData;
				}
				//--同じ時
				if(nMemberStaus[j].m_SerialNumber == nMemberStaus[i].m_SerialNumber)
				{
					if(nMemberStaus[i].RoleData.Number > nMemberStaus[j].RoleData.Number)
					{
						//--取得
						TPlayerData.TMember nSequenceData = nMemberStaus[i];
						//--切替
						nMemberStaus[i] = nMemberStaus[j];
						nMemberStaus[j] = nSequenceData;
					}
				}
			}
			
			//--取得
			TSequenceAndFilter.s_SequenceMemberList = nMemberStaus;
		}
		//--callback
		if (iCallback != null) {
			iCallback();
		}	
	}

	#endregion
}
