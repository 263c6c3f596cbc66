/*
 * Maps a motor smart sensor nameplate to and from generic NameplateData properties. The forward
 * Map reads the currently selected motor configuration and writes its six numeric fields. It also
 * writes the motor type through a shared map and the two bearing strings, then attaches the source
 * object as SensorData. The reverse Map starts from that attached object when it is a
 * SmartSensorNameplate, so any data not carried as properties survives a round trip. It then
 * overwrites only the mapped fields from the properties.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;


namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    public class NameplateMapperSmartSensor : INameplateMapper<SmartSensorNameplate>
    {
        /// <summary>
        /// Both directions use this map. A motor type missing from it produces a null property
        /// value. A stored string not found in it reads back as default(MotorType).
        /// </summary>
        private static readonly Dictionary<MotorType, string> _motorTypeMap =
            new Dictionary<MotorType, string>
            {
                { MotorType.Synchronous, "Synchronous" },
                { MotorType.Induction, "Induction" },
            };

        public NameplateData Map(SmartSensorNameplate sensorNameplate)
        {
            if (sensorNameplate == null)
                return null;

            SmartSensorMotorConfig motorConfig = GetSelectedMotorConfig(sensorNameplate);

            // When no motor config is selected or present, motorConfig?.X yields null. The numeric
            // helpers then write an empty string for each of the six fields.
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
                NameplateMapperHelpers.CreateProperty("Nameplate_NDSBearing", sensorNameplate.NdsBearing),
            };

            // Attaching the source object lets the reverse Map update this same instance instead
            // of building a new nameplate.
            nameplateData.SensorData = sensorNameplate;

            return nameplateData;
        }

        public SmartSensorNameplate Map(NameplateData nameplateData)
        {
            // Falls back to a fresh nameplate when SensorData is absent or of another type. In
            // that case only the mapped fields below get values.
            SmartSensorNameplate sensorNameplate = nameplateData.SensorData as SmartSensorNameplate ?? new SmartSensorNameplate();

            SmartSensorMotorConfig motorConfig = GetSelectedMotorConfig(sensorNameplate);

            // Without a motor config the six numeric fields are skipped, but the motor type and
            // both bearings are still written.
            if (motorConfig != null)
            {
                motorConfig.Voltage = NameplateMapperHelpers.GetFloatValue("Nameplate_Voltage", nameplateData);
                motorConfig.Current = NameplateMapperHelpers.GetFloatValue("Nameplate_Current", nameplateData);
                motorConfig.Speed = NameplateMapperHelpers.GetFloatValue("Nameplate_Speed", nameplateData);
                motorConfig.PowerFactor = NameplateMapperHelpers.GetFloatValue("Nameplate_PowerFact", nameplateData);
                motorConfig.Power = NameplateMapperHelpers.GetFloatValue("Nameplate_Power", nameplateData);
                motorConfig.LineFrequency = NameplateMapperHelpers.GetFloatValue("Nameplate_LineFrequency", nameplateData);
            }

            sensorNameplate.MotorType = NameplateMapperHelpers.GetEnumValue<MotorType>("ShaftRotationType", nameplateData, _motorTypeMap);
            sensorNameplate.DsBearing = NameplateMapperHelpers.GetStringValue("Nameplate_DSBearing", nameplateData);
            sensorNameplate.NdsBearing = NameplateMapperHelpers.GetStringValue("Nameplate_NDSBearing", nameplateData);

            return sensorNameplate;
        }

        private SmartSensorMotorConfig GetSelectedMotorConfig(SmartSensorNameplate nameplateData)
        {
            // SelectedMotorConfig values 1 to 3 pick the matching slot. Any other value, such as 0
            // or 4, falls back to MotorConfig1. The chosen slot may itself be null, which the
            // callers handle.
            switch (nameplateData.SelectedMotorConfig)
            {
                case 1: return nameplateData.MotorConfig1;
                case 2: return nameplateData.MotorConfig2;
                case 3: return nameplateData.MotorConfig3;
                default: return nameplateData.MotorConfig1;
            }
        }
    }
}
