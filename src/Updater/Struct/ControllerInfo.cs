/*
 * Holds the application version that AskVersion stores for the controller.
 */
namespace Norremex.Updater.Struct
{
    public class ControllerInfo
    {
        public INFVersion AppVersion { get; set; }
    }
}
