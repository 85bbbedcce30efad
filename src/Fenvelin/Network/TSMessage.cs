// TSMessage: one action's data (bytes, ints and strings in the order they were added) and its wire form.
using System;
using System.Collections.Generic;
using System.Text;

namespace Fenvelin.Network
{
    /// <summary>
    /// Holds one action's data as three typed lists. Index n of GetInt is the n-th int added,
    /// whatever bytes or strings came in between. Encode and Decode convert the message to and from
    /// one length-prefixed packet.
    /// </summary>
    public class TSMessage
    {
        /// <summary>
        /// Packet length (uint), action id (ushort), then the byte, int and string counts (uint each).
        /// </summary>
        public const int HEADER_SIZE = 18;

        /// <summary>
        /// 18 header bytes: 4 for the length, 2 for the id, then 4 for each of the three counts, at
        /// offsets 0, 4, 6, 10 and 14.
        /// </summary>
        private ushort m_Action;
        private string m_ActionName;
        private List<byte> m_Bytes = new List<byte>();
        private List<int> m_Ints = new List<int>();
        private List<string> m_Strings = new List<string>();

        public TSMessage(string iActionName)
        {
            m_ActionName = iActionName;
            // The id is looked up by name in the action manager. Decode uses the private
            // constructor instead because it only has the id.
            m_Action = TSActionManager.Instance().GetActionValue(iActionName);
        }

        private TSMessage(ushort iAction)
        {
            m_Action = iAction;
            m_ActionName = string.Empty;
        }

        public ushort GetAction()
        {
            return m_Action;
        }

        /// <summary>
        /// Empty for a message decoded from the wire; the action manager finds the name by id.
        /// </summary>
        public string GetActionName()
        {
            return m_ActionName;
        }

        public void AddByte(byte iData)
        {
            m_Bytes.Add(iData);
        }

        public void AddInt(int iData)
        {
            m_Ints.Add(iData);
        }

        public void AddString(string iData)
        {
            // Null is stored as an empty string, so Encode never meets null and a null string
            // comes back from the wire as "".
            m_Strings.Add(iData ?? string.Empty);
        }

        public byte GetByte(int iIndex)
        {
            return m_Bytes[iIndex];
        }

        public int GetInt(int iIndex)
        {
            return m_Ints[iIndex];
        }

        public string GetString(int iIndex)
        {
            return m_Strings[iIndex];
        }

        public int GetByteCount()
        {
            return m_Bytes.Count;
        }

        public int GetIntCount()
        {
            return m_Ints.Count;
        }

        public int GetStringCount()
        {
            return m_Strings.Count;
        }

        private static TSConverter NewConverter()
        {
            TSConverter converter = new TSConverter();
            // Every call makes its own converter with IsLittleEndian off. Encode, GetPacketSize
            // and Decode therefore all use the same byte order, and both ends must use it too.
            converter.IsLittleEndian = false;
            return converter;
        }

        /// <summary>
        /// The bytes a socket sends for iMsg; each string goes as its UTF-8 length and bytes.
        /// </summary>
        public static byte[] Encode(TSMessage iMsg)
        {
            if (iMsg == null)
            {
                return null;
            }

            List<byte[]> strings = new List<byte[]>();
            // Example: one byte, one int and the string "ab" give 18 + 1 + 4 + (4 + 2) = 29 bytes.
            // Strings count by UTF-8 bytes, so "é" adds 2, not 1.
            int size = HEADER_SIZE + iMsg.m_Bytes.Count + iMsg.m_Ints.Count * 4;
            foreach (string s in iMsg.m_Strings)
            {
                byte[] b = Encoding.UTF8.GetBytes(s);
                strings.Add(b);
                size += 4 + b.Length;
            }

            TSConverter converter = NewConverter();
            byte[] data = new byte[size];
            // The total length comes first, so a reader can learn the packet size from its first 4
            // bytes alone.
            converter.WriteBytes(ref data, 0, (uint)size);
            converter.WriteBytes(ref data, 4, iMsg.m_Action);
            converter.WriteBytes(ref data, 6, (uint)iMsg.m_Bytes.Count);
            converter.WriteBytes(ref data, 10, (uint)iMsg.m_Ints.Count);
            converter.WriteBytes(ref data, 14, (uint)iMsg.m_Strings.Count);

            int pos = HEADER_SIZE;
            iMsg.m_Bytes.CopyTo(data, pos);
            pos += iMsg.m_Bytes.Count;
            foreach (int i in iMsg.m_Ints)
            {
                // The uint cast keeps the bit pattern, and Decode's ToInt32 turns it back into the
                // same negative number.
                converter.WriteBytes(ref data, pos, (uint)i);
                pos += 4;
            }
            foreach (byte[] b in strings)
            {
                converter.WriteBytes(ref data, pos, (uint)b.Length);
                Buffer.BlockCopy(b, 0, data, pos + 4, b.Length);
                pos += 4 + b.Length;
            }
            return data;
        }

        /// <summary>
        /// Length of the packet that starts at iOffset; needs 4 bytes there.
        /// </summary>
        public static int GetPacketSize(byte[] iData, int iOffset)
        {
            // Signed read of the length field. A reader uses it to know how many bytes must arrive
            // before it calls Decode.
            return NewConverter().ToInt32(iData, iOffset);
        }

        /// <summary>
        /// Reads one packet of iSize bytes from iOffset; null when its counts don't fit its size.
        /// </summary>
        public static TSMessage Decode(byte[] iData, int iOffset, int iSize)
        {
            // The short-circuit rejects anything under 18 bytes before any header field is read.
            // The declared length must also equal iSize exactly.
            if (iSize < HEADER_SIZE || GetPacketSize(iData, iOffset) != iSize)
            {
                return null;
            }

            TSConverter converter = NewConverter();
            int end = iOffset + iSize;
            TSMessage msg = new TSMessage(converter.ToUInt16(iData, iOffset + 4));
            // The counts are read into longs so that the sums below cannot overflow even at the
            // uint maximum.
            long byteCount = converter.ToUInt32(iData, iOffset + 6);
            long intCount = converter.ToUInt32(iData, iOffset + 10);
            long stringCount = converter.ToUInt32(iData, iOffset + 14);
            int pos = iOffset + HEADER_SIZE;

            // Checks the minimum the counts need: each string takes at least its 4-byte length.
            // Example: 2 strings in a 20-byte packet need 8 bytes but only 2 remain, so the packet
            // is refused before any list is filled.
            if (byteCount + intCount * 4 + stringCount * 4 > end - pos)
            {
                return null;
            }
            for (int i = 0; i < byteCount; i++)
            {
                msg.m_Bytes.Add(iData[pos++]);
            }
            for (int i = 0; i < intCount; i++)
            {
                msg.m_Ints.Add(converter.ToInt32(iData, pos));
                pos += 4;
            }
            for (int i = 0; i < stringCount; i++)
            {
                // Every string needs 4 more bytes for its length before its data can be checked.
                if (end - pos < 4)
                {
                    return null;
                }
                long length = converter.ToUInt32(iData, pos);
                pos += 4;
                if (length > end - pos)
                {
                    return null;
                }
                // The int cast cannot lose anything, because length was just shown to fit within
                // the bytes left.
                msg.m_Strings.Add(Encoding.UTF8.GetString(iData, pos, (int)length));
                pos += (int)length;
            }
            // Bytes left over after the last string also reject the packet, so the size and the
            // contents must agree exactly.
            return pos == end ? msg : null;
        }
    }
}
