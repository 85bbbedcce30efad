// TSPortalInfo: what the portal answered: the game server to use, the remote action list and remote xmls.
using System.Collections.Generic;

namespace Fenvelin.Network
{
    public class TSPortalInfo
    {
        public byte resultCode = TSConfig.RESULT_FAILED;
        public string gameName = string.Empty;
        public string coreName = string.Empty;
        public string ip = string.Empty;
        public int port = 0;
        public string extraInfo = string.Empty;
        public Dictionary<string, ushort> remoteActions = new Dictionary<string, ushort>();
        public Dictionary<string, string> remoteXmls = new Dictionary<string, string>();
    }
}
