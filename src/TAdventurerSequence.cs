/*
 * Leaves the member list and s_SequenceMemberList untouched and only invokes the callback, if one
 * is given.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 冒险者排序(服务器回传的直接显示）
/// </summary>
public class TAdventurerSequence : TSequenceStrategy
{
	#region 實作父類別方法
	void TSequenceStrategy.Sort(List<TPlayerData.TMember> iMemberList, System.Action iCallback)
	{
		if(iCallback != null) iCallback();
	}
	#endregion
}
