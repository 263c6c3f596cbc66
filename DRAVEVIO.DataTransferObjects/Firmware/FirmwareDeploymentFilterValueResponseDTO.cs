namespace DRAVEVIO.DataTransferObjects.Firmware
{
    /// <summary>
    /// Keeps the raw filterValue and adds display names for the value and its filter type.
    /// </summary>
    public class FirmwareDeploymentFilterValueResponseDTO : FirmwareDeploymentFilterValueRequestDTO
    {
        /// <value> Filter Value name (Name of measurement type/gateway type/ sensor type/ firmware type)</value>
        public string filterValueName { get; set; }

        /// <value> Filter Type name (Name of Filter type)</value>
        public string filterTypeName { get; set; }
    }
}
