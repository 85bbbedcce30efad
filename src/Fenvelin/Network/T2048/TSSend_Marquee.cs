using System;
using System.Text;
using System.Collections.Generic;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_Marquee: other players' recent gacha pulls and stage clears for the marquee.
    /// Ints: gacha count, then per gacha: role count; stage count, then per stage: drop count.
    /// Strings: per gacha: player name, then its role names; per stage: player name, stage name, then
    /// its dropped role names.
    /// </summary>
    public class TSSend_Marquee : TSActionBase
    {
        public static bool s_IsReceive = false;

        public TSSend_Marquee()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset2 = 0;

            List<TMarqueeGacha> tGachaList = new List<TMarqueeGacha>();
            int tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                TMarqueeGacha tGacha = new TMarqueeGacha();
                tGacha.m_PlayerName = this.GetString(tNewOffset2++);
                int tRoleCount = this.GetInt(tOffset++);
                for (int j = 0; j < tRoleCount; j++)
                {
                    tGacha.m_RoleNameList.Add(this.GetString(tNewOffset2++));
                }
                tGachaList.Add(tGacha);
            }

            List<TMarqueeStage> tStageList = new List<TMarqueeStage>();
            tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                TMarqueeStage tStage = new TMarqueeStage();
                tStage.m_PlayerName = this.GetString(tNewOffset2++);
                tStage.m_StageName = this.GetString(tNewOffset2++);
                int tDropCount = this.GetInt(tOffset++);
                for (int j = 0; j < tDropCount; j++)
                {
                    tStage.m_DropRoleNameList.Add(this.GetString(tNewOffset2++));
                }
                tStageList.Add(tStage);
            }

            // Queued for the next normal round, which TMarqueeManage builds once the flag is up.
            TMarqueeManage.Instance.GetMarqueeData(tGachaList, TMarqueeManage.INSERT_TYPE.GACHA, false);
            TMarqueeManage.Instance.GetMarqueeData(tStageList, TMarqueeManage.INSERT_TYPE.STAGE, false);

            s_IsReceive = true;

            TDebug.Log("[Action End]--TSSend_Marquee");
        }
    }
}
