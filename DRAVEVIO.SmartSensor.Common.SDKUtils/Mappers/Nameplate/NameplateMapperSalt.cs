/*
 * Converts a SALT lubricator nameplate between the SDK model and the NameplateData property
 * collection, and builds a lubrication calculator request from the same properties. In both
 * directions of the model mapping only cartridge capacity travels as a property; the rest of the
 * model rides along as the attached SensorData object. MapToCalculatorRequest reads bearing,
 * grease, reduction-factor and operating-schedule values straight from the properties under fixed
 * keys and creates a new request on each call. The static tables pair enum values with the display
 * text stored in properties and are shared by every method that reads or writes that key.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Calculator;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator;
using static DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils.SALTCalculator;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    public class NameplateMapperSalt : INameplateMapper<SALTNameplate>
    {
        #region Fields
        /// <summary>
        /// Used only by MapToCalculatorRequest for the "SALT_bearingType" key.
        /// </summary>
        private static readonly Dictionary<BearingType, string> _bearingTypeMap = new Dictionary<BearingType, string>
        {
            {BearingType.Ball, "Ball"},
            {BearingType.Spherical, "Spherical"},
            {BearingType.Tapered, "Tapered"},
            {BearingType.Other, "Other"}
        };

        private static readonly Dictionary<ShaftOrientation, string> _shaftOrientationMap = new Dictionary<ShaftOrientation, string>
        {
            {ShaftOrientation.Horizontal, "Horizontal"},
            {ShaftOrientation.Vertical, "Vertical"}
        };

        private static readonly Dictionary<GreaseType, string> _greaseTypeMap = new Dictionary<GreaseType, string>
        {
            {GreaseType.Mineral, "Mineral"},
            {GreaseType.Synthetic, "Synthetic"}
        };

        /// <summary>
        /// One table serves two keys: dust and moisture, and shock load and vibration. Both factors
        /// therefore use the same set of texts.
        /// </summary>
        private static readonly Dictionary<ReductionFactorTypes, string> _reductionFactorTypeMap = new Dictionary<ReductionFactorTypes, string>
        {
            {ReductionFactorTypes.None, "None"},
            {ReductionFactorTypes.Moderate, "Moderate"},
            {ReductionFactorTypes.Strong, "Strong"},
            {ReductionFactorTypes.VeryStrong, "Very strong"}
        };

        /// <summary>
        /// Labels are percentage bands. For example, Between15And25 is stored as "15% - 25%".
        /// </summary>
        private static readonly Dictionary<ReductionFactorPercentage, string> _reductionFactorPercentageMap = new Dictionary<ReductionFactorPercentage, string>
        {
            {ReductionFactorPercentage.SmallerThan10, "< 10%"},
            {ReductionFactorPercentage.Between10And15, "10% - 15%"},
            {ReductionFactorPercentage.Between15And25, "15% - 25%"},
            {ReductionFactorPercentage.Between25And35, "25% - 35%"},
            {ReductionFactorPercentage.GreaterThan35, "> 35%"}
        };

        /// <summary>
        /// Each label gives both units. For example, Between75And85 is stored as "75C/167F -
        /// 85C/185F".
        /// </summary>
        private static readonly Dictionary<ReductionFactorTemperature, string> _reductionFactorTemperatureMap = new Dictionary<ReductionFactorTemperature, string>
        {
            {ReductionFactorTemperature.SmallerThan75, "< 75C/167F"},
            {ReductionFactorTemperature.Between75And85, "75C/167F - 85C/185F"},
            {ReductionFactorTemperature.Between85And110, "85C/185F - 110C/230F"},
            {ReductionFactorTemperature.GreaterThan110, "> 110C/230F"}
        };

        /// <summary>
        /// The only table used by all three mapping methods, under the key
        /// "SALT_cartridgeCapacity". Changing a label here affects the nameplate round trip and the
        /// calculator request together.
        /// </summary>
        private static readonly Dictionary<SALTCartridgeSize, string> _cartridgeCapacityMap = new Dictionary<SALTCartridgeSize, string>
        {
            {SALTCartridgeSize.NoLC, "no LC"},
            {SALTCartridgeSize.LC500, "LC500"},
            {SALTCartridgeSize.LC750, "LC750"},
            {SALTCartridgeSize.LC1000, "LC1000"},
            {SALTCartridgeSize.LC1500, "LC1500"},
            {SALTCartridgeSize.LC2000, "LC2000"},
            {SALTCartridgeSize.LC60, "LC60"},
            {SALTCartridgeSize.LC120, "LC120"},
            {SALTCartridgeSize.LC250, "LC250"}
        };

        /// <summary>
        /// The stored text is just the hour count. For example, Hours12 is stored as "12", with no
        /// unit.
        /// </summary>
        private static readonly Dictionary<OperatingTimePerDay, string> _operatingHoursMap = new Dictionary<OperatingTimePerDay, string>
        {
            {OperatingTimePerDay.Hours8, "8"},
            {OperatingTimePerDay.Hours12, "12"},
            {OperatingTimePerDay.Hours16, "16"},
            {OperatingTimePerDay.Hours24, "24"}
        };

        /// <summary>
        /// The stored text carries a unit. For example, Five is stored as "5 days", not "5".
        /// </summary>
        private static readonly Dictionary<WorkingDaysPerWeek, string> _workingDaysMap = new Dictionary<WorkingDaysPerWeek, string>
        {
            {WorkingDaysPerWeek.One, "1 day"},
            {WorkingDaysPerWeek.Two, "2 days"},
            {WorkingDaysPerWeek.Three, "3 days"},
            {WorkingDaysPerWeek.Four, "4 days"},
            {WorkingDaysPerWeek.Five, "5 days"},
            {WorkingDaysPerWeek.Six, "6 days"},
            {WorkingDaysPerWeek.Seven, "7 days"}
        };
        #endregion

        #region Trasforms
        /// <summary>
        /// A null model gives a null result instead of an empty collection.
        /// </summary>
        public NameplateData Map(SALTNameplate sensorNameplate)
        {
            if (sensorNameplate == null) return null;

            // Only cartridge capacity becomes a property. The bearing, grease and schedule keys
            // that MapToCalculatorRequest reads are not produced here.
            NameplateData nameplate = new NameplateData
            {
                NameplateMapperHelpers.CreateProperty("SALT_cartridgeCapacity",sensorNameplate.CartridgeSize,_cartridgeCapacityMap),
            };

            // The model's remaining data is kept by attaching the instance itself, which the
            // reading Map picks up again.
            nameplate.SensorData = sensorNameplate;

            return nameplate;
        }

        public SALTNameplate Map(NameplateData nameplateData)
        {
            // The attached model is reused when present, so only CartridgeSize is overwritten.
            // Otherwise a new instance gets just that field. nameplateData must be non-null
            // because SensorData is read directly.
            SALTNameplate nameplate = nameplateData.SensorData as SALTNameplate ?? new SALTNameplate();
            nameplate.CartridgeSize = NameplateMapperHelpers.GetEnumValue<SALTCartridgeSize>("SALT_cartridgeCapacity", nameplateData, _cartridgeCapacityMap);

            return nameplate;
        }
        #endregion

        /// <summary>
        /// Unlike the reading Map, this ignores SensorData and works only from the properties. So a
        /// collection produced by the writing Map supplies only the cartridge capacity key.
        /// </summary>
        public SaltCalculatorRequest MapToCalculatorRequest(NameplateData nameplateData)
        {
            // Builds the request in one initializer. Bearing and grease values go into new nested
            // objects, and the schedule and cartridge fields sit at the top level. The grease
            // reduction-factor keys end in "10x" while the request fields do not, so the key
            // strings must be copied exactly as written.
            SaltCalculatorRequest request = new SaltCalculatorRequest
            {
                Bearing = new SALTBearing
                {
                    BearingType = NameplateMapperHelpers.GetEnumValue<BearingType>("SALT_bearingType", nameplateData, _bearingTypeMap),
                    BearingPartNumber = NameplateMapperHelpers.GetUIntValue("SALT_bearingPartNumber", nameplateData),
                    BearingNominalSpeed = NameplateMapperHelpers.GetUIntValue("SALT_bearingNominalSpeed", nameplateData),
                    BearingOuterDiameter = NameplateMapperHelpers.GetFloatValue("SALT_bearingOuterDiameter", nameplateData),
                    BearingInnerDiameter = NameplateMapperHelpers.GetFloatValue("SALT_bearingInnerDiameter", nameplateData),
                    BearingWidth = NameplateMapperHelpers.GetFloatValue("SALT_bearingWidth", nameplateData),
                    BearingShaftOrientation = NameplateMapperHelpers.GetEnumValue<ShaftOrientation>("SALT_bearingShaftOrientation", nameplateData, _shaftOrientationMap)
                },
                Grease = new SALTGrease
                {
                    GreaseType = NameplateMapperHelpers.GetEnumValue<GreaseType>("SALT_greaseType", nameplateData, _greaseTypeMap),
                    GreaseServiceLife = NameplateMapperHelpers.GetUIntValue("SALT_greaseServiceLife", nameplateData),
                    AdjustedGreaseServiceLife = NameplateMapperHelpers.GetUIntValue("SALT_adjustedGreaseServiceLife", nameplateData),
                    ReductionFactorDustMoisture = NameplateMapperHelpers.GetEnumValue<ReductionFactorTypes>("SALT_reductionFactorDustAndMoisture10x", nameplateData, _reductionFactorTypeMap),
                    ReductionFactorShockLoadVibration = NameplateMapperHelpers.GetEnumValue<ReductionFactorTypes>("SALT_reductionFactorShockLoadAndVibration10x", nameplateData, _reductionFactorTypeMap),
                    ReductionFactorHighLoad = NameplateMapperHelpers.GetEnumValue<ReductionFactorPercentage>("SALT_reductionFactorHighLoad10x", nameplateData, _reductionFactorPercentageMap),
                    ReductionFactorTemperature = NameplateMapperHelpers.GetEnumValue<ReductionFactorTemperature>("SALT_reductionFactorTemperature10x", nameplateData, _reductionFactorTemperatureMap)
                },
                CartridgeCapacity = NameplateMapperHelpers.GetEnumValue<SALTCartridgeSize>("SALT_cartridgeCapacity", nameplateData, _cartridgeCapacityMap),
                OperatingTimePerDay = NameplateMapperHelpers.GetEnumValue<OperatingTimePerDay>("SALT_operatingTimeOfBearingInHoursPerDay", nameplateData, _operatingHoursMap),
                WorkingDaysPerWeek = NameplateMapperHelpers.GetEnumValue<WorkingDaysPerWeek>("SALT_workingDaysTable", nameplateData, _workingDaysMap)
            };

            return request;
        }
    }
}
