/*
 * Read by UpdateProcess.Run and Reconnect; MainWindow and the tests fill it.
 */
namespace Norremex.Updater.Struct
{
    // 更新設定
    public class Configuration
    {
        public string PortName { get; set; }
        public string FirmwarePath { get; set; }
        public string UpdateKey { get; set; }
    }
}
