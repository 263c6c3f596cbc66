/*
 * Writes commissioning calibration data to a sensor. After connecting and authenticating, the
 * sensor properties from the parameter are mapped to calibration data and written, and the job
 * ends successfully only if that write reports true. IsSupportedAsync uses the same mapping,
 * without touching the device, to decide whether the data can be written at all.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.CommissioningSettings;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class WriteCommissioningSettingsCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        private readonly CommissioningSettingsMapperCoMo _commissioningSettingsMapper;

        public WriteCommissioningSettingsCoMoJob(ILocalization localization, IPopupManager popup, CommissioningSettingsMapperCoMo commissioningSettingsMapper) : base(localization, popup)
        {
            _commissioningSettingsMapper = commissioningSettingsMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // Map from Parameter to CoMo type.
                    var calibrationOffsets = _commissioningSettingsMapper.Map(parameter?.SettingsDataSource?.SensorProperties);

                    // Write the calibration offset to the device.
                    var isSuccess = await WriteCalibrationDataAsync(calibrationOffsets);

                    // A false result leaves the job open here; ending on failure is left to
                    // OnError or the base class.
                    if (isSuccess)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        /// <summary>
        /// Runs no device command and completes synchronously: a data source counts as supported
        /// exactly when the mapper produces a non-null value for its sensor properties.
        /// </summary>
        public Task<bool> IsSupportedAsync(Parameter.DataSource dataSource)
        {
            var calibrationOffsets = _commissioningSettingsMapper.Map(dataSource.SensorProperties);

            return Task.FromResult(calibrationOffsets != null);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Unlike the self-test job, no result object is passed, only the outcome and the
            // message.
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
