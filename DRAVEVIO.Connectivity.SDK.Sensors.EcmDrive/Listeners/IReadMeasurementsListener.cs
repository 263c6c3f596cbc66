/*
 * Callback contract for the measurements read command: it inherits error and flow event callbacks
 * and receives the decoded records through OnMeasurementsRead.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners
{
    public interface IReadMeasurementsListener : IEcmDriveProcessorListener, IDeviceCommandListener<EcmError>, IFlowEventListener<EcmDriveMeasurementsResponse>
    {
        void OnMeasurementsRead(IEnumerable<EcmDriveRecord> records);
    }
}
