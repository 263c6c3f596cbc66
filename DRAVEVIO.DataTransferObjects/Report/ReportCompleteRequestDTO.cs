/*
 * Completion request that holds exactly the shared report fields and nothing more.
 */
namespace DRAVEVIO.DataTransferObjects.Report
{
    public class ReportCompleteRequestDTO : ReportBaseDTO
    {

    }
}
