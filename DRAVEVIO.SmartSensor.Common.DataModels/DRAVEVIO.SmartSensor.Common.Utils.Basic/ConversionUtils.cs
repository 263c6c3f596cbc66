using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    /// <summary>
    /// Converts a value between the units of one unit group: each unit's conversion rate is its amount per base unit
    /// (Fahrenheit also carries its 32 degree offset).
    /// </summary>
    public static class ConversionUtils
    {
        /// <summary>
        /// Returns value unchanged when standards match, the group or either unit is missing, or
        /// the source rate is 0 (which avoids a division by zero). With duplicates, the first
        /// matching unit wins.
        /// </summary>
        public static double ConvertValue(double value, MeasurementUnitStandard targetStandard, MeasurementUnitStandard sourceStandard, MeasurementUnitGroupResponse unitGroup)
        {
            var source = unitGroup?.MeasurementUnits?.FirstOrDefault(u => u.MeasurementUnitStandard == sourceStandard);
            var target = unitGroup?.MeasurementUnits?.FirstOrDefault(u => u.MeasurementUnitStandard == targetStandard);
            if (targetStandard == sourceStandard || source == null || target == null || source.MeasurementUnitConversionRate == 0)
                return value;

            // For example, 100 °C to °F with rates 1 and 1.8 gives base 100, then 100 * 1.8 + 32 =
            // 212. Reversing it, (212 - 32) / 1.8 = 100.
            var baseValue = (value - Offset(source)) / (double)source.MeasurementUnitConversionRate;
            return baseValue * (double)target.MeasurementUnitConversionRate + Offset(target);
        }

        /// <summary>
        /// Only the exact symbol "°F", after trimming, gets an offset; any other symbol gets 0.
        /// </summary>
        private static double Offset(MeasurementUnitResponse unit) => unit.MeasurementUnitSymbol?.Trim() == "°F" ? 32 : 0;
    }
}
