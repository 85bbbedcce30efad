/*
 * Wraps one TCP socket, either one accepted by a server or one opened outward with Open.
 * Connection and send state are integers changed through Interlocked, so Open proceeds only from
 * Disconnect and only one asynchronous send runs at a time. Further outgoing data waits in m_SendQ
 * and is drained by SendCallback calling Send(null). Receive starts an asynchronous read loop that
 * hands each chunk to OnReceived, or to m_Queue if no handler is attached, and then reads again.
 * Any error or zero-byte read goes to Close, which raises disconnect notifications once and resets
 * the state. DoSend and DoReceive are blocking or polling alternatives, and ReceiveForClose reads
 * and discards data until the peer closes.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Fenvelin.Network
{
    /// <summary>
    /// Fenvelin socket state object.
    /// </summary>
    internal class TSCoreSocket
    {
        /// <summary>
        /// State of client connection thread.
        /// </summary>
        public const int TSSOCK_Disconnect =    0;
        /// <summary>
        /// Values for m_iState. Idle and Disconnect are both 0 but belong to different fields: Idle
        /// to m_iSendState, Disconnect to m_iState.
        /// </summary>
        public const int TSSOCK_BeginConnect =  2;
        public const int TSSOCK_Connected =     3;

        /// <summary>
        /// State of receive thread.
        /// </summary>
        public const int TSSOCK_Idle =       0;
        public const int TSSOCK_Receiving =  1;

        /// <summary>
        /// State of send buffer thread.
        /// </summary>
        public const int TSSOCK_Sending =    1;
        
        /// <summary>
        /// TSCore message queue.
        /// </summary>
        public TSMessageQueue m_Queue;

        /// <summary>
        /// The event listener of socket.
        /// </summary>
        public ISocketEvent m_SocketEvent;

        /// <summary>
        /// Receive, DoReceive and ReceiveForClose each create a new StateObject, so every read
        /// allocates a fresh 1 MiB buffer.
        /// </summary>
        private class StateObject
        {
            // Size of receive buffer.
            public const int m_BufferSize = 1048576;    // 1048576 = 1024 * 1024

            // Client socket.
            public Socket m_WorkSocket;

            // Receive buffer.
            public byte[] m_Buffer = new byte[m_BufferSize];

            // Received data string.
            public StringBuilder sb = new StringBuilder();
        }
        
        /// <summary>
        /// Triggle when socket is received.
        /// </summary>
        public event TSHandler.SocketEventHandlerReceived OnReceived;
        /// <summary>
        /// OnDisconnected fires from Close, and OnConnected fires after a successful connect.
        /// </summary>
        public event TSHandler.SocketEventHandlerDisconnected OnDisconnected;
        public event TSHandler.SocketEventHandlerConnected OnConnected;

        /// <summary>
        /// State of socket.
        /// </summary>
        private int m_iState;
        /// <summary>
        /// Holds Idle or Sending and gates BeginSend, so at most one asynchronous send is
        /// outstanding.
        /// </summary>
        private int m_iSendState;

        /// <summary>
        /// Send Queue, use this queue to prevent data injection.
        /// </summary>
        public Queue<byte[]> m_SendQ = new Queue<byte[]>();

        /// <summary>
        /// Socket for send and receive.
        /// </summary>
        public Socket m_Socket;

        /// <summary>
        /// Remote ip.
        /// </summary>
        private string m_IP = "127.0.0.1";

        /// <summary>
        /// Remote port.
        /// </summary>
        private int m_Port = 9999;
        

        /// <summary>
        /// Wrap socket accepted by server socket.
        /// </summary>
        /// <param name="iSocket">Socket.</param>
        public TSCoreSocket(Socket iSocket)
        {
            // An accepted socket is already connected, so the state is set straight to Connected
            // and Receive and Send work without calling Open.
            m_Socket = iSocket;
            m_iState = TSSOCK_Connected;

            if (OnConnected != null)
                OnConnected();
        }

        /// <summary>
        /// Open socket to target.
        /// </summary>
        /// <param name="iIP">Remote ip.</param>
        /// <param name="iPort">Remote port.</param>
        public TSCoreSocket(string iIP, int iPort)
        {
            // Only stores the endpoint. The state stays Disconnect until Open is called.
            m_IP = iIP;
            m_Port = iPort;
        }

        /// <summary>
        /// Get socket state.
        /// </summary>
        /// <returns>true for connected, else false</returns>
        public bool IsConnected()
        {
            // All three must hold. m_Socket.Connected reflects the last socket operation, so the
            // socket can still report connected briefly after the peer has gone.
            return (m_iState == TSSOCK_Connected) && (m_Socket != null) && (m_Socket.Connected);
        }

        /// <summary>
        /// Open socket connection.
        /// </summary>
        public void Open()
        {
            // Only a caller that moves the state from Disconnect to BeginConnect continues. A
            // second Open while connecting or connected returns without doing anything.
            if (Interlocked.CompareExchange(ref m_iState, TSSOCK_BeginConnect, TSSOCK_Disconnect) != TSSOCK_Disconnect)
            {
                return;
            }
            // Clears any Sending state left from an earlier connection, so the first Send on the
            // new connection can start.
            Interlocked.Exchange(ref m_iSendState, TSSOCK_Idle);

            try
            {
                // Socket config
                m_Socket = new Socket(
                    AddressFamily.InterNetwork,
                    SocketType.Stream,
                    ProtocolType.Tcp);
                // NoDelay false leaves Nagle batching on. The buffers match the 1 MiB receive
                // buffer, timeouts of -1 mean no timeout, and TCP keep-alive is enabled.
                m_Socket.NoDelay = false;
                m_Socket.SendBufferSize = StateObject.m_BufferSize;
                m_Socket.ReceiveBufferSize = StateObject.m_BufferSize;
                m_Socket.SendTimeout = -1;
                m_Socket.ReceiveTimeout = -1;
                m_Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                m_Socket.Ttl = 255;

                // IPAddress.Parse accepts only a literal address. A host name throws
                // FormatException, which the catch turns back into Disconnect.
                IPEndPoint _EP = new IPEndPoint(IPAddress.Parse(m_IP), m_Port);
                // The socket itself is passed as the async state, so ConnectCallback works on the
                // socket that started the connect.
                m_Socket.BeginConnect(_EP, new AsyncCallback(ConnectCallback), m_Socket);
            }
            catch (Exception _DEx)
            {
                // Returning to Disconnect lets a later Open try again.
                Interlocked.Exchange(ref m_iState, TSSOCK_Disconnect);
                TSDebug.Err("[TSCoreSocket.Open] Open socket failed: " + _DEx.ToString());
                TSDebug.Err("[TSCoreSocket.Open] " + _DEx.StackTrace);
            }
        }
        
        /// <summary>
        /// Shutdown socket.
        /// </summary>
        public void Close()
        {
            // Notifications fire only while connected. Close ends by nulling m_Socket and
            // resetting the state, so a second Close skips them and handlers run once per
            // connection.
            if (IsConnected())
            {
                try
                {
                    if (m_Socket != null)
                        m_Socket.Shutdown(SocketShutdown.Both);
                }
                catch (Exception _DEx)
                {
                    TSDebug.Err("[TSCoreSocket.Close] Close failed: " + _DEx.Message);
                    TSDebug.Err("[TSCoreSocket.Close] " + _DEx.StackTrace);
                }

                if (OnDisconnected != null)
                    OnDisconnected();

                if (m_SocketEvent != null)
                    m_SocketEvent.OnDisconnected();
            }

            // The field is cleared before closing, so concurrent paths checking m_Socket see null
            // instead of a closing socket.
            Socket _Sock = m_Socket;
            m_Socket = null;
            if (_Sock != null)
                _Sock.Close();
            Interlocked.Exchange(ref m_iState, TSSOCK_Disconnect);
            TSDebug.Info("[TSCoreSocket.Close] Socket closed.");
        }

        /// <summary>
        /// Call back for socket connect.
        /// </summary>
        /// <param name="iAR">Async result.</param>
        private void ConnectCallback(IAsyncResult iAR)
        {
            Socket _S = (Socket)iAR.AsyncState;
            if (_S == null)
                return;

            try
            {
                _S.EndConnect(iAR);

                // Connected is set only after EndConnect succeeds, and before the notifications,
                // so handlers can already Send or Receive.
                Interlocked.Exchange(ref m_iState, TSSOCK_Connected);

                if (OnConnected != null)
                    OnConnected();

                if (m_SocketEvent != null)
                    m_SocketEvent.OnConnected();

                TSDebug.Info("[TSCoreSocket.ConnectCallback] Socket has connected to " + _S.RemoteEndPoint.ToString());
            }
            catch (Exception _DEx)
            {
                TSDebug.Err("[TSCoreSocket.ConnectCallback] " + _DEx.Message);
                TSDebug.Err(_DEx.StackTrace);
                // A failed connect closes the socket and returns to Disconnect without any
                // disconnect notification, so Open can simply be retried.
                _S.Close();
                Interlocked.Exchange(ref m_iState, TSSOCK_Disconnect);
            }
        }

        /// <summary>
        /// Send data to server by asyn.
        /// </summary>
        /// <param name="iData">Data to send.</param>
        public void Send(byte[] iData)
        {
            // While disconnected, the data is dropped without being queued.
            if (!IsConnected())
                return;

            // A null or empty send only tries to flush the queue. SendCallback uses this to send
            // the next item.
            //fix data injection problem.
            lock (m_SendQ)
            {
                if (iData != null && iData.Length > 0)
                    m_SendQ.Enqueue(iData);

                // While a send is in flight the data only waits in the queue; SendCallback sends
                // it through Send(null) once that send is done. With nothing queued the state stays
                // Idle.
                if (m_SendQ.Count > 0 && Interlocked.CompareExchange(ref m_iSendState, TSSOCK_Sending, TSSOCK_Idle) == TSSOCK_Idle)
                {
                    // Queue order is kept: the oldest item goes out first, and the buffer is
                    // passed as async state.
                    byte[] _b = m_SendQ.Dequeue();
                    m_Socket.BeginSend(_b, 0, _b.Length,
                    SocketFlags.None, new AsyncCallback(SendCallback), _b);
                }

            }
            
        }

        /// <summary>
        /// Call back for socket send done.
        /// </summary>
        /// <param name="iAR">Async result.</param>
        private void SendCallback(IAsyncResult iAR)
        {
            try
            {
                // Idle is set first, so the Send(null) below can start the next queued item.
                Interlocked.Exchange(ref m_iSendState, TSSOCK_Idle);

                if (iAR == null)
                    return;

                // Complete sending the data to the remote device.
                SocketError _SE = SocketError.Success;
                // The overload with an out SocketError reports socket failures in _SE rather than
                // throwing. Other failures reach the catch and close the socket.
                int _iBytesSent = m_Socket.EndSend(iAR, out _SE);

                // Check error
                if (_SE != SocketError.Success)
                    Close();
                // Drains the next queued item. If Close has just run, IsConnected is false and
                // Send returns at once.
                Send(null);
            }
            catch (Exception)
            {
                Close();
            }
        }

        /// <summary>
        /// Receive data from server.
        /// </summary>
        public void Receive()
        {
            // Starts one outstanding read. ReceiveCallback re-arms it, so calling Receive once
            // keeps the loop running until Close.
            if (!IsConnected())
            {
                TSDebug.Err("[TSCoreSocket.Receive] Cannot read data, socket is disconnected.");
                return;
            }

            try
            {
                // Begin receiving the data from the remote device.
                StateObject _STO = new StateObject();
                _STO.m_WorkSocket = m_Socket;
                m_Socket.BeginReceive(_STO.m_Buffer, 0, StateObject.m_BufferSize, 0,
                    new AsyncCallback(ReceiveCallback), _STO);
            }
            catch (Exception _DEx)
            {
                TSDebug.Err("[TSCoreSocket.Receive] " + _DEx.Message);
                TSDebug.Err(_DEx.StackTrace);
                Close();
            }
        }

        /// <summary>
        /// Only the first _iBytesRead bytes of the 1 MiB buffer are valid, and the byte count is
        /// passed along with the buffer. OnReceived takes priority over m_Queue. If neither is set,
        /// the chunk is dropped but reading continues. A handler returning false closes the socket.
        /// </summary>
        public void ReceiveCallback(IAsyncResult iAR)
        {
            // incoming packets will be handled in a singe thread callback of asyn socket
            if (iAR == null)    return;

            // Retrieve the state object and the client socket
            // from the asynchronous state object.
            StateObject _STO = (StateObject)iAR.AsyncState;
            Socket _S = _STO.m_WorkSocket;
            if (_STO == null || _S == null)
            {
                Close();
                return;
            }

            try
            {
                SocketError _SE = SocketError.Success;
                int _iBytesRead = _S.EndReceive(iAR, out _SE);

                // Check error
                if (_SE != SocketError.Success)
                {
                    TSDebug.Err("[TSCoreSocket.ReceiveCallback] SocketError : " + _SE.ToString() + " | Error Code : " + (int)_SE);
                    Close();
                }

                TSDebug.Info("[TSCoreSocket.ReceiveCallback] Socket: " + _iBytesRead + " Bytes received.");
                if (_iBytesRead > 0)
                {
                    if (OnReceived != null)
                    {
                        if (!OnReceived(_STO.m_Buffer, _iBytesRead))
                        {
                            TSDebug.Err("[TSCoreSocket.ReceiveCallback] OnReceived Error");
                            Close();
                        }
                    }
                    else
                    {
                        if (m_Queue != null && !m_Queue.OnSocketReceived(_STO.m_Buffer, _iBytesRead))
                        {
                        	TSDebug.Err("[TSCoreSocket.ReceiveCallback] m_Queue OnReceived Error");
                        	Close();
                        }
                    }

                    // The next read is posted only after the handler returns, so chunks are
                    // delivered one at a time and in order.
                    Receive();
                }
                else
                {
                    TSDebug.Err("[TSCoreSocket.ReceiveCallback] No Receive Data");
                    // Zero bytes means the peer ended the connection, so the socket is closed.
                    Close();
                }
            }
            catch (Exception _DEx)
            {
                TSDebug.Err("[TSCoreSocket.ReceiveCallback] " + _DEx.Message);
                TSDebug.Err(_DEx.StackTrace);
                Close();
            }
        }

        /// <summary>
        /// A socket that polls readable but has 0 bytes available has been closed by the peer. Poll
        /// waits up to 1000 microseconds (1 ms).
        /// </summary>
        private bool IsSocketConnected()
        {
            if ((m_Socket.Poll(1000, SelectMode.SelectRead) && (m_Socket.Available == 0)) || (!m_Socket.Connected))
                return false;

            return true;
        }

        /// <summary>
        /// A blocking send that bypasses m_SendQ. Both branches below leave m_iSendState at
        /// Sending, so while it stays there a later Send only queues its data.
        /// </summary>
        public void DoSend(byte[] iData)
        {
            try
            {
                if (!IsConnected())
                {
                    TSDebug.Err("[TSCoreSocket.Send] Cannot send data, socket is disconnected.");
                    return;
                }

                if (Interlocked.CompareExchange(ref m_iSendState, TSSOCK_Sending, TSSOCK_Idle) != TSSOCK_Idle)
                {
                    Interlocked.Exchange(ref m_iSendState, TSSOCK_Sending);
                }

                m_Socket.Send(iData);
            }
            catch (Exception _DEx)
            {
                TSDebug.Err("[TSCoreSocket.ReceiveCallback] " + _DEx.Message);
                TSDebug.Err(_DEx.StackTrace);
                Close();
            }
        }

        /// <summary>
        /// Each call reads at most one chunk and returns at once when nothing is available, so the
        /// caller has to call it repeatedly.
        /// </summary>
        public void DoReceive()
        {
            try
            {
                if (!IsSocketConnected())
                {
                    Close();
                    return;
                }

                if (m_Socket.Available > 0)
                { 
                    StateObject _STO = new StateObject();
                    _STO.m_WorkSocket = m_Socket;

                    // Available is above zero, so this blocking Receive returns promptly with up
                    // to 1 MiB.
                    int _iBytesRead = m_Socket.Receive(_STO.m_Buffer);

                    TSDebug.Info("[TSCoreSocket.ReceiveCallback] Socket: " + _iBytesRead + " Bytes received.");

                    if (_iBytesRead > 0)
                    {
                        if (OnReceived != null)
                        {
                            if (!OnReceived(_STO.m_Buffer, _iBytesRead))
                            {
                                TSDebug.Err("[TSCoreSocket.ReceiveCallback] OnReceived Error");
                                Close();
                            }
                        }
                        else
                        {
                            if (m_Queue != null && !m_Queue.OnSocketReceived(_STO.m_Buffer, _iBytesRead))
                            {
                                TSDebug.Err("[TSCoreSocket.ReceiveCallback] m_Queue OnReceived Error");
                                Close();
                            }
                        }
                    }
                    else { Close(); }
                }
            }
            catch (Exception _DEx)
            {
                TSDebug.Err("[TSCoreSocket.ReceiveCallback] " + _DEx.Message);
                TSDebug.Err(_DEx.StackTrace);
                Close();
            }
        }

        /// <summary>
        /// Keeps a read posted only to detect the peer closing. Received data is discarded.
        /// </summary>
        public void ReceiveForClose()
        {
            if (!IsConnected())
            {
                TSDebug.Err("[TSCoreSocket.Receive] Cannot read data, socket is disconnected.");
                return;
            }

            try
            {
                // Begin receiving the data from the remote device.
                StateObject _STO = new StateObject();
                _STO.m_WorkSocket = m_Socket;
                m_Socket.BeginReceive(_STO.m_Buffer, 0, StateObject.m_BufferSize, 0,
                    new AsyncCallback(ReceiveCallbackForClose), _STO);
            }
            catch (Exception _DEx)
            {
                TSDebug.Err("[TSCoreSocket.Receive] " + _DEx.Message);
                TSDebug.Err(_DEx.StackTrace);
                Close();
            }
        }

        public void ReceiveCallbackForClose(IAsyncResult iAR)
        {
            // incoming packets will be handled in a singe thread callback of asyn socket
            if (iAR == null) return;

            // Retrieve the state object and the client socket
            // from the asynchronous state object.
            StateObject _STO = (StateObject)iAR.AsyncState;
            Socket _S = _STO.m_WorkSocket;
            if (_STO == null || _S == null)
            {
                Close();
                return;
            }

            try
            {
                SocketError _SE = SocketError.Success;
                int _iBytesRead = _S.EndReceive(iAR, out _SE);

                // Check error
                if (_SE != SocketError.Success)
                {
                    TSDebug.Err("[TSCoreSocket.ReceiveCallback] SocketError : " + _SE.ToString() + " | Error Code : " + (int)_SE);
                    Close();
                }
                // Data is ignored, and reading continues until a zero-byte read or an error closes
                // the socket.
                if (_iBytesRead > 0) { ReceiveForClose(); }
                else
                {
                    TSDebug.Err("[TSCoreSocket.ReceiveCallback] No Receive Data");
                    Close();
                }
            }
            catch (Exception _DEx)
            {
                TSDebug.Err("[TSCoreSocket.ReceiveCallback] " + _DEx.Message);
                TSDebug.Err(_DEx.StackTrace);
                Close();
            }
        }
    }
}
