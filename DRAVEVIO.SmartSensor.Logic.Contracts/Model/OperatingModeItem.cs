using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public class OperatingModeItem
    {
        /// <summary>
        /// Mode and sensor state are fixed when the item is built; only IsSelected can change
        /// afterwards.
        /// </summary>
        public OperatingModeItem(OperatingMode operatingMode, bool isSensorOn)
        {
            OperatingMode = operatingMode;
            IsSensorOn = isSensorOn;
        }

        public OperatingMode OperatingMode { get; }
        public bool IsSensorOn { get; }
        public bool IsSelected { get; set; }
    }
}
