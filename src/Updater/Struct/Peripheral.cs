/*
 * Peripheral type codes; PeripheralInfo.ToString prints their names.
 */
namespace Norremex.Updater.Struct
{
    public enum Peripheral : byte
    {
        RFModule = 0x01,
        Receiver = 0x02
    }
}
