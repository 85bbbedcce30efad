/*
 * Keeps the server-supplied order by not touching the list or s_SequenceMemberList, then invokes
 * the callback.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 預設排序(服务器回传的直接显示）
/// </summary>
public class TPresetSequence : TSequenceStrategy
{
	#region 實作父類別方法
	void TSequenceStrategy.Sort(List<TPlayerData.TMember> iMemberList, System.Action iCallback)
	{
		if(iCallback != null) iCallback();
	}
	#endregion
}
