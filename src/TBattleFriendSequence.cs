/*
 * Does no sorting: it leaves the list and s_SequenceMemberList as they are and just invokes the
 * callback, when present.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 助战排序(服务器回传的直接显示）
/// </summary>
public class TBattleFriendSequence : TSequenceStrategy
{
	#region 實作父類別方法
	void TSequenceStrategy.Sort(List<TPlayerData.TMember> iMemberList, System.Action iCallback)
	{
		if(iCallback != null) iCallback();
	}
	#endregion
}
