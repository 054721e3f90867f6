/*
 * Frames a command and its payload into one packet, writes it to the serial port and blocks until
 * the reply is in, then returns that reply's payload. A timeout, a malformed reply or a reply to
 * another command is logged and gives null. The port opens in the constructor and stays open until
 * Close.
 */
using System;
using System.IO.Ports;

namespace Norremex.Communication
{
    class Communicator
    {
        #region Send Packet Structure
        // Header   | ID'24H'   | DEVICE_ID | Command   | Length  | Data    | Checksum
        // 1 bytes  | 1 bytes   | 1 Byte    | 1 Bytes   | 2 Bytes | n Bytes | 1 Byte
        // Length counts Data and Checksum; 0x3F XOR every byte of the packet equals Checksum.
        #endregion

        public const byte Header = 0x40;
        public const byte Checksum = 0x00;
        private const byte ID = 0x24;
        private const byte DeviceID = 0x01;

        private readonly SerialPort port;

        public Communicator(string portName)
        {
            port = new SerialPort(portName, 115200, Parity.None, 8, StopBits.One);
            port.ReadTimeout = 1000;
            port.Open();
        }

        public byte[] CMD(Command command)
        {
            return CMD(command, new byte[0], 0, 0);
        }

        public byte[] CMD(Command command, byte[] data)
        {
            return CMD(command, data, 0, data.Length);
        }

        public byte[] CMD(Command command, byte[] data, int offset, int count)
        {
            byte[] packet = new byte[count + 7];
            packet[0] = Header;
            packet[1] = ID;
            packet[2] = DeviceID;
            packet[3] = (byte)command;
            // Length is count + 1 because it also covers the check byte, and it is stored low byte
            // first: 64 data bytes give 0x41, 0x00.
            packet[4] = (byte)(count + 1);
            packet[5] = (byte)((count + 1) >> 8);
            Array.Copy(data, offset, packet, 6, count);
            // Seeding with 0x3F ^ Checksum and folding in every byte but the last makes the whole
            // packet XOR to Checksum; a bare AskBootState gets 0x5A.
            byte check = 0x3F ^ Checksum;
            for (int i = 0; i < packet.Length - 1; i++)
                check ^= packet[i];
            packet[packet.Length - 1] = check;

            // Drops unread input so a late reply to an earlier command is not taken as the answer
            // to this one.
            port.DiscardInBuffer();
            port.Write(packet, 0, packet.Length);
            Log.ToConsole(LogMsgType.Normal, Converter.ByteArrayToHexString(packet));

            ReturnPacket reply = new ReturnPacket();
            try
            {
                // Add returns false once a whole packet is in; each ReadByte waits up to the
                // one-second ReadTimeout.
                while (reply.Add((byte)port.ReadByte()))
                {
                }
            }
            catch (TimeoutException)
            {
                Log.ToConsole(LogMsgType.Error, "No reply to " + command + "; at Norremex.Communication.Communicator.CMD");
                return null;
            }
            catch (PacketFormatException e)
            {
                Log.ToConsole(LogMsgType.Error, e.Message + " in reply to " + command + "; at Norremex.Communication.Communicator.CMD");
                return null;
            }
            if (reply.Command != command || reply.Data.Length == 0)
            {
                Log.ToConsole(LogMsgType.Error, "Reply to " + reply.Command + " for " + command + "; at Norremex.Communication.Communicator.CMD");
                return null;
            }

            // Data still ends with the reply's check byte, so {0x01, 0x58} comes back as {0x01}.
            byte[] result = new byte[reply.Data.Length - 1];
            Array.Copy(reply.Data, result, result.Length);
            return result;
        }

        public void Close()
        {
            port.Close();
        }
    }
}
