/*
 * Turns flow events raised during CoMo sensor commands into localized status text. It picks a
 * resource key by event identifier and fills in numbers carried by the payload, and unknown
 * identifiers yield null.
 */
using DRAVEVIO.SmartSensor.Common;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Utils
{
    internal class EventTranslatorCoMo : EventTranslatorBase
    {
        public EventTranslatorCoMo(ILocalization localization) : base(localization) { }

        /// <summary>
        /// The payload is read only for ReadingTrendStart and ReadingTrendProgress and ignored for
        /// every other identifier.
        /// </summary>
        protected override string GetString(FlowEventType eventType, object payload)
        {
            switch (eventType.Identifier)
            {
                case "ReadingBattery":
                    return Localization.GetString("SmartSensorEvent_ReadingBattery");
                case "ReadingNameplate":
                    return Localization.GetString("SmartSensorEvent_ReadingNameplate");
                case "ReadingSelfTest":
                    return Localization.GetString("SmartSensorEvent_SelfTest");
                case "ReadingTrend":
                    return string.Format(Localization.GetString("CommonSensorEvent_ReadingMeasurement"));
                case "ReadingTrendStart":
                    // Unboxing requires the payload to be a boxed int; any other type, or null,
                    // makes this throw.
                    int expectedCount = (int)payload;
                    return string.Format(Localization.GetString("SmartSensorEvent_ReadingMeasurementStart"), expectedCount);
                case "ChangeOperatingMode":
                    return string.Format(Localization.GetString("CoMoEvent_ChangeOperatingMode"));
                case "ActivateBootloaderMode":
                    return string.Format(Localization.GetString("CoMoEvent_ActivateBootloaderMode"));
                case "ReadingTrendProgress":
                    // The cast requires a CoMoTrendProgress payload. Current and Total fill the
                    // first two placeholders, so progress 3 of 10 formats with 3 and then 10.
                    CoMoTrendProgress p = (CoMoTrendProgress)payload;
                    return string.Format(Localization.GetString("SmartSensorEvent_ReadingMeasurementValue"), p.Current, p.Total);
                case "ReadingTrendOnDemand":
                    return string.Format(Localization.GetString("SmartSensorEvent_ReadingTrendOnDemand"));
                default:
                    return null;
            }
        }
    }
}
