/*
 * Echo reply to CSend_PingPong: the constructor adds all bytes, then all ints, then all strings,
 * and running it hands the whole message to TSPortal.pingPong and sets pingPongDone.
 */
using System.Collections.Generic;
using Fenvelin.Network;

namespace Fenvelin.Network.SysAction
{
    public class SSend_PingPong : TSActionBase
    {
        public SSend_PingPong()
        {
        }

        public SSend_PingPong(List<byte> byteData, List<int> intData, List<string> strData) 
        {
            foreach (byte b in byteData)
            {
                AddByte(b);
            }
            foreach (int i in intData)
            {
                AddInt(i);
            }
            foreach(string s in strData)
            {
                AddString(s);
            }            
        }

        public override void run(TSClient session)
        {
            TSPortal.pingPong = GetMessage();
            TSPortal.pingPongDone.Set();
        }
    }
}
