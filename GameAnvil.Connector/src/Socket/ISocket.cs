/*
 * Contract for a socket: connect to an ip and port, check the connection state, send a byte range,
 * and close.
 */
namespace GameAnvil.Socket
{
    public interface ISocket
    {
        void Connect(string ip, int port);
        bool IsConnected();
        void Send(byte[] data, int offset, int length);
        void Close();
    }
}
