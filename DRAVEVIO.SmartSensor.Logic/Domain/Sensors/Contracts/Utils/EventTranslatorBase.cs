using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    /// <summary>
    /// Turns a status event of a running sensor command into a text for the user (null when there is none).
    /// </summary>
    public interface IEventTranslator
    {
        string Translate(FlowEventType eventType, object payload);
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common
{
    public class EventTranslatorBase : IEventTranslator
    {
        public EventTranslatorBase(ILocalization localization)
        {
            Localization = localization;
        }

        protected ILocalization Localization { get; }

        /// <summary>
        /// Translate is not virtual; sensor types change the texts by overriding GetString.
        /// </summary>
        public string Translate(FlowEventType eventType, object payload) => GetString(eventType, payload);

        /// <summary>
        /// Null means the event has no text to show; the base returns it for every event.
        /// </summary>
        protected virtual string GetString(FlowEventType eventType, object payload) => null;
    }
}
