/*
 * A three-part version, set only by the constructor. ToString joins major, minor and build with
 * dots, so (1, 2, 3) prints as "1.2.3"; build runs up to 65535.
 */
namespace Norremex.Updater.Struct
{
    public class INFVersion
    {
        public INFVersion(byte major, byte minor, ushort build)
        {
            Major = major;
            Minor = minor;
            Build = build;
        }

        public byte Major { get; private set; }
        public byte Minor { get; private set; }
        public ushort Build { get; private set; }

        public override string ToString()
        {
            return Major + "." + Minor + "." + Build;
        }
    }
}
