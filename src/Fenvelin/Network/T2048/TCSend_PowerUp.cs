/*
 * Builds a power-up action: the target member's serial number, the number of materials as a byte,
 * then each material's serial number. A null list or a null target leaves the payload empty.
 */
using System;
using System.Collections.Generic;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_PowerUp : TSActionBase
    {
        public TCSend_PowerUp(TPlayerData.TMember iTargetMember, List<TBackbagMonsterInfo> iList)
        {
            if (iList == null) { return; }
            if (iTargetMember == null) { return; }

            AddInt(iTargetMember.m_SerialNumber);
            AddByte((byte)iList.Count);
            for (int i = 0; i < iList.Count; i++)
            {
                AddInt(iList[i].Member.m_SerialNumber);
            }
        }
    }
}
