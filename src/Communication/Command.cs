/*
 * Command codes carried in a packet's fourth byte; Communicator.CMD returns null when a reply
 * carries a different code than the command it sent.
 */
namespace Norremex.Communication
{
    enum Command : byte
    {
        AskBootState = 0x01,
        AskVersion = 0x02,
        Reset = 0x03,
        BLVersion = 0x04,
        CheckUpdateKey = 0x05,
        SetBinarySize = 0x06,
        PacketSize = 0x07,
        SendBinary = 0x08,
        AskPeripheralInfo = 0x09,
        SendUISource = 0x0A,
        SetPassword = 0x0B,
        CheckPassword = 0x0C,
        SendBinding = 0x0D,
        AskCustomFailsafe = 0x0E,
        ResetMode = 0x0F
    }
}
