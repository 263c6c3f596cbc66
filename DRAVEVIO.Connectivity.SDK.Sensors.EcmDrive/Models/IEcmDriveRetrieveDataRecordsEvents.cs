/*
 * Declares the records retrieval progress flow event, whose payload type is
 * EcmDriveRecordsProgress; its ID is a public constant so callers can match it.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    public static class EcmDriveRetrieveDataRecordsEvents
    {
        internal static readonly FlowEventType RetrieveRecordsProgressEvent = new FlowEventType(IDs.RetrieveRecordsProgress, typeof(EcmDriveRecordsProgress));

        public static class IDs
        {
            public const string RetrieveRecordsProgress = "RetrieveRecordsProgress";
        }
    }
}
