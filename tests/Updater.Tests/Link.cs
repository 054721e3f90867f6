/*
 * Gives each test its own RadioController, reached through the Stub alias, and points
 * Global.Config.PortName and Global.commProcess at the other end of the link.
 */
extern alias Stub;

using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Norremex.Communication;
using Stub::Norremex.Stubs;

namespace Norremex.Tests
{
    // A pty pair made by socat: the stand-in serves one end, Global.commProcess talks on the other.
    class Link : IDisposable
    {
        public const string Key = "KEY-1234";

        private readonly Process socat;
        public readonly string UpdaterPort;
        public readonly RadioController Controller;

        public Link()
        {
            // A GUID in the names keeps the links of separate tests apart.
            string name = "/tmp/tty" + Guid.NewGuid().ToString("N");
            UpdaterPort = name + "Updater";
            string controllerPort = name + "Controller";
            socat = Process.Start("socat", "pty,raw,echo=0,link=" + UpdaterPort + " pty,raw,echo=0,link=" + controllerPort);
            // socat makes the links after it starts, so this waits up to 50 × 100 ms and then goes
            // on regardless.
            for (int i = 0; i < 50 && !(File.Exists(UpdaterPort) && File.Exists(controllerPort)); i++)
                Thread.Sleep(100);
            Controller = new RadioController(controllerPort, Key);
            Controller.Start();
            Global.Config.PortName = UpdaterPort;
            Global.commProcess = new CommunicationProcess(new Communicator(UpdaterPort));
        }

        public void Dispose()
        {
            // Closes whichever process Global.commProcess holds by now, which is the reconnected
            // one after an update; Stop returns within the serving thread's 500 ms read timeout.
            Global.commProcess.comm.Close();
            Controller.Stop();
            socat.Kill();
            socat.WaitForExit();
        }
    }
}
