using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Behaviour of one sensor-scan flow, keyed by ScanSensorScenario. GetScanRules supplies the
    /// scan filter, and Execute is called only after a device has been scanned successfully.
    /// </summary>
    public interface ISensorScanScenario : IViewModelScenario<ScanSensorScenario>
    {
        /// <summary>
        /// Called when a device has been successfully scanned.
        /// </summary>
        void Execute(DeviceModel device);

        /// <summary>
        /// Get the current ScanSensorsUseCase.Parameters for filtering sensor scans on SensorManager.
        /// </summary>
        /// <returns>ScanSensorsUseCase.Parameters</returns>
        ScanSensorsUseCase.Parameters GetScanRules();

        void OnStart();

        bool ShowPairByQr { get; }
    }
}
