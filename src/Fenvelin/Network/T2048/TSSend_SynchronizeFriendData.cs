using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RequestSynchronizeFriendData: the player's friends, replacing the list.
    /// Ints: count, then per player: rank, friend type (TGlobalEnum.FRIEND_TYPE), offered role level, skill level.
    /// Bytes: per player: passive 1 got, passive 2 got.
    /// Strings: per player: player ID, name, offered role ID, login time, use time (ticks).
    /// </summary>
    public class TSSend_SynchronizeFriendData : TSActionBase
    {
        public TSSend_SynchronizeFriendData()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset1 = 0;
            int tNewOffset2 = 0;

            TPlayer.Instance.PlayerData.m_FriendList.Clear();

            int tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                TPlayerData.TFriendData tFriend = ReadFriend(ref tOffset, ref tNewOffset1, ref tNewOffset2);

                TPlayer.Instance.AddFriend(tFriend);
            }

            TGameManager.Instance.RefreshSynDataType(TGameManager.SYN_DATA_TYPE.FRIEND);

            TDebug.Log("[Action End]--TSSend_SynchronizeFriendData");
        }

        /// <summary>
        /// One player as the friend replies lay it out, read from the int, byte and string indexes given.
        /// </summary>
        protected TPlayerData.TFriendData ReadFriend(ref int ioOffset, ref int ioNewOffset1, ref int ioNewOffset2)
        {
            TPlayerData.TFriendData tFriend = new TPlayerData.TFriendData();
            tFriend.m_Rank = this.GetInt(ioOffset++);
            tFriend.m_FriendType = this.GetInt(ioOffset++);
            tFriend.m_RoleLV = this.GetInt(ioOffset++);
            tFriend.m_SkillLevel = this.GetInt(ioOffset++);
            tFriend.m_Passive1Get = this.GetByte(ioNewOffset1++);
            tFriend.m_Passive2Get = this.GetByte(ioNewOffset1++);
            tFriend.m_PlayerID = this.GetString(ioNewOffset2++);
            tFriend.m_Name = this.GetString(ioNewOffset2++);
            tFriend.m_RoleID = this.GetString(ioNewOffset2++);
            tFriend.m_LoginTime = Convert.ToInt64(this.GetString(ioNewOffset2++));
            tFriend.m_UseTime = Convert.ToInt64(this.GetString(ioNewOffset2++));
            return tFriend;
        }
    }
}
