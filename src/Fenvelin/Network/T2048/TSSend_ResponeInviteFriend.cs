using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_AcceptInviteFriend: the accepted player, moved from the invites to the friends.
    /// Ints: rank, friend type (TGlobalEnum.FRIEND_TYPE), offered role level, skill level.
    /// Bytes: passive 1 got, passive 2 got.
    /// Strings: player ID, name, offered role ID, login time, use time (ticks).
    /// </summary>
    public class TSSend_ResponeInviteFriend : TSSend_SynchronizeFriendData
    {
        public static bool s_IsReceive = false;

        public TSSend_ResponeInviteFriend()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset1 = 0;
            int tNewOffset2 = 0;

            TPlayerData.TFriendData tFriend = ReadFriend(ref tOffset, ref tNewOffset1, ref tNewOffset2);

            TPlayer.Instance.RemoveFriendInvite(tFriend.m_PlayerID);
            TPlayer.Instance.AddFriend(tFriend);

            s_IsReceive = true;

            TDebug.Log("[Action End]--TSSend_ResponeInviteFriend");
        }
    }
}
