/*
 * Maintenance window request with no members beyond the shared base.
 */
namespace DRAVEVIO.DataTransferObjects.Organization
{
    public class OrganizationMaintenanceRequestDTO : OrganizationMaintenanceBaseDTO
    {
    }
}
