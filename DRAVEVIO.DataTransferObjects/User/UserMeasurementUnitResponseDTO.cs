namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// Derives from the request, so it echoes the group ID and standard.
    /// </summary>
    public class UserMeasurementUnitResponseDTO : UserMeasurementUnitRequestDTO
    {
        public string measurementUnitGroupName { get; set; }
        public string measurementUnitSymbol { get; set; } // symbol based on user's organization assigned units locale and the measurementUnitStandard
    }
}
