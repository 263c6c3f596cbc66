/*
 * Converts an ECM drive nameplate into a generic NameplateData list of "ECM_"-keyed properties and
 * back again. In the forward direction the power rating is converted by ConvertPowerRating, the
 * sensor object is kept in SensorData, and empty-string values become "0". The reverse Map reuses
 * that stored object when it has the right type, reads each property back, and undoes the power
 * conversion. PowerUnit must be assigned before PowerRating, because the reverse conversion checks
 * the unit already on the object.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;

using EcmDriveSensorNamePlate = DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models.EcmDriveNameplate;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    public class NameplateMapperEcmDrive : INameplateMapper<EcmDriveSensorNamePlate>
    {
        public NameplateData Map(EcmDriveSensorNamePlate sensorNameplate)
        {
            // A null sensor nameplate gives null rather than an empty property list.
            if (sensorNameplate == null)
                return null;

            NameplateData nameplateData = new NameplateData
            {
                NameplateMapperHelpers.CreateProperty("ECM_PowerUnit", sensorNameplate.PowerUnit),
                NameplateMapperHelpers.CreateProperty("ECM_PowerRating", ConvertPowerRating(sensorNameplate.PowerUnit, sensorNameplate.PowerRating)),
                NameplateMapperHelpers.CreateProperty("ECM_RatedFrequency", sensorNameplate.MotorRatedFrequency),
                NameplateMapperHelpers.CreateProperty("ECM_RatedVoltage", sensorNameplate.MotorRatedVoltage),
                NameplateMapperHelpers.CreateProperty("ECM_RatedCurrent", sensorNameplate.MotorRatedCurrent),
                NameplateMapperHelpers.CreateProperty("ECM_RatedSpeed", sensorNameplate.MotorRatedSpeed),
                NameplateMapperHelpers.CreateProperty("ECM_Descriptor", sensorNameplate.Descriptor)
            };

            // Keeping the source object lets the reverse Map update it in place, so fields that
            // have no property here survive a round trip.
            nameplateData.SensorData = sensorNameplate;

            foreach (var property in nameplateData)
            {
                // Only exact empty strings are replaced. A null value stays null.
                if (property.AssetPropertyValue == string.Empty)
                    property.AssetPropertyValue = "0";
            }

            return nameplateData;
        }

        public EcmDriveSensorNamePlate Map(NameplateData nameplateData)
        {
            var sensorNameplate = nameplateData.SensorData as EcmDriveSensorNamePlate ?? new EcmDriveSensorNamePlate();

            // PowerUnit is set first because the next assignment tests it to decide whether to
            // convert back.
            sensorNameplate.PowerUnit = NameplateMapperHelpers.GetByteValue("ECM_PowerUnit", nameplateData);
            float powerRating = NameplateMapperHelpers.GetFloatValue("ECM_PowerRating", nameplateData);
            // This reverses ConvertPowerRating for unit 0x01. For example, 10 kW stored in the
            // property becomes 13.41 on the sensor, and 13.41 / 1.341 gives 10 again on the next
            // forward map.
            sensorNameplate.PowerRating = sensorNameplate.PowerUnit == 0x01 ? (float)(powerRating * 1.341) : powerRating;
            sensorNameplate.MotorRatedFrequency = NameplateMapperHelpers.GetIntValue("ECM_RatedFrequency", nameplateData);
            sensorNameplate.MotorRatedVoltage = NameplateMapperHelpers.GetIntValue("ECM_RatedVoltage", nameplateData);
            sensorNameplate.MotorRatedCurrent = NameplateMapperHelpers.GetFloatValue("ECM_RatedCurrent", nameplateData);
            sensorNameplate.MotorRatedSpeed = NameplateMapperHelpers.GetIntValue("ECM_RatedSpeed", nameplateData);
            sensorNameplate.Descriptor = NameplateMapperHelpers.GetStringValue("ECM_Descriptor", nameplateData);

            return sensorNameplate;
        }

        /// <summary>
        /// Unit 0x01 divides by 1.341, so 100 becomes about 74.57. Any other unit passes the float
        /// through unchanged, widened to double.
        /// </summary>
        private double ConvertPowerRating(byte powerUnit, float powerRating)
        {
            // convert to kW (metric) from HP (imperial)
            if (powerUnit == 0x01)
            {
                return powerRating / 1.341;
            }

            return powerRating;
        }
    }
}
