using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RequestSynchronizeInviteFriendData: the friend invitations the player has received, replacing the list.
    /// Ints: count, then per player: rank, friend type (TGlobalEnum.FRIEND_TYPE), offered role level, skill level.
    /// Bytes: per player: passive 1 got, passive 2 got.
    /// Strings: per player: player ID, name, offered role ID, login time, use time (ticks).
    /// </summary>
    public class TSSend_SynchronizeInviteFriendData : TSSend_SynchronizeFriendData
    {
        public TSSend_SynchronizeInviteFriendData()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset1 = 0;
            int tNewOffset2 = 0;

            TPlayer.Instance.PlayerData.m_FriendInviteList.Clear();

            int tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                TPlayerData.TFriendData tFriend = ReadFriend(ref tOffset, ref tNewOffset1, ref tNewOffset2);

                TPlayer.Instance.AddFriendInvite(tFriend);
            }

            TGameManager.Instance.RefreshSynDataType(TGameManager.SYN_DATA_TYPE.INVITE_FRIEND);

            TDebug.Log("[Action End]--TSSend_SynchronizeInviteFriendData");
        }
    }
}
