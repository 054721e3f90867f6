/*
 * Describes one peripheral the controller reports: its type, boot state, name and both versions,
 * all fixed by the constructor.
 */
namespace Norremex.Updater.Struct
{
    public class PeripheralInfo
    {
        public PeripheralInfo(Peripheral type, BootState state, string name, INFVersion appVersion, INFVersion blVersion)
        {
            Type = type;
            State = state;
            Name = name;
            AppVersion = appVersion;
            BLVersion = blVersion;
        }

        public Peripheral Type { get; private set; }
        public BootState State { get; private set; }
        public string Name { get; private set; }
        public INFVersion AppVersion { get; private set; }
        public INFVersion BLVersion { get; private set; }

        public override string ToString()
        {
            // Prints, for example, "RFModule RF Module (Application) App 2.1.5 BL 1.0.2"; a null
            // version prints as nothing.
            return Type + " " + Name + " (" + State + ") App " + AppVersion + " BL " + BLVersion;
        }
    }
}
