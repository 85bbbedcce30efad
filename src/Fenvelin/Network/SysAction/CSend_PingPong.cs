/*
 * Echo request: the sender packs bytes, ints and strings, and running it logs every value and
 * returns them all in a SSend_PingPong.
 */
using Fenvelin.Network;
using System;
using System.Collections.Generic;

namespace Fenvelin.Network.SysAction
{
    public class CSend_PingPong : TSActionBase
    {
        public CSend_PingPong()
        {        }

        public CSend_PingPong(byte byteVal, int intVal, string strVal)
        {
            AddByte(byteVal);
            AddInt(intVal);
            AddString(strVal);
        }

        public override void run(TSClient session)
        {
            TSDebug.Info("Byte count=" + GetByteCount());
            TSDebug.Info("Int count=" + GetIntCount());
            TSDebug.Info("String count=" + GetStringCount());

            // Each kind is copied into its own list in index order; the reply adds them back bytes
            // first, then ints, then strings, so positions within each kind stay the same.
            List<byte> byteDataList = new List<byte>();
            List<int> intDataList = new List<int>();
            List<string> stringDataList = new List<string>();
            
            // When the message has no values of a kind, that loop does nothing and the reply has
            // none of that kind.
            for (int i = 0; i < GetByteCount(); i++)
            {
                TSDebug.Info("Byte " + i + ": [" + GetByte(i) +"]");
                byteDataList.Add(GetByte(i));
            }

            for (int i = 0; i < GetIntCount(); i++)
            {
                TSDebug.Info("Int " + i + ": [" + GetInt(i) + "]");
                intDataList.Add(GetInt(i));
            }

            for (int i = 0; i< GetStringCount(); i++)
            {
                TSDebug.Info("String " + i + ": [" + GetString(i) + "]");
                stringDataList.Add(GetString(i));
            }
            session.SendAction(new SSend_PingPong(byteDataList, intDataList, stringDataList));
        }
    }
}
