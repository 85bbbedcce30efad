using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_StoryStage: the story stages of each role; a status only ever moves up.
    /// Ints: count, then per role: stage 1 status, stage 2 status (TGlobalEnum.STAGE_STATUS).
    /// Strings: per role: role ID.
    /// </summary>
    public class TSSend_StoryStage : TSActionBase
    {
        public static bool s_IsReceive = false;

        public TSSend_StoryStage()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset2 = 0;

            int tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                string tRoleID = this.GetString(tNewOffset2++);
                TGlobalEnum.STAGE_STATUS tStage1 = (TGlobalEnum.STAGE_STATUS)this.GetInt(tOffset++);
                TPlayer.Instance.AddStoryStage(tRoleID, tStage1, (TGlobalEnum.STAGE_STATUS)this.GetInt(tOffset++));
            }

            s_IsReceive = true;

            TDebug.Log("[Action End]--TSSend_StoryStage");
        }
    }
}
