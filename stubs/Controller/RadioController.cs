// Stand-in for the radio controller, a device this project does not rebuild: it answers the
// updater's commands over a serial port from a state of its own.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using Norremex.Communication;
using Norremex.Updater.Struct;

namespace Norremex.Stubs
{
    public class RadioController
    {
        private const byte Header = 0x40;
        private const short ChunkSize = 64;

        private readonly SerialPort port;
        private readonly byte[] key;
        private Thread thread;
        private volatile bool running;

        private readonly byte[] appVersion = Version(1, 2, 3);
        private readonly byte[] blVersion = Version(1, 0, 0);
        private readonly byte[][] peripherals =
        {
            Record(Peripheral.RFModule, "RF Module", Version(2, 1, 5), Version(1, 0, 2)),
            Record(Peripheral.Receiver, "Receiver", Version(3, 0, 7), Version(1, 1, 0))
        };

        public RadioController(string portName, string key)
        {
            port = new SerialPort(portName, 115200, Parity.None, 8, StopBits.One);
            port.ReadTimeout = 500;
            this.key = Encoding.ASCII.GetBytes(key);
        }

        public BootState State { get; private set; } = BootState.Application;
        public byte[] Image { get; private set; }
        public int Received { get; private set; }
        public byte UISource { get; private set; }
        public byte ResetMode { get; private set; }
        public byte[] Password { get; private set; }
        public int Bindings { get; private set; }
        public int Failsafes { get; private set; }

        public void Start()
        {
            port.Open();
            running = true;
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            running = false;
            thread.Join();
            port.Close();
        }

        private void Serve()
        {
            List<byte> packet = new List<byte>();
            while (running)
            {
                int b;
                try
                {
                    b = port.ReadByte();
                }
                catch (TimeoutException)
                {
                    packet.Clear();
                    continue;
                }
                if (packet.Count == 0 && b != Header)
                    continue;
                packet.Add((byte)b);
                if (packet.Count >= 6 && packet.Count == 6 + packet[4] + packet[5] * 256)
                {
                    Handle(packet.ToArray());
                    packet.Clear();
                }
            }
        }

        private void Handle(byte[] packet)
        {
            byte check = 0x3F;
            foreach (byte b in packet)
                check ^= b;
            Command command = (Command)packet[3];
            if (check != 0x00 || packet.Length < 7)
            {
                Console.WriteLine("Wrong check byte in " + command + "; no reply");
                return;
            }
            byte[] reply = Answer(command, packet.Skip(6).Take(packet.Length - 7).ToArray());
            if (reply != null)
                Send(command, reply);
        }

        private byte[] Answer(Command command, byte[] args)
        {
            switch (command)
            {
                case Command.AskBootState:
                    return new byte[] { (byte)State };
                case Command.AskVersion:
                    return appVersion;
                case Command.BLVersion:
                    return blVersion;
                case Command.Reset:
                    State = (BootState)args[0];
                    return new byte[] { 0x1 };
                case Command.CheckUpdateKey:
                    bool accepted = args[0] == appVersion[3] && args.Skip(1).SequenceEqual(key);
                    return new byte[] { (byte)(accepted ? 0x0 : 0x1) };
                case Command.SetBinarySize:
                    if (State != BootState.Bootloader)
                        return new byte[] { 0x0 };
                    Image = new byte[BitConverter.ToInt32(args, 0)];
                    Received = 0;
                    return new byte[] { 0x1 };
                case Command.PacketSize:
                    return BitConverter.GetBytes(ChunkSize);
                case Command.SendBinary:
                    if (State != BootState.Bootloader || Image == null || Received + args.Length > Image.Length)
                        return new byte[] { 0x0 };
                    args.CopyTo(Image, Received);
                    Received += args.Length;
                    if (Received == Image.Length)
                        Console.WriteLine("Firmware image of " + Received + " bytes is whole");
                    return new byte[] { 0x1 };
                case Command.AskPeripheralInfo:
                    return new byte[] { 1, (byte)peripherals.Length }.Concat(peripherals.SelectMany(p => p)).ToArray();
                case Command.SendUISource:
                    UISource = args[0];
                    return new byte[] { 0x1 };
                case Command.ResetMode:
                    ResetMode = args[0];
                    return new byte[] { 0x1 };
                case Command.SetPassword:
                    Password = args;
                    return new byte[] { 0x1 };
                case Command.CheckPassword:
                    return new byte[] { (byte)(Password != null && args.SequenceEqual(Password) ? 0x1 : 0x0) };
                case Command.SendBinding:
                    Bindings++;
                    Console.WriteLine("Binding");
                    return new byte[] { 0x1 };
                case Command.AskCustomFailsafe:
                    Failsafes++;
                    Console.WriteLine("Custom failsafe");
                    return new byte[] { 0x1 };
                default:
                    return null;
            }
        }

        private void Send(Command command, byte[] result)
        {
            byte[] packet = new byte[result.Length + 7];
            packet[0] = Header;
            packet[1] = 0x24;
            packet[2] = 0x01;
            packet[3] = (byte)command;
            packet[4] = (byte)(result.Length + 1);
            packet[5] = (byte)((result.Length + 1) >> 8);
            result.CopyTo(packet, 6);
            byte check = 0x3F;
            for (int i = 0; i < packet.Length - 1; i++)
                check ^= packet[i];
            packet[packet.Length - 1] = check;
            port.Write(packet, 0, packet.Length);
        }

        // Build low, build high, minor, major.
        private static byte[] Version(byte major, byte minor, ushort build)
        {
            return new byte[] { (byte)build, (byte)(build >> 8), minor, major };
        }

        // Type, boot state, 16-byte NUL-padded name, app version, bootloader version.
        private static byte[] Record(Peripheral type, string name, byte[] app, byte[] bl)
        {
            byte[] record = new byte[26];
            record[0] = (byte)type;
            record[1] = (byte)BootState.Application;
            Encoding.UTF8.GetBytes(name).CopyTo(record, 2);
            app.CopyTo(record, 18);
            bl.CopyTo(record, 22);
            return record;
        }
    }
}
