/*
 * Adds the user's ID and name and the sensor identifier to a feature value response.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorFeatureValueExtendedResponseDTO : SensorFeatureValueResponseDTO
    {
        public int userID { get; set; }
        public string userName { get; set; }
        public string sensorIdentifier { get; set; }
    }
}
