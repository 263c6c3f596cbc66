/*
 * Holds the string keys that name asset properties for motor nameplate and greasing data, bearings
 * and gearing, pumps, ECM and SALT specifications, plus data type, group and mounting keys. All
 * are compile-time constants, so their text is built into each calling assembly, and a changed
 * value reaches callers only after they are rebuilt. Many identifiers differ from their text, so
 * matching must use the value, not the name. IsThisBearingNumberProperty tests a key against five
 * of these bearing keys.
 */
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network
{
    public static class AssetPropertyConstants
    {
        // Nameplate Motor Specification
        public const string NameplateVoltage = "Nameplate_Voltage";
        public const string NameplateCurrent = "Nameplate_Current";
        public const string NameplateSpeed = "Nameplate_Speed";
        /// <summary>
        /// The text is cut to "Nameplate_PowerFact", which is shorter than the identifier.
        /// </summary>
        public const string NameplatePowerFactor = "Nameplate_PowerFact";
        public const string NameplatePower = "Nameplate_Power";
        public const string NameplateLineFrequency = "Nameplate_LineFrequency";
        /// <summary>
        /// Manufacturer keys put an underscore before the side tag, as in
        /// "Nameplate_DS_Manufacturer", while the bearing keys below do not, as in
        /// "Nameplate_DSBearing".
        /// </summary>
        public const string NameplateDsManufacturer = "Nameplate_DS_Manufacturer";
        public const string NameplateNdsManufacturer = "Nameplate_NDS_Manufacturer";
        public const string NameplateDsBearing = "Nameplate_DSBearing";
        public const string NameplateNdsBearing = "Nameplate_NDSBearing";
        public const string NameplateShaftHeight = "Nameplate_ShaftHeight";
        /// <summary>
        /// These three do not match their text: MotorStandard is "MotorClass", MotorSupplyType is
        /// "MotorType", and MotorType is "ShaftRotationType", which is the same text as
        /// SensorFeatureConstants.ShaftRotationType.
        /// </summary>
        public const string MotorStandard = "MotorClass";
        public const string MotorSupplyType = "MotorType";
        public const string MotorType = "ShaftRotationType";
        public const string MotorLoad = "MotorLoad";

        // Nameplate Greasing Schedule
        public const string NameplateMaxRunningTime = "Greasing_MaxRunningTime";
        public const string NameplateRatedTemp = "Greasing_RatedTemp";
        public const string GreasingEvent = "Greasing_Event";
        public const string CalibratedSpeed = "CalibratedSpeed";
        /// <summary>
        /// The DS sealed key has no side suffix while the NDS key ends in "NDS", so one key cannot
        /// be built from the other by adding a side tag.
        /// </summary>
        public const string GreasingIsBearingSealedDs = "Greasing_IsBearingSealed";
        public const string GreasingIsBearingSealedNds = "Greasing_IsBearingSealedNDS";

        // Sensor Nameplate Data
        public const string ServisInstallationId = "InstalationID";
        /// <summary>
        /// Holds the plain word "Unknown" with no prefix; the key above it is spelled
        /// "InstalationID", with one l.
        /// </summary>
        public const string UnknownBearingManufacturer = "Unknown";

        //Gearing
        public const string BearingPartNumber = "Bearing_PartNumber";
        public const string BearingNominalSpeed = "Bearing_NominalSpeed";
        public const string GearingPartNumber = "Gearing_PartNumber";
        public const string GearingNominalSpeed = "Gearing_NominalSpeed";
        /// <summary>
        /// ImpellerType is stored under "PumpType", while the PumpType constant below is
        /// "PumpType_FW55x", so the two keys never match each other.
        /// </summary>
        public const string ImpellerType = "PumpType";

        // Pump Specification new Condition
        public const string PumpType = "PumpType_FW55x";
        public const string PumpModel = "PumpModel";
        public const string PumpVoltage = "Pump_Voltage";
        public const string PumpSpeed = "Pump_RotationSpeed";
        public const string PumpFrequency = "Pump_Frequency";
        public const string PumpCurrent = "Pump_Current";
        public const string PumpPower = "Pump_Power";
        public const string PumpNumberOfBlades = "Pump_NoOfBlades";
        public const string PumpRatedFlow = "Pump_RatedFlowQ";
        public const string PumpMaximumPressure = "Pump_MaxPressure";
        public const string PumpMaximumFluidTemperature = "Pump_MaxFluidTemperature";
        public const string PumpHeadPressure = "Pump_HeadPressureH";
        public const string PumpSpeedControl = "Pump_SpeedControl";

        /// <summary>
        /// From here the pump keys drop the "Pump_" prefix, except PumpFluidType; PumpFiberContent,
        /// for example, is just "FiberContent".
        /// </summary>
        public const string PumpApplication = "PumpApplication";
        public const string PumpAbrasiveSolidContent = "AbrasiveSolidContent";
        public const string PumpDEBearingManufacturer = "DEBearingManufacturer";
        public const string PumpDEBearingNumber = "DEBearingNumber";
        public const string PumpFiberContent = "FiberContent";
        public const string PumpFluidDensity = "FluidDensity";
        public const string PumpFluidViscosity = "FluidViscosity";
        public const string PumpGasContent = "GasContent";
        public const string PumpImpellerDiameter = "ImpellerDiameter";
        /// <summary>
        /// PumpMiddleBearing has no Number suffix in its text, yet it is one of the bearing-number
        /// keys that IsThisBearingNumberProperty accepts; the manufacturer key on the next line is
        /// not.
        /// </summary>
        public const string PumpMiddleBearing = "MiddleBearing";
        public const string PumpMiddleBearingManufacturer = "MiddleBearingManufacturer";
        public const string PumpMotorPumpSpeedReduction = "MotorPumpSpeedReduction";
        public const string PumpNDEBearingManufacturer = "NDEBearingManufacturer";
        public const string PumpNDEBearingNumber = "NDEBearingNumber";
        public const string PumpNoOfStages = "NoOfStages";
        public const string PumpFluidType = "Pump_FluidType";
        public const string PumpTorqueAtNoLoad = "PumpTorqueAtNoLoad";
        public const string PumpRatedPumpAbsorbedPower = "RatedPumpAbsorbedPower";
        public const string PumpRatedPumpEfficiency = "RatedPumpEfficiency";
        public const string PumpRatedPumpSpeed = "RatedPumpSpeed";
        public const string PumpSolidAverageDiameter = "SolidAverageDiameter";
        public const string PumpSolidContent = "SolidContent";
        /// <summary>
        /// The "%" at the end is part of the key text.
        /// </summary>
        public const string PumpRatedPumpNPSHr3 = "RatedPumpNPSHr3%";


        // ECM Specifications properties
        public const string MachineryCategory = "MachineryCategory";
        /// <summary>
        /// Apart from MachineryCategory just above, the ECM keys carry "ECM_"; the Motor-named ones
        /// map to ECM_Rated texts, not to the Nameplate keys.
        /// </summary>
        public const string PowerUnit = "ECM_PowerUnit";
        public const string PowerRating = "ECM_PowerRating";
        public const string MotorRatedFrequency = "ECM_RatedFrequency";
        public const string MotorRatedVoltage = "ECM_RatedVoltage";
        public const string MotorRatedCurrent = "ECM_RatedCurrent";
        public const string MotorRatedSpeed = "ECM_RatedSpeed";
        public const string Descriptor = "ECM_Descriptor";

        // SALT Specifications properties
        public const string SALTBearingPartNumer = "SALT_bearingPartNumber";
        /// <summary>
        /// SALT keys are "SALT_" followed by a lower camel case name, such as "SALT_bearingType",
        /// so their casing differs from the keys above.
        /// </summary>
        public const string SALTBearingType = "SALT_bearingType";
        public const string SALTBearingOuterDiam = "SALT_bearingOuterDiameter";
        public const string SALTBearingInnerDiam = "SALT_bearingInnerDiameter";
        public const string SALTBearingWidth = "SALT_bearingWidth";
        public const string SALTBearingNominalSpeed = "SALT_bearingNominalSpeed";
        public const string SALTBearingShaftOrientation = "SALT_bearingShaftOrientation";
        public const string SALTCartridgePartNumber = "SALT_cartridgePartNumber";
        public const string SALTCartridgeCapacity = "SALT_cartridgeCapacity";
        public const string SALTCartridgeBatchNumber = "SALT_cartridgeBatchNumber";
        public const string SALTCartridgeFillLocation = "SALT_cartridgeFillLocation";
        public const string SALTCartridgeFillDate = "SALT_cartridgeFillDate";
        public const string SALTGreaseType = "SALT_greaseType";
        public const string SALTGreaseServiceLife = "SALT_greaseServiceLife";
        public const string SALTGreaseAdjustedServiceLife = "SALT_adjustedGreaseServiceLife";
        /// <summary>
        /// The four reduction factor texts end in "10x", which their identifiers leave out.
        /// </summary>
        public const string SALTGreaseRedFactDustAndMoisture = "SALT_reductionFactorDustAndMoisture10x";
        public const string SALTGreaseRedFactShockAndVibration = "SALT_reductionFactorShockLoadAndVibration10x";
        public const string SALTGreaseRedFactHighLoad = "SALT_reductionFactorHighLoad10x";
        public const string SALTGreaseRedFactTemperature = "SALT_reductionFactorTemperature10x";
        public const string SALTGreaseScheduleOpeatingTimeOfBearingPerDay = "SALT_operatingTimeOfBearingInHoursPerDay";
        public const string SALTGreaseScheduleWorkingDaysTable = "SALT_workingDaysTable";

        // Type Key
        public const string IdentifierTypeKey = "Identifier";
        /// <summary>
        /// Data type keys form their own set; none of the six texts equals a property key in this
        /// class.
        /// </summary>
        public const string DecimalTypeKey = "Decimal";
        public const string StringTypeKey = "String";
        public const string EpochtimeTypeKey = "Epochtime";
        public const string DateTimeTypeKey = "DateTime";
        public const string BooleanTypeKey = "Boolean";

        // Nameplate attributes grouping
        public const string MotorDetailsPropertyGroup = "MotorDetails";
        /// <summary>
        /// Group texts do not follow the identifiers; for example, PumpSensorNameplateGroup is
        /// "PumpNameplateData".
        /// </summary>
        public const string MotorNameplateDetailsPropertyGroup = "MotorNameplateDetails";
        public const string MotorGreasingDetailsPropertyGroup = "MotorGreasingDetails";
        public const string PumpSensorNameplateGroup = "PumpNameplateData";
        public const string PumpAdditionalNameplateGroup = "PumpAdditionalInformation";
        public const string SALTCartridgeInformation = "SALTCartridgeInformation";

        // Mounting
        public const string AssetMountingType = "AssetMountingType";
        public const string TerminalBoxPosition = "TerminalBoxPosition";
        public const string SensorMountingOrientation = "SensorMountingOrientation";

        /// <summary>
        /// Returns true only for the DS and NDS nameplate bearing keys and for the pump DE, NDE and
        /// middle bearing keys. The comparison is string ==, which is ordinal and case-sensitive,
        /// so null, other casing and any other key return false.
        /// </summary>
        public static bool IsThisBearingNumberProperty(string propertyType)
        {
            // For example, "Nameplate_DSBearing" passes the first test and returns true, while
            // "MiddleBearingManufacturer" fails all five tests and falls through to false.
            if (propertyType == NameplateDsBearing || 
                propertyType == NameplateNdsBearing ||
                propertyType == PumpDEBearingNumber || 
                propertyType == PumpNDEBearingNumber || 
                propertyType == PumpMiddleBearing )
            {
                return true;
            }
            return false;
        }
    }
}
