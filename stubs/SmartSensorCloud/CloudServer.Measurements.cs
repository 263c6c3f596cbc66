// Stands in for the SmartSensor cloud API: the measurement unit groups (configuration in files/measurementunits.json), the measurement types of each sensor type (files/measurementtypes.json) and the units of a user's profile.
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Firmware;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.User;

namespace SmartSensorCloud
{
    public static partial class CloudServer
    {
        /// <summary>The unit groups, each with its metric and its imperial unit.</summary>
        private static List<MeasurementUnitGroupResponseDTO> MeasurementUnits() => DataFile<List<MeasurementUnitGroupResponseDTO>>("measurementunits.json");

        /// <summary>The measurement types of each sensor type (by sensor type id).</summary>
        private static Dictionary<int, List<MeasurementTypeData>> MeasurementTypes() => DataFile<Dictionary<int, List<MeasurementTypeData>>>("measurementtypes.json");

        /// <summary>A measurement type as the data file holds it: a health parameter with its health intervals.</summary>
        private class MeasurementTypeData : FirmwareMeasurementTypeResponseDTO
        {
            public List<MeasurementHealthIntervalResponseDTO> healthIntervals { get; set; }
        }

        /// <summary>A profile's unit of each group, in the standard chosen for the group (by its id).</summary>
        internal static List<UserMeasurementUnitResponseDTO> UserMeasurementUnits(Func<int, MeasurementUnitStandard> standardOf) => MeasurementUnits().Select(group =>
        {
            var standard = standardOf(group.measurementUnitGroup.measurementUnitGroupID);
            return new UserMeasurementUnitResponseDTO
            {
                measurementUnitGroupID = group.measurementUnitGroup.measurementUnitGroupID, measurementUnitGroupName = group.measurementUnitGroup.measurementUnitGroupName,
                measurementUnitStandard = standard, measurementUnitSymbol = group.measurementUnits.FirstOrDefault(u => u.measurementUnitStandard == standard)?.measurementUnitSymbol
            };
        }).ToList();
    }
}
