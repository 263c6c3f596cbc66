/*
 * Two processing kinds, implicitly numbered: FFTGeneration 0 and ReportGeneration 1.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum RawDataProcessingType
    {
        FFTGeneration,
        ReportGeneration
    }
}
