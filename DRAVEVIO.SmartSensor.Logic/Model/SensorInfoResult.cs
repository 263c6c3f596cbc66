using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    /// <summary>
    /// What the cloud knows of a sensor: no sensor when it is not registered, or the error of the look-up.
    /// </summary>
    public class SensorInfoResult
    {
        public SensorResponse Sensor { get; set; }

        public string AuthenticationId { get; set; }

        public ApiError Error { get; set; }

        public bool IsRegistered => Sensor != null;
    }
}
