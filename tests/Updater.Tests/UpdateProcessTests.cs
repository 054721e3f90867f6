/*
 * Runs UpdateProcess against RadioController. With a good key the image must arrive byte for byte
 * and the device must end in its application; with a wrong key nothing may change.
 */
extern alias Stub;

using System.IO;
using Norremex.Updater;
using Norremex.Updater.Struct;
using Xunit;

namespace Norremex.Tests
{
    public class UpdateProcessTests
    {
        private static byte[] WriteFirmware()
        {
            byte[] firmware = new byte[1000];
            // Seed 7 makes the image the same on every run.
            new System.Random(7).NextBytes(firmware);
            Global.Config.FirmwarePath = Path.GetTempFileName();
            File.WriteAllBytes(Global.Config.FirmwarePath, firmware);
            return firmware;
        }

        [Fact]
        public void UpdatesFirmware()
        {
            using (Link link = new Link())
            {
                byte[] firmware = WriteFirmware();
                Global.Config.UpdateKey = Link.Key;

                // RadioController answers PacketSize with 64, so the 1000 bytes go out in 16
                // SendBinary packets.
                Assert.True(UpdateProcess.Run());
                Assert.Equal(firmware, link.Controller.Image);
                // RadioController's BootState is a separate type in its own assembly, hence the
                // Stub alias.
                Assert.Equal(Stub::Norremex.Updater.Struct.BootState.Application, link.Controller.State);
                Assert.Equal(UpdateState.Success, Global.UpdateInfo.UpdateState);
                Assert.Equal(100, Global.UpdateInfo.StatePercent);
            }
        }

        [Fact]
        public void WrongKeySendsNothing()
        {
            using (Link link = new Link())
            {
                WriteFirmware();
                Global.Config.UpdateKey = "WRONG";

                Assert.False(UpdateProcess.Run());
                Assert.Equal(UpdateState.Failed, Global.UpdateInfo.UpdateState);
                // A refused key stops Run before SetBinarySize, so no image buffer exists.
                Assert.Null(link.Controller.Image);
                Assert.Equal(Stub::Norremex.Updater.Struct.BootState.Application, link.Controller.State);
            }
        }
    }
}
