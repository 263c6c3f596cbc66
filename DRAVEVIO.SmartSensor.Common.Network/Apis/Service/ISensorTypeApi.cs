using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.SensorType;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis.Service
{
    /// <summary>
    /// Sensor type APIs
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface ISensorTypeApi
    {
        /// <summary>
        /// Returns every sensor type and takes no filter arguments.
        /// </summary>
        [Get("/SensorType")]
        Task<List<SensorTypeResponseDTO>> GetSensorTypesAsync();
    }
}
