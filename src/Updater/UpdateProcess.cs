/*
 * Carries one firmware update through. It reads the image, has the key accepted, and restarts the
 * controller into its bootloader when it is not already there. It then sends the image in chunks
 * of the size the bootloader gives, restarts into the application and checks that it answers. Any
 * failed step goes through Fail and stops the run. Global.commProcess is read anew at each step
 * because Reconnect replaces it after every reset.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using Norremex.Communication;
using Norremex.Updater.Struct;

namespace Norremex.Updater
{
    // 依 Global.Config 更新韌體，進度寫入 Global.UpdateInfo
    class UpdateProcess
    {
        public static bool Run()
        {
            UpdateInfo info = Global.UpdateInfo;
            info.Clear();
            info.OnUpdating = Path.GetFileName(Global.Config.FirmwarePath);
            info.UpdateState = UpdateState.Updating;

            byte[] firmware;
            try
            {
                // A missing file throws FileNotFoundException, which is an IOException, so it ends
                // in Fail too.
                firmware = File.ReadAllBytes(Global.Config.FirmwarePath);
            }
            catch (IOException)
            {
                return Fail("Failed to read the firmware file");
            }

            // 0 means no reply; otherwise the value is sent as one byte ahead of the ASCII key.
            int keyVersion = Global.commProcess.AskKeyVersion();
            if (keyVersion == 0)
                return Fail("No reply to the key version");
            if (!Global.commProcess.CheckUpdateKey((byte)keyVersion, Encoding.ASCII.GetBytes(Global.Config.UpdateKey)))
                return Fail("The update key was refused");

            if (Global.commProcess.AskBootState() != BootState.Bootloader)
            {
                // A reset drops the link, so Reconnect must follow; SendReset returns bool?, and
                // != true counts no reply as a refusal.
                if (Global.commProcess.SendReset(BootState.Bootloader) != true || !Reconnect())
                    return Fail("Failed to reset to the bootloader");
            }

            if (!Global.commProcess.AskBLVersion())
                return Fail("No reply to the bootloader version");
            if (!Global.commProcess.SetBinarySize(firmware.Length))
                return Fail("Failed to set the binary size");
            // A size of 0 or less would leave offset standing and the loop endless, so it is
            // refused.
            short packetSize = Global.commProcess.AskPacketSize();
            if (packetSize <= 0)
                return Fail("No usable packet size");

            for (int offset = 0; offset < firmware.Length; offset += packetSize)
            {
                // 1000 bytes in 64-byte chunks make 15 full chunks, then one of 40.
                int count = Math.Min(packetSize, firmware.Length - offset);
                if (!Global.commProcess.SendBinary(firmware, offset, count))
                    return Fail("Failed to send the firmware at byte " + offset);
                // Multiplying first keeps each step from rounding to 0: the first 64 of 1000 bytes
                // give 6, and the last chunk gives exactly 100.
                info.StatePercent = (offset + count) * 100 / firmware.Length;
                info.StateText = (offset + count) + " / " + firmware.Length + " bytes";
            }

            if (Global.commProcess.SendReset(BootState.Application) != true || !Reconnect())
                return Fail("Failed to reset to the application");
            if (!Global.commProcess.AskVersion())
                return Fail("No reply to the application version");

            info.UpdateState = UpdateState.Success;
            return true;
        }

        // A device that restarts drops its port for a moment, so the open is tried for a few seconds.
        private static bool Reconnect()
        {
            // Ten tries 500 ms apart; any other exception passes out of Run.
            for (int attempt = 0; attempt < 10; attempt++)
            {
                try
                {
                    Global.commProcess = new CommunicationProcess(new Communicator(Global.Config.PortName));
                    return true;
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    Thread.Sleep(500);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false so each step can end Run with return Fail(...).
        /// </summary>
        private static bool Fail(string step)
        {
            Log.ToConsole(LogMsgType.Error, step + "; at Norremex.Updater.UpdateProcess.Run");
            Global.UpdateInfo.UpdateState = UpdateState.Failed;
            Global.UpdateInfo.StateText = step;
            return false;
        }
    }
}
