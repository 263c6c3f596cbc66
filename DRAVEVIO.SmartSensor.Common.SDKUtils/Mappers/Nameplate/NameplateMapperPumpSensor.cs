/*
 * Converts a pump sensor nameplate between the SDK model and the generic NameplateData property
 * collection, in both directions. The reading Map fills each model field from a named property,
 * and the writing Map emits one property per field under the same key strings, so a round trip
 * only works while the two key lists match. Enum fields go through the static lookup tables, which
 * pair each enum value with its display text and serve both directions. Writing also attaches the
 * model as SensorData, and reading reuses that object as its target.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    public class NameplateMapperPumpSensor : INameplateMapper<PumpSensorNameplate>
    {
        /// <summary>
        /// Both Map methods use the same table, so editing a label changes the text that is written
        /// and also the text that is looked up when reading.
        /// </summary>
        private static readonly Dictionary<PumpType, string> _pumpTypeMap = new Dictionary<PumpType, string>
        {
            {PumpType.ChannelPump, "Channel impeller"},
            {PumpType.VortexPump, "Vortex impeller"}
        };
        /// <summary>
        /// The speed control setting is stored on the model as MotorType. Its text is written and
        /// read under the key "Pump_SpeedControl".
        /// </summary>
        private static readonly Dictionary<SpeedControlType, string> _speedControlMap = new Dictionary<SpeedControlType, string>
        {
            {SpeedControlType.Fixed, "Fixed"},
            {SpeedControlType.Variable, "Variable"}
        };

        public PumpSensorNameplate Map(NameplateData nameplateData)
        {
            // When this data came from the writing Map, the attached model is updated in place, so
            // fields without a key below keep their values. Otherwise a new instance is filled.
            // nameplateData must be non-null because its SensorData is read directly.
            PumpSensorNameplate nameplate = nameplateData.SensorData as PumpSensorNameplate ?? new PumpSensorNameplate();

            nameplate.Voltage = NameplateMapperHelpers.GetFloatValue("Pump_Voltage", nameplateData);
            nameplate.Current = NameplateMapperHelpers.GetFloatValue("Pump_Current", nameplateData);
            nameplate.Speed = NameplateMapperHelpers.GetFloatValue("Pump_RotationSpeed", nameplateData);
            nameplate.Power = NameplateMapperHelpers.GetFloatValue("Pump_Power", nameplateData);
            nameplate.Frequency = NameplateMapperHelpers.GetFloatValue("Pump_Frequency", nameplateData);
            nameplate.Type = NameplateMapperHelpers.GetEnumValue<PumpType>("PumpType", nameplateData, _pumpTypeMap);
            nameplate.Model = NameplateMapperHelpers.GetStringValue("PumpModel", nameplateData);
            // This is read as a byte, but the writing Map stores it as a long?, so the stored
            // value needs to fit in a byte to round-trip.
            nameplate.NumberOfBlades = NameplateMapperHelpers.GetByteValue("Pump_NoOfBlades", nameplateData);
            nameplate.RatedFlow = NameplateMapperHelpers.GetFloatValue("Pump_RatedFlowQ", nameplateData);
            nameplate.MaximumPressure = NameplateMapperHelpers.GetFloatValue("Pump_MaxPressure", nameplateData);
            nameplate.MaximumFluidTempreture = NameplateMapperHelpers.GetFloatValue("Pump_MaxFluidTemperature", nameplateData);
            nameplate.HeadPressure = NameplateMapperHelpers.GetFloatValue("Pump_HeadPressureH", nameplateData);
            nameplate.MotorType = NameplateMapperHelpers.GetEnumValue<SpeedControlType>("Pump_SpeedControl", nameplateData, _speedControlMap);

            return nameplate;
        }

        public NameplateData Map(PumpSensorNameplate pumpNameplate)
        {
            if (pumpNameplate == null) return null;

            // The collection initializer adds one property per field. The casts to double? or
            // long? choose which CreateProperty overload builds each property.
            NameplateData nameplate = new NameplateData
            {
                NameplateMapperHelpers.CreateProperty("Pump_Voltage",(double?)pumpNameplate.Voltage),
                NameplateMapperHelpers.CreateProperty("Pump_Current",(double?)pumpNameplate.Current),
                NameplateMapperHelpers.CreateProperty("Pump_RotationSpeed",(double?)pumpNameplate.Speed),
                NameplateMapperHelpers.CreateProperty("Pump_Power",(double?)pumpNameplate.Power),
                NameplateMapperHelpers.CreateProperty("Pump_Frequency",(double?)pumpNameplate.Frequency),
                NameplateMapperHelpers.CreateProperty("PumpType",pumpNameplate.Type,_pumpTypeMap),
                NameplateMapperHelpers.CreateProperty("PumpModel",pumpNameplate.Model),
                NameplateMapperHelpers.CreateProperty("Pump_NoOfBlades",(long?)pumpNameplate.NumberOfBlades),
                NameplateMapperHelpers.CreateProperty("Pump_RatedFlowQ",(double?)pumpNameplate.RatedFlow),
                NameplateMapperHelpers.CreateProperty("Pump_MaxPressure",(double?)pumpNameplate.MaximumPressure),
                NameplateMapperHelpers.CreateProperty("Pump_MaxFluidTemperature",(double?)pumpNameplate.MaximumFluidTempreture),
                NameplateMapperHelpers.CreateProperty("Pump_HeadPressureH",(double?)pumpNameplate.HeadPressure),
                NameplateMapperHelpers.CreateProperty("Pump_SpeedControl",pumpNameplate.MotorType,_speedControlMap)
            };

            NameplateData nameplateData = nameplate;
            // Attaching the source model lets the reading Map recover the same instance and its
            // unmapped fields.
            nameplateData.SensorData = pumpNameplate;
            return nameplateData;
        }
    }
}
