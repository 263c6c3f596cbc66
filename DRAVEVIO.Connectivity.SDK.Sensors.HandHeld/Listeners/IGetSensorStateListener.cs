using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners {
    /// <summary>
    /// One implementing object can be registered as listener for every one of these commands and
    /// flow events.
    /// </summary>
    internal interface IGetSensorStateListener : IHandHeldListener, IReadMeasurementsListener, IDeviceCommandListener<HandHeldError>, 
        IFlowEventListener<bool>, IReadNameplateListener, IWriteNameplateListener, IReadTrendListener, IReadRTCListener, IWriteRTCListener, ITurnOffListener {
        void OnGetSensorStateSuccess();
    }
}
