using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using System;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.WirelessHart
{
    public class WHSettingsMapperCoMoOG
    {
        /// <summary>
        /// The join key is copied only when includeNetworkJoinKey is set, and is otherwise left at
        /// its default.
        /// </summary>
        public WirelessHartSensorFeatures Map(CoMoOGWirelessHartSettings settings, bool includeNetworkJoinKey)
        {
            if (settings == null) return null;

            var features = new WirelessHartSensorFeatures
            {
                WHNetworkID = settings.NetworkID,
                WHNetworkTagName = settings.NetworkTagName
            };
            if (includeNetworkJoinKey) features.WHNetworkJoinKey = settings.NetworkJoinKey;

            return features;
        }

        public CoMoOGWirelessHartSettings Map(WirelessHartSensorFeatures features)
        {
            if (features == null) return null;

            return new CoMoOGWirelessHartSettings
            {
                NetworkID = features.WHNetworkID.HasValue ? (ushort?)Convert.ToUInt16(features.WHNetworkID.Value) : null,
                NetworkJoinKey = features.WHNetworkJoinKey,
                NetworkTagName = features.WHNetworkTagName
            };
        }
    }
}
