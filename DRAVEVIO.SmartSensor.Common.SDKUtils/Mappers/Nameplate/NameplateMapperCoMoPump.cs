/*
 * Converts a pump nameplate from the connectivity SDK into the generic property list of
 * NameplateData, and back again. The first Map reads each sensor field into a named property,
 * turning enums and booleans into display text through the static tables, and attaches the sensor
 * object to the result. The second Map starts from that attached object when there is one and
 * overwrites each field from the property with the same key. Keys and tables must stay paired the
 * same way in both methods, or values written by one will not be found or decoded by the other.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using DRAVEVIO.SmartSensor.Common.Utils;
using CoMoPumpNS = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    /// <summary>
    /// Holds no instance state, only static read-only tables, so one instance can serve any number
    /// of calls.
    /// </summary>
    public class NameplateMapperCoMoPump : INameplateMapper<CoMoPumpNS.CoMoPumpNameplate>
    {
        /// <summary>
        /// Display text for impeller types. It is stored under the key PumpType, while
        /// PumpType_FW55x holds the pump type below. The same table is handed to GetEnumValue when
        /// reading back, so each text should stay distinct.
        /// </summary>
        private static readonly Dictionary<CoMoPumpNS.ImpellerType, string> _impellerTypeMap = new Dictionary<CoMoPumpNS.ImpellerType, string>
        {
            { CoMoPumpNS.ImpellerType.Channel, "Channel impeller" },
            { CoMoPumpNS.ImpellerType.Vortex, "Vortex impeller" },
        };

        private static readonly Dictionary<CoMoPumpNS.PumpType, string> _pumpTypeMap = new Dictionary<CoMoPumpNS.PumpType, string>
        {
            { CoMoPumpNS.PumpType.Centrifugal, "Centrifugal" },
            { CoMoPumpNS.PumpType.Other, "Other" },
        };

        private static readonly Dictionary<CoMoPumpNS.SpeedControlType, string> _speedControlMap = new Dictionary<CoMoPumpNS.SpeedControlType, string>
        {
            { CoMoPumpNS.SpeedControlType.Fixed, "Fixed" },
            { CoMoPumpNS.SpeedControlType.Variable, "Variable" },            
        };

        /// <summary>
        /// This table is also passed to GetEnumValue in the reverse Map, so renaming a text here
        /// changes which text maps back to each application.
        /// </summary>
        private static readonly Dictionary<CoMoPumpNS.PumpApplication, string> _pumpApplicationMap = new Dictionary<CoMoPumpNS.PumpApplication, string>
        {
            { CoMoPumpNS.PumpApplication.HVAC, "HVAC" },
            { CoMoPumpNS.PumpApplication.Wastewater, "Wastewater / Recycling" },
            { CoMoPumpNS.PumpApplication.Chemical, "Chemical / petrochemical" },
            { CoMoPumpNS.PumpApplication.Paper, "Paper / pulp" },
            { CoMoPumpNS.PumpApplication.Metal,    "Metal / chips / paint" },
            { CoMoPumpNS.PumpApplication.Steel,    "Steel / mining" },
            { CoMoPumpNS.PumpApplication.Power,    "Power" },
            { CoMoPumpNS.PumpApplication.Food,     "Food" },
            { CoMoPumpNS.PumpApplication.Solar,    "Solar" },
            { CoMoPumpNS.PumpApplication.Others,   "Others" },
        };

        private static readonly Dictionary<CoMoPumpNS.FluidType, string> _fluidTypeMap = new Dictionary<CoMoPumpNS.FluidType, string>
        {
            { CoMoPumpNS.FluidType.Water, "Water" },
            { CoMoPumpNS.FluidType.ChemicalProduct, "Chemical Product" },
            { CoMoPumpNS.FluidType.PetroleumProduct, "Petroleum Product" },
            { CoMoPumpNS.FluidType.Others, "Others" },
        };

        /// <summary>
        /// Shows booleans as Yes or No. AbrasiveSolidContent, FiberContent and SolidContent all use
        /// this table, going through the same helpers as the enum fields, with bool as the key
        /// type.
        /// </summary>
        private static readonly Dictionary<bool, string> _boolStringMap = new Dictionary<bool, string>
        {
            {  true, "Yes" }, { false, "No" }
        };

        /// <summary>
        /// Builds the property list from a sensor nameplate. Numeric fields are cast to double? or
        /// long? before being passed on, so only those two numeric forms of CreateProperty are
        /// used. Enum and bool fields go with their table, and strings pass as they are.
        /// </summary>
        public DataModels.Models.NameplateData Map(CoMoPumpNS.CoMoPumpNameplate sensorNameplate)
        {
            // A missing nameplate yields no data at all, rather than an empty list.
            if (sensorNameplate == null) return null;

            // A collection initializer adds each CreateProperty result in this order. Each key
            // string is what the reverse Map looks up, so renaming a key here needs the same
            // change there.
            var data = new NameplateData
            {
                NameplateMapperHelpers.CreateProperty("Pump_Voltage", (double?)sensorNameplate.Voltage),
                NameplateMapperHelpers.CreateProperty("Pump_Current", (double?)sensorNameplate.Current),
                NameplateMapperHelpers.CreateProperty("Pump_RotationSpeed", (double?)sensorNameplate.Speed),
                NameplateMapperHelpers.CreateProperty("Pump_Power", (double?)sensorNameplate.Power),
                NameplateMapperHelpers.CreateProperty("Pump_Frequency", (double?)sensorNameplate.Frequency),
                NameplateMapperHelpers.CreateProperty("PumpType_FW55x", sensorNameplate.Type, _pumpTypeMap),
                NameplateMapperHelpers.CreateProperty("PumpModel", sensorNameplate.Model),
                NameplateMapperHelpers.CreateProperty("Pump_NoOfBlades", (long?)sensorNameplate.NoOfBlades),
                NameplateMapperHelpers.CreateProperty("Pump_RatedFlowQ", (double?)sensorNameplate.RatedPumpFlow),
                NameplateMapperHelpers.CreateProperty("Pump_MaxFluidTemperature", (double?)sensorNameplate.FluidWorkingTemperature),
                NameplateMapperHelpers.CreateProperty("Pump_HeadPressureH", (double?)sensorNameplate.RatedPumpDifferentialHead),
                NameplateMapperHelpers.CreateProperty("Pump_SpeedControl", sensorNameplate.MotorSpeedControl, _speedControlMap),
                NameplateMapperHelpers.CreateProperty("PumpType", sensorNameplate.ImpellerType, _impellerTypeMap),
                NameplateMapperHelpers.CreateProperty("PumpApplication", sensorNameplate.PumpApplication, _pumpApplicationMap),
                NameplateMapperHelpers.CreateProperty("AbrasiveSolidContent", sensorNameplate.AbrasiveSolidContent, _boolStringMap),
                NameplateMapperHelpers.CreateProperty("DEBearingNumber", sensorNameplate.DeBearingNumber),
                NameplateMapperHelpers.CreateProperty("FiberContent", sensorNameplate.FiberContent, _boolStringMap),
                NameplateMapperHelpers.CreateProperty("FluidDensity", (double?)sensorNameplate.FluidDensity),
                NameplateMapperHelpers.CreateProperty("FluidViscosity", (double?)sensorNameplate.FluidViscosity),
                NameplateMapperHelpers.CreateProperty("GasContent", (long?)sensorNameplate.GasContent),
                NameplateMapperHelpers.CreateProperty("ImpellerDiameter", (long?)sensorNameplate.ImpellerDiameter),
                NameplateMapperHelpers.CreateProperty("MotorPumpSpeedReduction", (long?)sensorNameplate.MotorPumpSpeedReduction),
                NameplateMapperHelpers.CreateProperty("NDEBearingNumber", sensorNameplate.NdeBearingNumber),
                NameplateMapperHelpers.CreateProperty("NoOfStages", (long?)sensorNameplate.NoOfStages),
                NameplateMapperHelpers.CreateProperty("Pump_FluidType", sensorNameplate.FluidType, _fluidTypeMap),
                NameplateMapperHelpers.CreateProperty("PumpTorqueAtNoLoad", (double?)sensorNameplate.PumpTorqueNoLoad),
                NameplateMapperHelpers.CreateProperty("RatedPumpAbsorbedPower", (double?)sensorNameplate.RatedPumpAbsorbedPower),
                NameplateMapperHelpers.CreateProperty("RatedPumpEfficiency", (double?)sensorNameplate.RatedPumpEfficiency),
                NameplateMapperHelpers.CreateProperty("RatedPumpSpeed", (long?)sensorNameplate.RatedPumpSpeed),
                NameplateMapperHelpers.CreateProperty("SolidAverageDiameter", (double?)sensorNameplate.SolidAverageDiameter),
                NameplateMapperHelpers.CreateProperty("SolidContent", sensorNameplate.SolidContent, _boolStringMap),
                NameplateMapperHelpers.CreateProperty("RatedPumpNPSHr3%", (double?)sensorNameplate.RatedPumpNpshR3),
                NameplateMapperHelpers.CreateProperty("MiddleBearing", sensorNameplate.BearingNumber3rd)
            };

            // Keeps the original SDK object so the reverse Map can start from it and keep any
            // fields this mapper does not list.
            data.SensorData = sensorNameplate;
            return data;
        }

        /// <summary>
        /// Rebuilds a sensor nameplate from the properties. Every listed field is reassigned from
        /// its key, so a value edited in the property list replaces the one on the sensor object.
        /// </summary>
        public CoMoPumpNS.CoMoPumpNameplate Map(NameplateData nameplateData)
        {
            // Reuses the attached sensor object when it is a CoMo pump nameplate, so fields not
            // listed here carry over. If SensorData is null or of another type, a fresh nameplate
            // is filled instead. The reused object is a class instance changed in place, so
            // whoever holds that SensorData sees the same updates.
            var result = nameplateData.SensorData as CoMoPumpNS.CoMoPumpNameplate ?? new CoMoPumpNS.CoMoPumpNameplate();

            // Numbers written out as double? or long? come back through getters named for narrower
            // types. Each getter must match the type of the field it fills.
            result.Voltage = NameplateMapperHelpers.GetFloatValue("Pump_Voltage", nameplateData);
            result.Current = NameplateMapperHelpers.GetFloatValue("Pump_Current", nameplateData);
            result.Speed = NameplateMapperHelpers.GetFloatValue("Pump_RotationSpeed", nameplateData);
            result.Power = NameplateMapperHelpers.GetFloatValue("Pump_Power", nameplateData);
            result.Frequency = NameplateMapperHelpers.GetFloatValue("Pump_Frequency", nameplateData);
            // The key PumpType_FW55x holds the pump type and is decoded with the same table that
            // wrote it.
            result.Type = NameplateMapperHelpers.GetEnumValue("PumpType_FW55x", nameplateData, _pumpTypeMap);
            result.Model = NameplateMapperHelpers.GetStringValue("PumpModel", nameplateData);
            // NoOfBlades was widened to long? on the way out and is read back with the byte
            // getter. GasContent, MotorPumpSpeedReduction and NoOfStages follow the same pattern.
            result.NoOfBlades = NameplateMapperHelpers.GetByteValue("Pump_NoOfBlades", nameplateData);
            result.RatedPumpFlow = NameplateMapperHelpers.GetFloatValue("Pump_RatedFlowQ", nameplateData);
            result.FluidWorkingTemperature = NameplateMapperHelpers.GetFloatValue("Pump_MaxFluidTemperature", nameplateData);
            result.RatedPumpDifferentialHead = NameplateMapperHelpers.GetFloatValue("Pump_HeadPressureH", nameplateData);
            result.MotorSpeedControl = NameplateMapperHelpers.GetEnumValue("Pump_SpeedControl", nameplateData, _speedControlMap);
            // The key PumpType carries the impeller type, matching the first Map.
            result.ImpellerType = NameplateMapperHelpers.GetEnumValue("PumpType", nameplateData, _impellerTypeMap);
            result.PumpApplication = NameplateMapperHelpers.GetEnumValue("PumpApplication", nameplateData, _pumpApplicationMap);
            result.AbrasiveSolidContent = NameplateMapperHelpers.GetEnumValue("AbrasiveSolidContent", nameplateData, _boolStringMap);
            result.DeBearingNumber = NameplateMapperHelpers.GetStringValue("DEBearingNumber", nameplateData);
            result.FiberContent = NameplateMapperHelpers.GetEnumValue("FiberContent", nameplateData, _boolStringMap);
            result.FluidDensity = NameplateMapperHelpers.GetFloatValue("FluidDensity", nameplateData);
            result.FluidViscosity = NameplateMapperHelpers.GetFloatValue("FluidViscosity", nameplateData);
            result.GasContent = NameplateMapperHelpers.GetByteValue("GasContent", nameplateData);
            // ImpellerDiameter uses the ushort getter, and RatedPumpSpeed below uses the int
            // getter. They are the only numeric fields not read as float or byte.
            result.ImpellerDiameter = NameplateMapperHelpers.GetUShortValue("ImpellerDiameter", nameplateData);
            result.MotorPumpSpeedReduction = NameplateMapperHelpers.GetByteValue("MotorPumpSpeedReduction", nameplateData);
            result.NdeBearingNumber = NameplateMapperHelpers.GetStringValue("NDEBearingNumber", nameplateData);
            result.NoOfStages = NameplateMapperHelpers.GetByteValue("NoOfStages", nameplateData);
            result.FluidType = NameplateMapperHelpers.GetEnumValue("Pump_FluidType", nameplateData, _fluidTypeMap);
            result.PumpTorqueNoLoad = NameplateMapperHelpers.GetFloatValue("PumpTorqueAtNoLoad", nameplateData);
            result.RatedPumpAbsorbedPower = NameplateMapperHelpers.GetFloatValue("RatedPumpAbsorbedPower", nameplateData);
            result.RatedPumpEfficiency = NameplateMapperHelpers.GetFloatValue("RatedPumpEfficiency", nameplateData);
            result.RatedPumpSpeed = NameplateMapperHelpers.GetIntValue("RatedPumpSpeed", nameplateData);
            result.SolidAverageDiameter = NameplateMapperHelpers.GetFloatValue("SolidAverageDiameter", nameplateData);
            result.SolidContent = NameplateMapperHelpers.GetEnumValue("SolidContent", nameplateData, _boolStringMap);
            // This key is the same literal as in the first Map, percent sign included.
            result.RatedPumpNpshR3 = NameplateMapperHelpers.GetFloatValue("RatedPumpNPSHr3%", nameplateData);
            result.BearingNumber3rd = NameplateMapperHelpers.GetStringValue("MiddleBearing", nameplateData);
            // When SensorData was reused, this returns that same object, not a copy.
            return result;
        }
    }
}
