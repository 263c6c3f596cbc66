/*
 * Asks for sensors of one type by a list of identifiers; Required rejects a null list, but an
 * empty list still passes.
 */
using DRAVEVIO.DataTransferObjects.Validations;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorListRequestDTO : BaseDTO
    {
        [Required]
        public int sensorTypeID { get; set; }
        [Required]
        public IList<string> sensorIdentifiers { get; set; }
    }
}
