/*
 * A list of sensors with an entry count that is set on its own, not computed from the list.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorListResponseDTO : BaseDTO
    {
        public IList<SensorResponseDTO> sensorList { get; set; }
        public int numberOfEntries { get; set; }
    }
}
