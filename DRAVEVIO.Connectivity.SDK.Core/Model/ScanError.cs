/*
 * Describes a scan failure; CommunicationType tells ScannerManager which scanner to stop and whose
 * device types to drop, and Detail carries extra data.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;

namespace DRAVEVIO.Connectivity.SDK.Core.Model
{
    public class ScanError
    {
        public ScanError(ScanErrorType errorType)
        {
            ErrorType = errorType;
        }

        public ScanErrorType ErrorType { get; private set; }

        public object Detail { get; internal set; }

        public CommunicationType CommunicationType { get; internal set; }
    }
}
