using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RequestSynchronizeStageData: the player's stage progress, replacing what was held.
    /// Ints: normal stage count, then per stage: serial number, status (TGlobalEnum.STAGE_STATUS), pass count;
    /// activity stage count, then the same per stage; hard stage count, then the same per stage;
    /// story count, then per role: stage 1 status, stage 2 status.
    /// Strings: per normal stage: island ID; per activity stage: activity ID; per hard stage: island ID;
    /// per story: role ID.
    /// </summary>
    public class TSSend_SynchronizeStageData : TSActionBase
    {
        public TSSend_SynchronizeStageData()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset2 = 0;
            TPlayerData tData = TPlayer.Instance.PlayerData;

            tData.m_StageStatusData.Clear();
            tData.m_ActivityStageStatusData.Clear();
            tData.m_HardStageStatusData.Clear();
            tData.m_StoryStageStatusData.Clear();

            int tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                string tID = this.GetString(tNewOffset2++);
                int tNumber = this.GetInt(tOffset++);
                TGlobalEnum.STAGE_STATUS tStatus = (TGlobalEnum.STAGE_STATUS)this.GetInt(tOffset++);
                TPlayer.Instance.AddNewStage(tID, tNumber, tStatus, this.GetInt(tOffset++));
            }

            tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                string tID = this.GetString(tNewOffset2++);
                int tNumber = this.GetInt(tOffset++);
                TGlobalEnum.STAGE_STATUS tStatus = (TGlobalEnum.STAGE_STATUS)this.GetInt(tOffset++);
                TPlayer.Instance.AddNewActivityStage(tID, tNumber, tStatus, this.GetInt(tOffset++));
            }

            tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                string tID = this.GetString(tNewOffset2++);
                int tNumber = this.GetInt(tOffset++);
                TGlobalEnum.STAGE_STATUS tStatus = (TGlobalEnum.STAGE_STATUS)this.GetInt(tOffset++);
                TPlayer.Instance.AddNewHardStage(tID, tNumber, tStatus, this.GetInt(tOffset++));
            }

            tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                string tRoleID = this.GetString(tNewOffset2++);
                TGlobalEnum.STAGE_STATUS tStage1 = (TGlobalEnum.STAGE_STATUS)this.GetInt(tOffset++);
                TPlayer.Instance.AddStoryStage(tRoleID, tStage1, (TGlobalEnum.STAGE_STATUS)this.GetInt(tOffset++));
            }

            TGameManager.Instance.RefreshSynDataType(TGameManager.SYN_DATA_TYPE.STAGE);

            TDebug.Log("[Action End]--TSSend_SynchronizeStageData");
        }
    }
}
