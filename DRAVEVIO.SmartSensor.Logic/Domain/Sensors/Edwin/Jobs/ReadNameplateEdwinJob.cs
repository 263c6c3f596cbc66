/*
 * Reads an Edwin sensor's firmware revision and nameplate and returns both in a Result when the
 * job ends. ExecuteJobAsync runs connect, authenticate, write time, read firmware and read
 * nameplate in that order, with each step gating the next. The nameplate is mapped and tagged with
 * the device ID before EndAsync(true).
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class ReadNameplateEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        private readonly NameplateMapperEdwin _nameplateMapper;
        private Result _result;

        public ReadNameplateEdwinJob(ILocalization localization, IPopupManager popup, NameplateMapperEdwin nameplateMapper) :
            base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();

            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    //get firmware version and nameplate
                    if (await WriteTimeAsync())
                    {
                        _result.FirmwareVersion = await ReadFirmwareRevisionAsync();
                        // A null or empty firmware revision stops the job before the nameplate is
                        // read.
                        if (!string.IsNullOrEmpty(_result.FirmwareVersion))
                        {
                            EdwinNameplate sensorNameplate = await ReadNameplateAsync();

                            // If the nameplate read returns null, the Result keeps the firmware
                            // version but has no nameplate.
                            if (sensorNameplate != null)
                            {
                                _result.Nameplate = _nameplateMapper.Map(sensorNameplate);
                                // Links the mapped nameplate to the sensor it came from, using the
                                // same device ID the connection was opened with.
                                _result.Nameplate.OwnerSensorId = Parameter.SensorInfo.DeviceID;
                                await EndAsync(true);
                            }
                        }
                    }
                }
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }
        
        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // The second argument is always false for this job.
            Callback?.OnEnd(isSuccessful, false, message, _result);
        }
    }
}
