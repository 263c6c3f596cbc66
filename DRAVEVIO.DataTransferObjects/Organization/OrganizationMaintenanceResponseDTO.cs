/*
 * Maintenance window response; it adds nothing to the shared base fields.
 */
namespace DRAVEVIO.DataTransferObjects.Organization
{
    public class OrganizationMaintenanceResponseDTO : OrganizationMaintenanceBaseDTO
    {
    }
}
