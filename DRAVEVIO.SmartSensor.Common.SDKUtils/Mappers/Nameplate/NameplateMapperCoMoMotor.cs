/*
 * Converts a CoMo motor sensor's nameplate to and from the generic NameplateData property
 * collection. The forward Map reads six electrical ratings from the selected one of three motor
 * configurations, adds motor type and bearing names, and stores the source object on SensorData.
 * The reverse Map starts from that stored object when it is present, so sensor fields that have no
 * matching property are carried through unchanged, and it then writes the property values back.
 * Both directions share the motor type lookup and the rule for picking a configuration.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    public class NameplateMapperCoMoMotor : INameplateMapper<CoMoMotorNameplate>
    {
        /// <summary>
        /// Pairs each motor type with the text used for the ShaftRotationType property; both
        /// directions use the same table, so a written value maps back to the same enum member.
        /// </summary>
        private static readonly Dictionary<MotorType, string> _motorTypeMap = new Dictionary<MotorType, string>
        {
            {MotorType.Induction, "Induction"},
            {MotorType.Synchronous, "Synchronous"}
        };

        public NameplateData Map(CoMoMotorNameplate sensorNameplate)
        {
            if (sensorNameplate == null)
            {
                return null;
            }

            // motorConfig is null when the selected slot is unset; the ?. accesses then pass null
            // for all six ratings, while motor type and bearings still come from the nameplate
            // itself.
            CoMoMotorConfiguration motorConfig = GetSelectedMotorConfig(sensorNameplate);
            NameplateData nameplateData = new NameplateData
            {
                NameplateMapperHelpers.CreateProperty("Nameplate_Voltage", motorConfig?.Voltage),
                NameplateMapperHelpers.CreateProperty("Nameplate_Current", motorConfig?.Current),
                NameplateMapperHelpers.CreateProperty("Nameplate_Speed", motorConfig?.Speed),
                NameplateMapperHelpers.CreateProperty("Nameplate_PowerFact", motorConfig?.PowerFactor),
                NameplateMapperHelpers.CreateProperty("Nameplate_Power", motorConfig?.Power),
                NameplateMapperHelpers.CreateProperty("Nameplate_LineFrequency", motorConfig?.LineFrequency),
                NameplateMapperHelpers.CreateProperty("ShaftRotationType", sensorNameplate.MotorType, _motorTypeMap),
                NameplateMapperHelpers.CreateProperty("Nameplate_DSBearing", sensorNameplate.DsBearing),
                NameplateMapperHelpers.CreateProperty("Nameplate_NDSBearing", sensorNameplate.NdsBearing)
            };
            // Keeping the source object here is what lets the reverse Map reuse it.
            nameplateData.SensorData = sensorNameplate;
            return nameplateData;
        }

        public CoMoMotorNameplate Map(NameplateData nameplateData)
        {
            // If SensorData is null or holds another type, a new nameplate is built, and its
            // configuration is picked by GetSelectedMotorConfig's fallback rule.
            CoMoMotorNameplate sensorNameplate = nameplateData.SensorData as CoMoMotorNameplate ?? new CoMoMotorNameplate();
            CoMoMotorConfiguration motorConfig = GetSelectedMotorConfig(sensorNameplate);
            // When the selected slot is null, the six ratings are not written anywhere, but motor
            // type and bearings below still are.
            if (motorConfig != null)
            {
                motorConfig.Voltage = NameplateMapperHelpers.GetFloatValue("Nameplate_Voltage", nameplateData);
                motorConfig.Current = NameplateMapperHelpers.GetFloatValue("Nameplate_Current", nameplateData);
                motorConfig.Speed = NameplateMapperHelpers.GetFloatValue("Nameplate_Speed", nameplateData);
                motorConfig.PowerFactor = NameplateMapperHelpers.GetFloatValue("Nameplate_PowerFact", nameplateData);
                motorConfig.Power = NameplateMapperHelpers.GetFloatValue("Nameplate_Power", nameplateData);
                motorConfig.LineFrequency = NameplateMapperHelpers.GetFloatValue("Nameplate_LineFrequency", nameplateData);
            }
            sensorNameplate.MotorType = NameplateMapperHelpers.GetEnumValue("ShaftRotationType", nameplateData, _motorTypeMap);
            sensorNameplate.DsBearing = NameplateMapperHelpers.GetStringValue("Nameplate_DSBearing", nameplateData);
            sensorNameplate.NdsBearing = NameplateMapperHelpers.GetStringValue("Nameplate_NDSBearing", nameplateData);
            return sensorNameplate;
        }

        /// <summary>
        /// Turns SelectedMotorConfig 1, 2 or 3 into the matching slot; any other value, such as 0
        /// or 4, falls back to MotorConfig1. The result is null when the chosen slot is unset.
        /// </summary>
        private CoMoMotorConfiguration GetSelectedMotorConfig(CoMoMotorNameplate sensorNameplate)
        {
            switch (sensorNameplate.SelectedMotorConfig)
            {
                case 1:
                    return sensorNameplate.MotorConfig1;
                case 2:
                    return sensorNameplate.MotorConfig2;
                case 3:
                    return sensorNameplate.MotorConfig3;
                default:
                    return sensorNameplate.MotorConfig1;
            }
        }
    }
}
