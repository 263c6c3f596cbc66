/*
 * Turns pump sensor flow events into localized status text chosen by the event identifier,
 * formatting in payload values where the text needs them and returning null for identifiers it
 * does not list.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Utils
{
    using DRAVEVIO.Connectivity.SDK.Core.Command;
    using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
    using DRAVEVIO.SmartSensor.Logic.Contracts;
    using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

    internal class EventTranslatorPumpSensor : EventTranslatorBase
    {
        public EventTranslatorPumpSensor(ILocalization localization) :
          base(localization)
        {
        }

        protected override string GetString(FlowEventType eventType, object payload)
        {
            switch (eventType.Identifier)
            {
                // Both the generic and the raw-data authenticating identifiers show the same
                // booting text.
                case "Authenticating":
                case "ss_raw_data_authenticating":
                    return Localization.GetString("SmartSensorEvent_Booting");
                case "ReadingBattery":
                    return Localization.GetString("SmartSensorEvent_ReadingBattery");
                case "ReadingNameplate":
                    return Localization.GetString("SmartSensorEvent_ReadingNameplate");
                case "SelfTest":
                    return Localization.GetString("SmartSensorEvent_SelfTest");
                case "ReadingCumulative":
                    return Localization.GetString("SmartSensorEvent_ReadingCumulative");
                case "ReadingTrend":
                    // The payload must be a boxed int here; unboxing any other type, or null,
                    // throws instead of returning text.
                    return string.Format(Localization.GetString("SmartSensorEvent_ReadingMeasurementStart"), (int)payload);
                case "ReadingTrendProgress":
                    // The payload must be a PumpSensorTrendProgress. Current is shown one higher
                    // than stored: with Current 0 and Total 12 the text receives 1 and 12.
                    var progress = (PumpSensorTrendProgress)payload;
                    return string.Format(Localization.GetString("SmartSensorEvent_ReadingMeasurementValue"), progress.Current + 1, progress.Total);
                case "ss_raw_data_read":
                    return Localization.GetString("SmartSensorEvent_ReadingRawData");
                case "ReadingTrendOnDemand":
                    return Localization.GetString("SmartSensorEvent_ReadingTrendOnDemand");
                default:
                    return null;
            }
        }
    }
}
