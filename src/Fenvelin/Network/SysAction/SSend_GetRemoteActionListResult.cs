/*
 * Carries an action table; the sender fills it from an action XML file, and running it fills
 * TSPortal.pi.remoteActions and then sets getActionDone.
 */
using System.Collections.Generic;

namespace Fenvelin.Network.SysAction
{
    public class SSend_GetRemoteActionListResult : TSActionBase
    {
        public SSend_GetRemoteActionListResult()
        {
        }

        public SSend_GetRemoteActionListResult(string actionXmlPathName)
        {
            Dictionary<string, ushort> actions = TSXmlParser.ParseAction(actionXmlPathName);

            TSTools.ForEach(actions, (kv) =>
            {
                // Each entry adds one int and one string, so the i-th int is the ID of the i-th
                // name.
                AddInt(kv.Value);
                AddString(kv.Key);
            });
        }

        public override void run(TSClient session)
        {
            int total = GetIntCount();
            for (int i = 0; i < total; i++)
            {
                // Add throws if remoteActions already holds this name.
                TSPortal.pi.remoteActions.Add(GetString(i), (ushort)GetInt(i));
            }
            TSPortal.getActionDone.Set();
        }
    }
}
