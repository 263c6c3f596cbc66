using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using System.Globalization;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public class WirelessHartSettings
    {
        /// <summary>
        /// A null sensorFeatures leaves all three settings null. The network id uses invariant
        /// culture so its text does not depend on the device locale.
        /// </summary>
        public WirelessHartSettings(WirelessHartSensorFeatures sensorFeatures)
        {
            Network = sensorFeatures?.WHNetworkID?.ToString(CultureInfo.InvariantCulture);
            JoinKey = sensorFeatures?.WHNetworkJoinKey;
            TagName = sensorFeatures?.WHNetworkTagName;
        }

        public string Network { get; set; }
        public string JoinKey { get; set; }
        public string TagName { get; set; }
    }
}
