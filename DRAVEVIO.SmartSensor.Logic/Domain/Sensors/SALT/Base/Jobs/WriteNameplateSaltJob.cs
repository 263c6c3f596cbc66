/*
 * Writes a nameplate to a SALT device and then switches the device on. After the device is opened
 * and authenticated, the app nameplate is mapped to the SDK form, and a lubrication schedule is
 * calculated from the same nameplate and stored in it. The nameplate is then written and the
 * device turned on, and the job ends as successful only when every step passes. OnEnd forwards the
 * outcome to the callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;
using Device = DRAVEVIO.Connectivity.SDK.Core.Model.Device;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs
{
    public class WriteNameplateSaltJob : SdkJobSaltBase<Parameter, ICallback>, ISdkJob
    {
        private readonly NameplateMapperSalt _nameplateMapper;
        private readonly SALTCalculator _calculator;
        public WriteNameplateSaltJob(ILocalization localization, IPopupManager popup, NameplateMapperSalt nameplateMapper)
            : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
            _calculator = new SALTCalculator();
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    SALTNameplate nameplateVariables = _nameplateMapper.Map(parameter.Nameplate);
                    // The calculator request is built separately from the same input nameplate, so
                    // the schedule written to the device is derived from the data being written.
                    SALTCalculator.SaltCalculatorRequest calculatorRequest = _nameplateMapper.MapToCalculatorRequest(parameter.Nameplate);
                    // This overwrites any LubricationSchedule that Map may have set.
                    nameplateVariables.LubricationSchedule = _calculator.CalculateLubricationSchedule(calculatorRequest);
                    if (await WriteNameplateAsync(nameplateVariables))
                    {
                        // The device is turned on only after the write succeeds. If turning it on
                        // fails, EndAsync is not called here even though the nameplate has already
                        // been written.
                        if (await TurnOnOffAsync(true))
                            await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
