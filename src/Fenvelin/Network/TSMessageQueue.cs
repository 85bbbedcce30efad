// TSMessageQueue: gathers the bytes a socket receives into whole TSMessages, oldest first.
using System;
using System.Collections.Generic;

namespace Fenvelin.Network
{
    public class TSMessageQueue
    {
        /// <summary>
        /// A packet announcing more than this is taken as a broken stream.
        /// </summary>
        public const int MAX_PACKET_SIZE = 64 * 1024 * 1024;

        private Queue<TSMessage> m_Messages = new Queue<TSMessage>();
        private byte[] m_Buffer = new byte[1024];
        private int m_Count = 0;

        /// <summary>
        /// Keeps a message's first part until the rest arrives and splits receives that hold
        /// several messages. False when the stream can't be read as messages.
        /// </summary>
        public bool OnSocketReceived(byte[] data, int size)
        {
            lock (this)
            {
                if (m_Buffer.Length < m_Count + size)
                {
                    Array.Resize(ref m_Buffer, Math.Max(m_Buffer.Length * 2, m_Count + size));
                }
                Buffer.BlockCopy(data, 0, m_Buffer, m_Count, size);
                m_Count += size;

                int pos = 0;
                while (m_Count - pos >= 4)
                {
                    int packetSize = TSMessage.GetPacketSize(m_Buffer, pos);
                    if (packetSize < TSMessage.HEADER_SIZE || packetSize > MAX_PACKET_SIZE)
                    {
                        TSDebug.Err("[TSMessageQueue] Bad packet size: " + packetSize);
                        m_Count = 0;
                        return false;
                    }
                    if (m_Count - pos < packetSize)
                    {
                        break;
                    }

                    TSMessage msg = TSMessage.Decode(m_Buffer, pos, packetSize);
                    if (msg == null)
                    {
                        TSDebug.Err("[TSMessageQueue] Bad packet.");
                        m_Count = 0;
                        return false;
                    }
                    m_Messages.Enqueue(msg);
                    pos += packetSize;
                }

                m_Count -= pos;
                Buffer.BlockCopy(m_Buffer, pos, m_Buffer, 0, m_Count);
                return true;
            }
        }

        /// <summary>
        /// The oldest whole message, or null when there is none.
        /// </summary>
        public TSMessage GetMessage()
        {
            lock (this)
            {
                return m_Messages.Count > 0 ? m_Messages.Dequeue() : null;
            }
        }

        public void Clear()
        {
            lock (this)
            {
                m_Messages.Clear();
                m_Count = 0;
            }
        }
    }
}
