/*
 * Turns flow event identifiers into localized status texts for Edwin sensors. Matching uses the
 * exact identifier string. End and any identifier not listed return null.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class EventTranslatorEdwin : EventTranslatorBase
    {
        public EventTranslatorEdwin(ILocalization localization) : base(localization) { }

        /// <summary>
        /// ReadingTrend uses the common sensor text key, while the other cases use Edwin-specific
        /// keys.
        /// </summary>
        protected override string GetString(FlowEventType eventType, object payload)
        {
            switch (eventType.Identifier)
            {
                case "FaultDetectionConfiguration":
                    return Localization.GetString("EdwinEvent_FaultDetection");
                case "ReadingTrend":
                    // No format arguments are passed, so the localized text is used as the format
                    // string on its own.
                    return string.Format(Localization.GetString("CommonSensorEvent_ReadingMeasurement"));
                case "Connecting":
                    return Localization.GetString("EdwinEvent_Connecting");
                case "WriteTime":
                    return Localization.GetString("EdwinEvent_WriteTime");
                case "ReadingNameplate":
                    return Localization.GetString("EdwinEvent_ReadingNameplate");
                case "WriteNameplate":
                    return Localization.GetString("EdwinEvent_WriteNameplate");
                case "ReadingHardwareRevision":
                    return Localization.GetString("EdwinEvent_ReadingHardwareRevision");
                case "ReadingManufacturerName":
                    return Localization.GetString("EdwinEvent_ReadingManufacturerName");
                case "ReadingHistoricalData":
                    // The payload is unboxed to int, so it must hold a boxed int for this case;
                    // any other type, or null, throws. The number fills the first placeholder of
                    // the localized text.
                    return string.Format(Localization.GetString("EdwinEvent_ReadingHistoricalData"), (int)payload);
                case "End":
                    return null;
                default:
                    return null;
            }
        }
    }
}
