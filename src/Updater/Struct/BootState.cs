/*
 * Boot states as byte codes, returned by AskBootState and passed to SendReset.
 */
namespace Norremex.Updater.Struct
{
    public enum BootState : byte
    {
        Application = 0x01,
        Bootloader = 0x02,
        NULL = 0xFF
    }
}
