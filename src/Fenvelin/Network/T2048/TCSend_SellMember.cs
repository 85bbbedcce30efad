/*
 * Builds a sell action: the number of members as a byte, then each selected member's serial number
 * as an int. A null list leaves the payload empty.
 */
using System;
using System.Collections.Generic;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_SellMember : TSActionBase
    {
        public TCSend_SellMember(List<TBackbagMonsterInfo> iList)
        {
            if (iList == null) { return; }

            AddByte((byte)(iList.Count));
            foreach (TBackbagMonsterInfo tTarget in iList)
            {
                AddInt(tTarget.Member.m_SerialNumber);
            }
        }
    }
}
