/*
 * Turns SDK flow events for the generic-machine sensor into localized progress text. Only the
 * trend-progress event gets a message. Every other event yields null.
 */
using System;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.GenericMachine.Utils
{
    public class EventTranslatorGenericMachine : EventTranslatorBase
    {
        public EventTranslatorGenericMachine(ILocalization localization) : base(localization)
        {
        }

        protected override string GetString(Connectivity.SDK.Core.Command.FlowEventType eventType, Object payload)
        {
            switch ((string)eventType.Identifier)
            {
                // The payload is cast directly, so a payload of any other type throws
                // InvalidCastException. Current is shown plus one, so Current 0 with Total 5 fills
                // the format as 1 and 5.
                case "ReadingTrendProgress":
                {
                    GenericMachineTrendProgress trendProgress = (GenericMachineTrendProgress)payload;
                    return string.Format(Localization.GetString("SmartSensorEvent_ReadingMeasurementValue"), trendProgress.Current + 1, trendProgress.Total);
                }
                default:
                    // Null means this translator has no text for the event.
                    return null;
            }
        }
    }
}
