/*
 * Builds an activity battle-level request from global selection state after clearing
 * TSSend_BattleLevel.s_IsReceiveBattleLevel. Unlike TCSend_RequestBattleLevel, it ends after the
 * buff fields and adds no story stage byte.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RequestActivityBattleLevel : TSActionBase
    {
        public TCSend_RequestActivityBattleLevel(int iStageNumber, string iIslandID)
        {
            TSSend_BattleLevel.s_IsReceiveBattleLevel = false;

            AddByte((byte)TGlobal.s_BattleType);
            AddInt(iStageNumber);
            AddByte((byte)(TPlayer.Instance.PlayerData.SelectTeamIndex));
           
            // With no friend selected, it adds friend type 0 and the literal "9527".
            if (TGlobal.s_SelectBattleFriend == null)
            {
                AddByte(0);
                AddString("9527");
            }
            else
            {
                AddByte((byte)TGlobal.s_SelectBattleFriend.m_FriendType);
                AddString(TGlobal.s_SelectBattleFriend.m_PlayerID);
            }


            AddString(iIslandID);

            // Buff values are added only when both the buff data and the buff info are set.
            // Otherwise two zero bytes and two zero ints are added, so the payload holds the same
            // number of values either way.
            if (TGlobal.s_SelectBuffStageData != null && TGlobal.s_SelectBuffStageInfo != null)
            {
                AddByte((byte)TGlobal.s_SelectBuffStageData.BuffType1);
                AddByte((byte)TGlobal.s_SelectBuffStageData.BuffType2);
                AddInt(TGlobal.s_SelectBuffStageData.Effect1);
                AddInt(TGlobal.s_SelectBuffStageData.Effect2);
            }
            else
            {
                AddByte(0);
                AddByte(0);
                AddInt(0);
                AddInt(0);
            }
        }
    }
}
