/*
 * Converts between integers and bytes in network buffers in a chosen byte order. Each instance
 * carries one flag, IsLittleEndian, which starts at the host's order and can be changed per
 * instance. Every read and write method branches on that flag, and the GetBytes helpers allocate a
 * fresh array and fill it through WriteBytes.
 */
using System;

namespace Fenvelin.Network
{
    /**
     * @brief Convert network data stream to data type which support in .Net.
     * 
     * Data type include ushort,uint.
     * 
     **/
    internal class TSConverter
    {
        /// <summary>
        /// Starts at the machine's own order. Setting it to false makes all reads and writes
        /// big-endian on any host.
        /// </summary>
        private bool m_bLittleEndian = BitConverter.IsLittleEndian;

        public bool IsLittleEndian
        {
            get { return m_bLittleEndian; }
            set { m_bLittleEndian = value; }
        }

        /// <summary>
        /// Reads ba[index] and ba[index + 1], so index + 1 must be inside the array or an
        /// IndexOutOfRangeException is thrown. Bytes 0x34, 0x12 give 0x1234 little-endian and
        /// 0x3412 big-endian.
        /// </summary>
        public ushort ToUInt16(byte[] ba, int index)
        {
            if (m_bLittleEndian)
            {

                uint _ret = ((uint)ba[index]);
                _ret = _ret | ((uint)(ba[index + 1]) << 8);
                return (ushort)_ret;
            }
            else
            {
                uint _ret = ((uint)ba[index + 1]);
                _ret = _ret | ((uint)(ba[index]) << 8);
                return (ushort)_ret;
            }
        }

        /// <summary>
        /// Needs four bytes from index on. Bytes 0x44, 0x33, 0x22, 0x11 give 0x11223344
        /// little-endian.
        /// </summary>
        public uint ToUInt32(byte[] ba, int index)
        {
            if (m_bLittleEndian)
            {
                uint _ret = ((uint)ba[index]);
                _ret = _ret | ((uint)(ba[index + 1]) << 8);
                _ret = _ret | ((uint)(ba[index + 2]) << 16);
                _ret = _ret | ((uint)(ba[index + 3]) << 24);
                return _ret;
            }
            else
            {
                uint _ret = ((uint)ba[index + 3]);
                _ret = _ret | ((uint)(ba[index + 2]) << 8);
                _ret = _ret | ((uint)(ba[index + 1]) << 16);
                _ret = _ret | ((uint)(ba[index]) << 24);
                return _ret;
            }
        }

        /// <summary>
        /// Builds the value the same way as ToUInt32, but the shift into bit 24 reaches the sign
        /// bit. A top byte of 0x80 or more therefore yields a negative result, and four 0xFF bytes
        /// give -1.
        /// </summary>
        public int ToInt32(byte[] ba, int index)
        {
            if (m_bLittleEndian)
            {
                int _ret = (int)(ba[index]);
                _ret = _ret | ((int)(ba[index + 1]) << 8);
                _ret = _ret | ((int)(ba[index + 2]) << 16);
                _ret = _ret | ((int)(ba[index + 3]) << 24);
                return _ret;
            }
            else
            {
                int _ret = (int)(ba[index + 3]);
                _ret = _ret | ((int)(ba[index + 2]) << 8);
                _ret = _ret | ((int)(ba[index + 1]) << 16);
                _ret = _ret | ((int)(ba[index]) << 24);
                return _ret;
            }
        }

        /// <summary>
        /// Overwrites two bytes of the caller's array in place. In big-endian mode, 0x1234 stores
        /// 0x12 at index and 0x34 at index + 1.
        /// </summary>
        public void WriteBytes(ref byte[] ba, int index, ushort usData)
        {
            if (m_bLittleEndian)
            {
                ba[index] = (byte)(usData & 0xff);
                ba[index + 1] = (byte)((usData & 0xff00) >> 8);
            }
            else
            {
                ba[index + 1] = (byte)(usData & 0xff);
                ba[index] = (byte)((usData & 0xff00) >> 8);
            }
        }

        public void WriteBytes(ref byte[] ba, int index, uint uiData)
        {
            if (m_bLittleEndian)
            {
                ba[index] = (byte)((uiData & 0x000000ff));
                ba[index + 1] = (byte)((uiData & 0x0000ff00) >> 8);
                ba[index + 2] = (byte)((uiData & 0x00ff0000) >> 16);
                ba[index + 3] = (byte)((uiData & 0xff000000) >> 24);
            }
            else
            {
                ba[index + 3] = (byte)((uiData & 0x000000ff));
                ba[index + 2] = (byte)((uiData & 0x0000ff00) >> 8);
                ba[index + 1] = (byte)((uiData & 0x00ff0000) >> 16);
                ba[index] = (byte)((uiData & 0xff000000) >> 24);
            }
        }

        /// <summary>
        /// Always a new two-byte array in the instance's current byte order.
        /// </summary>
        public byte[] GetBytes(ushort usData)
        {
            byte[] _ret = new byte[sizeof(ushort)];
            WriteBytes(ref _ret, 0, usData);
            return _ret;
        }

        /// <summary>
        /// A new four-byte array. 0x11223344 gives 0x11, 0x22, 0x33, 0x44 big-endian and the
        /// reverse little-endian.
        /// </summary>
        public byte[] GetBytes(uint uiData)
        {
            byte[] _ret = new byte[sizeof(uint)];
            WriteBytes(ref _ret, 0, uiData);
            return _ret;
        }
    }
}
