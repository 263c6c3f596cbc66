/*
 * Maps an Edwin nameplate to a one-property NameplateData holding the bearing nominal speed, and
 * writes that value back. The reverse direction never creates a sensor object: it only updates the
 * one stored in SensorData by the forward map. If no such object is stored, it returns null. Each
 * write-back also stamps the modification and registration timestamps with the current time.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

using EdwinSensorNameplate = DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models.EdwinNameplate;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    public class NameplateMapperEdwin : INameplateMapper<EdwinSensorNameplate>
    {
        public NameplateData Map(EdwinSensorNameplate nameplateData)
        {
            if (nameplateData == null)
                return null;

            NameplateData edwinNameplateData = new NameplateData
            {
                NameplateMapperHelpers.CreateProperty("Bearing_NominalSpeed", nameplateData.BearingNominalSpeed)
            };

            edwinNameplateData.SensorData = nameplateData;

            return edwinNameplateData;
        }

        public EdwinSensorNameplate Map(NameplateData nameplateData)
        {
            EdwinSensorNameplate edwinSensorData = nameplateData.SensorData as EdwinSensorNameplate;
            // When SensorData is null or of another type, nothing is written and null is returned.
            if (edwinSensorData != null)
            {
                // Both timestamps get the current UTC epoch seconds, cast to uint, on every
                // reverse map, whether or not the speed changed.
                edwinSensorData.NameplateModificationTimestamp = (uint)DateUtils.GetUtcEpochSecondsNow();
                edwinSensorData.SensorRegistrationTimestamp = (uint)DateUtils.GetUtcEpochSecondsNow();
                edwinSensorData.BearingNominalSpeed = NameplateMapperHelpers.GetUIntValue("Bearing_NominalSpeed", nameplateData);
            }

            return edwinSensorData;
        }
    }
}
