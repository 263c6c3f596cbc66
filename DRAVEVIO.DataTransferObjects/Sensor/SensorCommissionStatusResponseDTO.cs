/*
 * Reports whether a sensor is commissioned, together with a list of configuration profiles.
 */
using DRAVEVIO.DataTransferObjects.SensorType;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorCommissionStatusResponseDTO : BaseDTO
    {
        public bool isCommissioned { get; set; }
        public IList<ConfigurationProfileDTO> configurationProfiles { get; set; }
    }
}
