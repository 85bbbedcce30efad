// ISocketEvent: what a client's socket tells its owner when it connects and disconnects.
namespace Fenvelin.Network
{
    public interface ISocketEvent
    {
        void OnConnected();
        void OnDisconnected();
    }
}
