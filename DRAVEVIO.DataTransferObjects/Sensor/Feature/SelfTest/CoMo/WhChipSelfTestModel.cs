/*
 * WhChip health flags plus identity data: API version, hardware model and revision, and software
 * major, minor and patch numbers, each a nullable byte.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class WhChipSelfTestModel
    {
        public WhChipSelfTestHealthModel health { get; set; } // required

        public byte? apiVersion { get; set; } // required
        /// <summary>
        /// Nothing here enforces the 8-byte length; an array of any size, or null, is accepted as
        /// is, and the same holds for the 4-byte build number.
        /// </summary>
        public byte[] serialNumber { get; set; } // required byte[8]
        public byte? hwModel { get; set; } // required
        public byte? hwRevision { get; set; } // required
        public byte? swMajorRevision { get; set; } // required
        public byte? swMinorRevision { get; set; } // required
        public byte? swPatchNumber { get; set; } // required
        public byte[] swBuildNumber { get; set; } // required byte[4]
    }
}
