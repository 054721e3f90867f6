/*
 * Wraps a Communicator with one method per device command. Each method sends a Command through
 * comm.CMD, with an optional payload, then checks the reply's length and turns its bytes into a
 * bool, nullable bool, number or enum. The version and peripheral queries also store what they
 * decode in Global.Informations. For the nullable-bool methods, null means no reply or a reply of
 * the wrong length, and false means the device answered with some other byte. SendReset may call
 * comm.Close, so later calls on the same instance go through a communicator that has been closed.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using Norremex.Updater.Struct;

namespace Norremex.Communication
{
    class CommunicationProcess
    {
        public delegate void DelegateDefine();
        public DelegateDefine DelegateObj = null;

        public CommunicationProcess(Communicator comm)
        {
            this.comm = comm;
        }
        public CommunicationProcess(Communicator comm, CommunicationProcess.DelegateDefine DelegateObj)
        {
            this.comm = comm;
            this.DelegateObj = DelegateObj;
        }
        public Communicator comm
        {
            get;
            private set;
        }
        public BootState AskBootState()
        {
            // The reply must be exactly one byte, which is cast straight to BootState; any other
            // shape yields BootState.NULL.
            byte[] bootState = comm.CMD(Command.AskBootState);
            if (bootState == null || bootState.Length != 1)
            {
                return BootState.NULL;
            }
            return (BootState)bootState[0];
        }
        public bool AskVersion()
        {
            byte[] version = comm.CMD(Command.AskVersion);
            if (version == null || version.Length != 4)
            {
                return false;
            }
            // The four-byte reply is split as follows: byte 3 and byte 2 become the first two
            // INFVersion arguments, and bytes 0–1 are read with BitConverter in host byte order.
            // On a little-endian host, {0x34,0x12,0x05,0x02} gives INFVersion(2, 5, 0x1234).
            Global.Informations.ControllerInfo.AppVersion = new INFVersion(version[3], version[2], BitConverter.ToUInt16(version, 0));
            return true;

        }
        public int AskKeyVersion()
        {
            // Sends the same AskVersion command as AskVersion but returns only byte 3 and stores
            // nothing; 0 stands for no usable reply.
            byte[] version = comm.CMD(Command.AskVersion);
            if (version == null || version.Length != 4)
            {
                return 0;
            }
            return version[3];
        }
        public bool? SendReset(BootState bootState)
        {
            // Uses needReset = true, so a successful reset also closes the communicator.
            return this.SendReset(bootState, true);
        }
        public bool? SendReset(BootState bootState, bool needReset)
        {
            byte[] d = new byte[1] { (byte)bootState };
            byte[] re = comm.CMD(Command.Reset, d);
            if (re == null || re.Length != 1)
            {
                return null;
            }
            if (re[0] == 0x1)
            {
                // The communicator is closed only after the device confirms with 0x1. Pass
                // needReset = false to keep it open.
                if (needReset)
                    comm.Close();
                return true;
            }

            Log.ToConsole(LogMsgType.Error, "Failed for Reset To " + bootState + "; at Norremex.CommunicationProcess.SendReset");
            return false;
        }
        public bool AskBLVersion()
        {
            byte[] version = comm.CMD(Command.BLVersion);
            if (version == null || version.Length != 4)
            {
                return false;
            }
            Global.Informations.BLVersion = new INFVersion(version[3], version[2], BitConverter.ToUInt16(version, 0));
            return true;

        }
        public bool CheckUpdateKey(byte version, byte[] key)
        {
            // The payload is the version byte followed by the whole key, so a 16-byte key gives a
            // 17-byte payload. A null key throws at key.Length before anything is sent.
            byte[] d = new byte[key.Length + 1];
            d[0] = version;
            Array.Copy(key, 0, d, 1, key.Length);
            byte[] re = comm.CMD(Command.CheckUpdateKey, d);
            if (re == null)
            {
                return false;
            }
            if (re.Length != 1)
            {
                // A reply of the wrong length is only logged and execution still reads re[0], so a
                // zero-length reply throws IndexOutOfRangeException here.
                Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + re.Length + " ; at Norremex.Updater.CommunicationProcess.CheckUpdateKey");
            }
            // Unlike the other commands in this class, success here is 0x0, not 0x1.
            if (re[0] == 0x0)
            {
                return true;
            }

            Log.ToConsole(LogMsgType.Error, "Failed to check Update Key; at Norremex.Updater.CommunicationProcess.CheckUpdateKey");
            return false;
        }
        public bool SetBinarySize(int size)
        {
            // The size goes out as the four bytes of BitConverter.GetBytes(int), in host byte
            // order.
            byte[] re = comm.CMD(Command.SetBinarySize, BitConverter.GetBytes(size));
            if (re == null)
            {
                return false;
            }
            if (re.Length != 1)
            {
                Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + re.Length + " ; at Norremex.Updater.CommunicationProcess.SetBinarySize");
            }
            if (re[0] == 0x1)
            {
                return true;
            }

            Log.ToConsole(LogMsgType.Error, "Failed to set Binary Size; at Norremex.Updater.CommunicationProcess.SetBinarySize");
            return false;
        }

        public short AskPacketSize()
        {

            byte[] re = comm.CMD(Command.PacketSize);
            if (re == null)
            {
                // -1 means no reply. Since a real size is read as Int16, callers must treat
                // negative values as failure.
                return -1;
            }
            if (re.Length != 2)
            {
                Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + re.Length + " ; at Norremex.Updater.CommunicationProcess.AskPacketSize");
            }
            // Even after a wrong length is logged, this still reads two bytes. A one-byte reply
            // therefore makes BitConverter.ToInt16 throw ArgumentException.
            return BitConverter.ToInt16(re, 0);
        }
        public bool SendBinary(byte[] binary, int offset, int count)
        {

            // Sends only the slice of binary from offset for count bytes, so callers can stream
            // one array in packet-sized chunks.
            byte[] re = comm.CMD(Command.SendBinary, binary, offset, count);
            if (re == null)
            {
                return false;
            }
            if (re.Length != 1)
            {
                Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + re.Length + " ; at Norremex.Updater.CommunicationProcess.SendBinary");
                // Unlike CheckUpdateKey and SetBinarySize, a reply of the wrong length here is a
                // failure rather than just a log entry.
                return false;
            }
            if (re[0] == 0x1)
            {
                return true;
            }

            Log.ToConsole(LogMsgType.Error, "Failed to send firmware birary data; at Norremex.Updater.CommunicationProcess.SendBinary");
            return false;
        }
        public bool? AskPeripheralInfo()
        {
            byte[] data = comm.CMD(Command.AskPeripheralInfo);
            if (data == null || data.Length < 2)
            {
                return null;
            }
            // Byte 0 is a flag, and 0 means the device answered but reported nothing. Byte 1 is
            // the number of 26-byte records that follow.
            if (data[0] == 0)
            {
                return false;
            }
            ObservableCollection<PeripheralInfo> infos = new ObservableCollection<PeripheralInfo>();

            for (int i = 0; i < data[1]; i++)
            {
                // Each record is laid out as type, boot state, a 16-byte NUL-padded UTF-8 name, a
                // 4-byte app version at +18 and a 4-byte bootloader version at +22. For i = 1 the
                // record starts at 28, the name spans 30–45 and the app version spans 46–49. The
                // length of data is not checked against the count, so a short reply throws partway
                // through.
                int no = 2 + i * 26;
                Peripheral type = (Peripheral)data[no];
                BootState state = (BootState)data[no + 1];
                string name = Encoding.UTF8.GetString(data, no + 2, 16);
                name = name.TrimEnd('\0');
                // Uses the same byte order as AskVersion: bytes +21 and +20 first, then a
                // host-order UInt16 from +18.
                INFVersion appVersion = new INFVersion(data[no + 21], data[no + 20], BitConverter.ToUInt16(data, no + 18));
                INFVersion blVersion = new INFVersion(data[no + 25], data[no + 24], BitConverter.ToUInt16(data, no + 22));
                infos.Add(new PeripheralInfo(type, state, name, appVersion, blVersion));
                Log.ToConsole(LogMsgType.Error, " >>> " + infos[i].ToString());


            }

            // The stored collection is replaced only after every record has parsed, so an
            // exception in the loop leaves the previous value in place.
            Global.Informations.PeripheralInfos = infos;
            return true;
        }

        public bool SendUISource(byte UISource)
        {
            byte[] d = new byte[] { UISource };
            byte[] re = comm.CMD(Command.SendUISource, d);
            // No reply, a reply of the wrong length and a refusal all give plain false, and
            // nothing is logged.
            if (re == null || re.Length != 1)
            {
                return false;
            }
            if (re[0] == 0x1)
            {
                return true;
            }
            return false;
        }

        public bool? SetPassword(Int32 password)
        {
            // The Int32 is sent as its four BitConverter bytes in host byte order. The byte[]
            // overload sends the caller's bytes unchanged.
            byte[] d = BitConverter.GetBytes(password);

            byte[] re = comm.CMD(Command.SetPassword, d);
            if (re == null || re.Length != 1)
            {
                return null;
            }
            if (re[0] == 0x1)
            {
                return true;
            }
         
            Log.ToConsole(LogMsgType.Error, "Failed To SetPassword; at Norremex.CommunicationProcess.SetPassword");
            return false;
        }
        public bool? SetPassword(byte [] password)
        {
            byte[] re = comm.CMD(Command.SetPassword, password);
            if (re == null || re.Length != 1)
            {
                return null;
            }
            if (re[0] == 0x1)
            {
                return true;
            }

            Log.ToConsole(LogMsgType.Error, "Failed To SetPassword : " + Converter.ByteArrayToHexString(password) + "; at Norremex.CommunicationProcess.SetPassword");
            return false;
        }
        public bool? CheckPassword(Int32 password)
        {
            // Encodes the password the same way as SetPassword(Int32), so both sides must agree on
            // host byte order.
            byte[] d = BitConverter.GetBytes(password);

            byte[] re = comm.CMD(Command.CheckPassword, d);
            if (re == null || re.Length != 1)
            {
                return null;
            }
            if (re[0] == 0x1)
            {
                return true;
            }

            Log.ToConsole(LogMsgType.Error, "Failed To CheckPassword; at Norremex.CommunicationProcess.CheckPassword");
            return false;
        }
        public bool? sendBinding()
        {
            // Takes no payload. The result follows the same null/true/false pattern as the other
            // nullable commands.
            byte[] re = comm.CMD(Command.SendBinding);
            if (re == null || re.Length != 1)
            {
                return null;
            }
            if (re[0] == 0x1)
            {
                return true;
            }
            Log.ToConsole(LogMsgType.Error, "Failed To sendBinding ; at Norremex.CommunicationProcess.sendBinding");
            return false;
        }
        public bool? sendCustomFailSafe()
        {
            // Sends Command.AskCustomFailsafe. A single 0x1 reply counts as success.
            byte[] re = comm.CMD(Command.AskCustomFailsafe);
            if (re == null || re.Length != 1)
            {
                return null;
            }
            if (re[0] == 0x1)
            {
                return true;
            }

            Log.ToConsole(LogMsgType.Error, "Failed To sendCustomFailSafe ; at Norremex.CommunicationProcess.sendCustomFailSafe");
            return false;
        }

        public bool? SendResetMode(byte resetMode)
        {
            // The reset mode goes out as a single raw byte, and the value is not checked before
            // sending.
            byte[] d = new byte[1] { resetMode };
            byte[] re = comm.CMD(Command.ResetMode, d);
            if (re == null || re.Length != 1)
            {
                return null;
            }
            if (re[0] == 0x1)
            {
                return true;
            }

            Log.ToConsole(LogMsgType.Error, "Failed for Send ResetMode To " + resetMode + "; at Norremex.CommunicationProcess.SendResetMode");
            return false;
        }
    }
}
