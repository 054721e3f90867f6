/*
 * Collects queried versions and peripherals; ControllerInfo exists from construction, while
 * BLVersion and PeripheralInfos stay null until set.
 */
using System.Collections.ObjectModel;

namespace Norremex.Updater.Struct
{
    // 控制器與周邊之韌體訊息
    public class Informations
    {
        public ControllerInfo ControllerInfo { get; private set; }
        public INFVersion BLVersion { get; set; }
        public ObservableCollection<PeripheralInfo> PeripheralInfos { get; set; }

        public Informations()
        {
            ControllerInfo = new ControllerInfo();
        }
    }
}
