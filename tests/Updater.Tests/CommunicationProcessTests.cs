/*
 * Exercises CommunicationProcess against the RadioController stub. Each test opens its own Link
 * and disposes it, so no device state carries over. The expected values are the ones
 * RadioController builds into its replies or records from commands.
 */
using System;
using Norremex.Communication;
using Norremex.Updater.Struct;
using Xunit;

namespace Norremex.Tests
{
    public class CommunicationProcessTests
    {
        [Fact]
        public void ReadsControllerInformation()
        {
            using (Link link = new Link())
            {
                CommunicationProcess process = Global.commProcess;
                Assert.Equal(BootState.Application, process.AskBootState());
                Assert.True(process.AskVersion());
                // RadioController sends build low, build high, minor, major, which must read back
                // as 1.2.3.
                Assert.Equal("1.2.3", Global.Informations.ControllerInfo.AppVersion.ToString());
                // 1 is the major number of RadioController's app version, which its key check
                // expects as the first byte.
                Assert.Equal(1, process.AskKeyVersion());
                Assert.True(process.AskBLVersion());
                Assert.Equal("1.0.0", Global.Informations.BLVersion.ToString());
                Assert.True(process.AskPeripheralInfo());
                Assert.Equal(2, Global.Informations.PeripheralInfos.Count);
                Assert.Equal("RFModule RF Module (Application) App 2.1.5 BL 1.0.2", Global.Informations.PeripheralInfos[0].ToString());
                Assert.Equal("Receiver Receiver (Application) App 3.0.7 BL 1.1.0", Global.Informations.PeripheralInfos[1].ToString());
            }
        }

        [Fact]
        public void SetsAndChecksPassword()
        {
            using (Link link = new Link())
            {
                Assert.True(Global.commProcess.SetPassword(20261213));
                Assert.True(Global.commProcess.CheckPassword(20261213));
                // RadioController compares password bytes exactly, so another number is refused.
                Assert.False(Global.commProcess.CheckPassword(1213));
            }
        }

        [Fact]
        public void SendsDeviceSettings()
        {
            using (Link link = new Link())
            {
                Assert.True(Global.commProcess.sendBinding());
                Assert.True(Global.commProcess.sendCustomFailSafe());
                Assert.True(Global.commProcess.SendUISource(7));
                Assert.True(Global.commProcess.SendResetMode(3));
                Assert.Equal(1, link.Controller.Bindings);
                Assert.Equal(1, link.Controller.Failsafes);
                Assert.Equal(7, link.Controller.UISource);
                Assert.Equal(3, link.Controller.ResetMode);
            }
        }

        [Fact]
        public void ResetClosesLinkAndControllerRestartsInBootloader()
        {
            using (Link link = new Link())
            {
                CommunicationProcess old = Global.commProcess;
                Assert.True(old.SendReset(BootState.Bootloader));
                // SendReset must leave the old port closed, and SerialPort throws
                // InvalidOperationException for reads on a closed port.
                Assert.Throws<InvalidOperationException>(() => old.AskBootState());

                // A new link on the same pty end reaches the same RadioController, now in
                // Bootloader; storing it in Global.commProcess lets Link.Dispose close it.
                Global.commProcess = new CommunicationProcess(new Communicator(link.UpdaterPort));
                Assert.Equal(BootState.Bootloader, Global.commProcess.AskBootState());
            }
        }
    }
}
