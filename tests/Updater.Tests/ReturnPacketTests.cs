/*
 * Feeds ReturnPacket one byte at a time: Add returns true while it needs more, false once the
 * packet is whole, and throws on a wrong check byte.
 */
using Norremex.Communication;
using Xunit;

namespace Norremex.Tests
{
    public class ReturnPacketTests
    {
        // AskBootState answered with Application: payload 0x01, then the check byte.
        private static readonly byte[] Reply = { 0x40, 0x24, 0x01, 0x01, 0x02, 0x00, 0x01, 0x58 };

        [Fact]
        public void TakesGoodReplyAfterStrayByte()
        {
            ReturnPacket packet = new ReturnPacket();
            // A stray byte before the header is skipped, not an error.
            Assert.True(packet.Add(0x13));
            for (int i = 0; i < Reply.Length - 1; i++)
                Assert.True(packet.Add(Reply[i]));
            Assert.False(packet.Add(Reply[Reply.Length - 1]));
            Assert.Equal(Command.AskBootState, packet.Command);
            // Data keeps the trailing check byte, which Communicator.CMD strips.
            Assert.Equal(new byte[] { 0x01, 0x58 }, packet.Data);
        }

        [Fact]
        public void RefusesBadCheckByte()
        {
            ReturnPacket packet = new ReturnPacket();
            for (int i = 0; i < Reply.Length - 1; i++)
                packet.Add(Reply[i]);
            Assert.Throws<PacketFormatException>(() => packet.Add(0x59));
        }
    }
}
