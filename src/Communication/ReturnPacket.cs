/*
 * Reassembles one reply packet from a byte stream: the caller passes bytes to Add one at a time
 * until it returns false, then reads DeviceID, Command and Data. Bytes before a matching header
 * are logged and dropped. All later bytes are XORed into a running checksum, and the little-endian
 * length field sets where the packet ends. An instance keeps its position and checksum, so each
 * packet needs a new one.
 */
using System;

namespace Norremex.Communication
{
    internal class ReturnPacket
    {
        #region Receive Packet Structure
        // Header   | ID'24H'   | DEVICE_ID | Command   | Length  | Data    | Checksum
        // 1 bytes  | 1 bytes   | 2 Bytes   | 1 Bytes   | 2 Bytes | n Bytes | 1 Byte
        #endregion

        private readonly byte Header;
        private readonly byte Checksum;

        // variable
        private byte checksum = 0x3F;
        private int dataLength = 0;
        private byte[] data = null;

        // External properties
        public byte DeviceID { get; private set; }
        public Communication.Command Command { get; private set; }
        public byte[] Data { get { return data; } }

        // internal counter
        private int idx = 0;
        /// <summary>
        /// Six fixed bytes plus the length field's value; with length bytes 0x03 0x00 the packet
        /// ends when idx reaches 9, and positions 6 to 8 fill Data.
        /// </summary>
        private int packageLength { get { return dataLength + 6; } }


        public ReturnPacket()
        {
            Header = Communicator.Header;
            Checksum = Communicator.Checksum;
        }

        public bool Add(byte buff)
        {
            switch (idx)
            {
                case 0:             // Header
                    // Returns true without advancing idx, so the search for the header goes on
                    // with the next byte.
                    if (buff != Header) { Log.ToConsole(LogMsgType.Normal, String.Format("0x{0:X2} ", buff), false); return true; }
                    break;
                case 2:             // DEVICE_ID
                    DeviceID = buff;
                    break;
                case 3:             // Command
                    Command = (Command)buff;
                    break;
                case 4:             // Length (Low byte)
                    dataLength += buff;
                    break;
                case 5:             // Length (High byte)
                    dataLength += (buff * 256);
                    data = new byte[dataLength];
                    break;
                case 1:             // ID'24H'
                    break;
                default:            // Data[n]
                    data[idx - 6] = buff;
                    break;
            }

            // Bytes skipped before the header are not part of the packet.
            checksum ^= buff;
            ++idx;

            // Determine if end of package (Checksum)
            if (idx == packageLength)
            {
                // False means the packet is complete and valid; a mismatch throws instead.
                if (checksum == Checksum) return false;
                else throw new PacketFormatException("Checksum 錯誤");
            }

            return true;
        }

        public override string ToString()
        {
            string temp = "";
            foreach (byte buff in data)
                temp += String.Format("0x{0:X}", buff) + " ";

            return temp;
        }
    }
}
