/*
 * Converts measurement values between the metric and imperial standards and picks the unit symbol
 * to show, using the unit preferences of the first stored user profile and the unit groups loaded
 * from the local repositories. InitializeAsync must complete before any other method runs, because
 * the other methods read the two cached collections it fills. GetMetricValue uses GetUnitStandard
 * to find out whether a symbol belongs to an imperial unit, then calls GetConvertedValue with the
 * imperial standard as source and the metric standard as target.
 */
namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using LocalDb.Repositories;
    using DRAVEVIO.SmartSensor.Common.DataModels;
    using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
    using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
    using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
    using DRAVEVIO.SmartSensor.Common.Utils.Basic;
    using DRAVEVIO.SmartSensor.Common.Utils.Data;
    using System.Globalization;

    public class MeasurementUnitUtils
    {
        public const int AmpereUnitGroupId = 9;
        private readonly UserProfileRepository _userProfileRepository;
        private readonly MeasurementUnitRepository _measurementUnitRepository;

        /// <summary>
        /// Both caches stay null until InitializeAsync runs; _userUnits also stays null when no
        /// user profile is stored.
        /// </summary>
        private IEnumerable<UserMeasurementUnitResponse> _userUnits;
        private IEnumerable<MeasurementUnitGroupResponse> _unitGroups;

        public MeasurementUnitUtils(UserProfileRepository userProfileRepository, MeasurementUnitRepository measurementUnitRepository)
        {
            _userProfileRepository = userProfileRepository;
            _measurementUnitRepository = measurementUnitRepository;
        }

        public async Task InitializeAsync()
        {
            var userProfiles = await _userProfileRepository.GetAllAsync();
            // Only the first profile returned by the repository supplies the user's preferred
            // units.
            _userUnits = userProfiles?.FirstOrDefault()?.UserMeasurementUnits;
            _unitGroups = await _measurementUnitRepository.GetAllAsync();
        }

        /// <summary>
        /// Returns null for a null or empty value. It returns the value unchanged when the symbol
        /// is empty, is not found in the group, or belongs to a metric unit. For example, a value
        /// with an imperial symbol in its group is converted to metric and returned in invariant
        /// formatting.
        /// </summary>
        public string GetMetricValue(string value, int? unitGroupID, string unitSymbol)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            if (string.IsNullOrEmpty(unitSymbol))
                return value;
            MeasurementUnitStandard? unitStandard = GetUnitStandard(unitGroupID, unitSymbol);
            if (unitStandard == MeasurementUnitStandard.Imperial)
                return GetConvertedValue(value, unitGroupID, MeasurementUnitStandard.Metric, MeasurementUnitStandard.Imperial);
            return value;
        }

        /// <summary>
        /// The value comes back unchanged when the group id is null, the text does not parse as a
        /// number, no target standard can be resolved, or the group is not in the cache. A
        /// converted result is formatted with the invariant culture, so it always uses "." as the
        /// decimal separator.
        /// </summary>
        public string GetConvertedValue(string value, int? unitGroupID, MeasurementUnitStandard? targetStandard = null,
            MeasurementUnitStandard sourceStandard = MeasurementUnitStandard.Metric)
        {
            if (unitGroupID.HasValue && value != null)
            {
                bool valueIsParsed = ParseUtils.TryParseDouble(value, out double parsedValue);
                if (valueIsParsed)
                {
                    MeasurementUnitGroupResponse unitGroup = _unitGroups.FirstOrDefault(p => p.MeasurementUnitGroupID == unitGroupID);

                    // When the caller gives no target, the user's stored standard for this group
                    // is used, so the output follows the user's display preference.
                    if (targetStandard == null)
                        targetStandard = (_userUnits?.FirstOrDefault(p => ((UserMeasurementUnitRequest)p).MeasurementUnitGroupID == unitGroupID) as UserMeasurementUnitRequest)?.MeasurementUnitStandard;

                    if (targetStandard.HasValue && unitGroup != null)
                    {
                        double newValue = ConversionUtils.ConvertValue(parsedValue, targetStandard.Value, sourceStandard, unitGroup);
                        return newValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
            return value;
        }

        public string GetUnitSymbol(int? unitGroupId)
        {
            // The user's preferred symbol for the group wins. If there is none, the symbol of the
            // group's first metric unit is used, and null results if neither exists. A null group
            // id gives an empty string instead.
            if (unitGroupId != null)
                return (_userUnits?.FirstOrDefault(p => (p as UserMeasurementUnitRequest)?.MeasurementUnitGroupID == unitGroupId) as UserMeasurementUnitRequest)?.MeasurementUnitSymbol ??
                    _unitGroups?.FirstOrDefault(p => p.MeasurementUnitGroupID == unitGroupId)?.MeasurementUnits?.FirstOrDefault(u=>u.MeasurementUnitStandard== MeasurementUnitStandard.Metric)?.MeasurementUnitSymbol;
            return string.Empty;
        }

        public MeasurementUnitStandard? GetUnitStandard(int? unitGroupId, string unitSymbol)
        {
            // The symbol must match exactly (ordinal, case-sensitive) within the given group. A
            // missing group, symbol or standard yields null.
            if (unitGroupId != null && !string.IsNullOrEmpty(unitSymbol))
                return _unitGroups.FirstOrDefault(p => p.MeasurementUnitGroupID == unitGroupId)?.MeasurementUnits?.FirstOrDefault(m => m.MeasurementUnitSymbol == unitSymbol)?.MeasurementUnitStandard;
            return null;
        }

        public IEnumerable<MeasurementUnitGroupResponse> GetUnitGroups()
        {
            // Returns the cached collection itself, which is null before InitializeAsync.
            return _unitGroups;
        }
    }
}
