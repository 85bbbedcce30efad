/*
 * Delegate signatures for events: debug text, raw socket connect, disconnect and received bytes
 * with a size, and game-level session connect and disconnect.
 */
namespace Fenvelin.Network {
    public class TSHandler {
        public delegate void DebugEventHandler(string msg);
		
        public delegate void SocketEventHandlerConnected();
        public delegate void SocketEventHandlerDisconnected();
        public delegate bool SocketEventHandlerReceived(byte[] data, int size);
		
        public delegate void GameEventHandlerConnected(TSClient session);
        public delegate void GameEventHandlerDisconnected(TSClient session);
	}
	
}
