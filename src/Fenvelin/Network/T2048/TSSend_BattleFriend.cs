using System;
using System.Text;
using System.Collections.Generic;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RequestSynchronizeBattleFriend: the players who can lend a role for the next
    /// battle, replacing s_BattleFriendList.
    /// Ints: count, then per player: rank, friend type (TGlobalEnum.FRIEND_TYPE), offered role level, skill level.
    /// Bytes: per player: passive 1 got, passive 2 got.
    /// Strings: per player: player ID, player name, offered role ID.
    /// </summary>
    public class TSSend_BattleFriend : TSActionBase
    {
        public static List<TBattleFriend> s_BattleFriendList = new List<TBattleFriend>();

        public TSSend_BattleFriend()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset1 = 0;
            int tNewOffset2 = 0;

            // A new list, so a screen still walking the old one is not changed under it.
            List<TBattleFriend> tList = new List<TBattleFriend>();

            int tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                TBattleFriend tFriend = new TBattleFriend();
                tFriend.m_Rank = this.GetInt(tOffset++);
                tFriend.m_FriendType = this.GetInt(tOffset++);
                tFriend.m_OfferRoleLV = this.GetInt(tOffset++);
                tFriend.m_SkillLevel = this.GetInt(tOffset++);
                tFriend.m_Passive1Get = this.GetByte(tNewOffset1++);
                tFriend.m_Passive2Get = this.GetByte(tNewOffset1++);
                tFriend.m_PlayerID = this.GetString(tNewOffset2++);
                tFriend.m_PlayerName = this.GetString(tNewOffset2++);
                tFriend.m_OfferRoleID = this.GetString(tNewOffset2++);

                tList.Add(tFriend);
            }

            s_BattleFriendList = tList;

            // TInitialUI waits for this flag; the stage lists take it off and ask again on opening.
            TGameManager.Instance.RefreshSynDataType(TGameManager.SYN_DATA_TYPE.BATTLE_FRIEND);

            TDebug.Log("[Action End]--TSSend_BattleFriend");
        }
    }
}
