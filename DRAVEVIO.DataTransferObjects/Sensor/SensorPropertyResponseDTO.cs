/*
 * Describes one sensor property: key, name, sequence number, data type and two flags. Its copy
 * constructor is what SensorPropertyValueResponseDTO calls through base(that).
 */
namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorPropertyResponseDTO : BaseDTO
    {
        public string propertyKey { get; set; }
        public string propertyName { get; set; }
        public int propertyKeySequenceNo { get; set; }
        public string propertyDataType { get; set; }
        public bool propertyIsVisible { get; set; }
        public bool propertyIsDataList { get; set; }

        /// <summary>
        /// Copies all six properties from that; a null argument throws NullReferenceException, and
        /// members inherited from BaseDTO are not copied here.
        /// </summary>
        public SensorPropertyResponseDTO(SensorPropertyResponseDTO that)
        {
            propertyKey = that.propertyKey;
            propertyName = that.propertyName;
            propertyKeySequenceNo = that.propertyKeySequenceNo;
            propertyDataType = that.propertyDataType;
            propertyIsVisible = that.propertyIsVisible;
            propertyIsDataList= that.propertyIsDataList;
        }

        /// <summary>
        /// Declaring the copy constructor removes the implicit default one, so this keeps new
        /// SensorPropertyResponseDTO() working.
        /// </summary>
        public SensorPropertyResponseDTO()
        {
        }
    }
}
