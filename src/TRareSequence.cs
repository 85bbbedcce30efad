//TRareSequence.cs
//並び替えを行う
//-------------------------------------

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Orders members by rarity, highest first. Each member goes into a bucket by RoleData.Rare. Each
/// bucket is passed through TSequenceAndFilter.NumberSort. The buckets are then joined from rare 6
/// down to rare 1 into a new list that replaces TSequenceAndFilter.s_SequenceMemberList. The input
/// list itself is not reordered, and the callback runs last either way.
/// </summary>
public class TRareSequence : TSequenceStrategy
{
	#region TSequenceStrategy メンバ
	
	void TSequenceStrategy.Sort(List<TPlayerData.TMember> iMemberList,System.Action iCallback)
	{
		// On a null or empty list the shared result list keeps whatever an earlier sort left
		// there, and only the callback runs.
		if (iMemberList != null && iMemberList.Count != 0) {
			List<TPlayerData.TMember> StausList = new List<TPlayerData.TMember> ();
			List<TPlayerData.TMember> OneList = new List<TPlayerData.TMember> ();
			List<TPlayerData.TMember> TwoList = new List<TPlayerData.TMember> ();
			List<TPlayerData.TMember> ThreeList = new List<TPlayerData.TMember> ();
			List<TPlayerData.TMember> FourList = new List<TPlayerData.TMember> ();
			List<TPlayerData.TMember> FiveList = new List<TPlayerData.TMember> ();
			List<TPlayerData.TMember> SixList = new List<TPlayerData.TMember> ();
			//---振り分け
			for (int i = 0; i < iMemberList.Count; i++) {
				// Bucket names are offset from the rarity: rare 1 goes into TwoList, rare 5 into
				// SixList and rare 6 into OneList. A Rare outside 1 to 6 matches no branch, so
				// that member is left out of the result.
				if (iMemberList [i].RoleData.Rare == 1) {
					TwoList.Add (iMemberList [i]);
				} else if (iMemberList [i].RoleData.Rare == 2) {
					ThreeList.Add (iMemberList [i]);
				} else if (iMemberList [i].RoleData.Rare == 3) {
					FourList.Add (iMemberList [i]);
				} else if (iMemberList [i].RoleData.Rare == 4) {
					FiveList.Add (iMemberList [i]);
				} else if (iMemberList [i].RoleData.Rare == 5) {
					SixList.Add (iMemberList [i]);
				} else if (iMemberList [i].RoleData.Rare == 6) {
					OneList.Add (iMemberList [i]);
				}
			}
			//-- 番号をソートする.追加は高いレアの様が先
			if (OneList.Count != 0) {
				// OneList holds rare 6 and is appended first, so members of rares 6, 1 and 3 come
				// out as 6, 3, 1.
				OneList = TSequenceAndFilter.NumberSort (OneList);
				for (int i = 0; i < OneList.Count; i++) {
					StausList.Add (OneList [i]);
				}
			}
			if (SixList.Count != 0) {
				SixList = TSequenceAndFilter.NumberSort (SixList);
				for (int i = 0; i < SixList.Count; i++) {
					StausList.Add (SixList [i]);
				}
			}
			if (FiveList.Count != 0) {
				FiveList = TSequenceAndFilter.NumberSort (FiveList);
				for (int i = 0; i < FiveList.Count; i++) {
					StausList.Add (FiveList [i]);
				}
			}
			if (FourList.Count != 0) {
				FourList = TSequenceAndFilter.NumberSort (FourList);
				for (int i = 0; i < FourList.Count; i++) {
					StausList.Add (FourList [i]);
				}
			}
			if (ThreeList.Count != 0) {
				ThreeList = TSequenceAndFilter.NumberSort (ThreeList);
				for (int i = 0; i < ThreeList.Count; i++) {
					StausList.Add (ThreeList [i]);
				}
			}
			if (TwoList.Count != 0) {
				TwoList = TSequenceAndFilter.NumberSort (TwoList);
				for (int i = 0; i < TwoList.Count; i++) {
					StausList.Add (TwoList [i]);
				}
			}
			TSequenceAndFilter.s_SequenceMemberList = StausList;
		}

		//--callback
		if (iCallback != null)
		{
			iCallback();
		}
	}

	#endregion
}
