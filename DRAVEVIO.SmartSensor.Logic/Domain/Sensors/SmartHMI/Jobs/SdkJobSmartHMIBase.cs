/*
 * Base for SmartHMI jobs that adds two device commands and shared error handling to the common job
 * base. ReadMeasurementsAsync and ReadConfigAsync send their commands with the job itself as the
 * listener, so SmartHMI events, including OnError, come back to this instance. The popup manager
 * is optional here, unlike the SALT bases. OnError decides how a device error ends the current
 * job: empty values count as a normal finish, and any other error shows a localized message and
 * ends it as failed.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartHMI.Jobs
{
    public abstract class SdkJobSmartHMIBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>, ISmartHMIListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        public SdkJobSmartHMIBase(ILocalization localization, IPopupManager popup = null) : base(localization, popup)
        {
        }

        protected async Task<SmartHMIMeasurementsResponse> ReadMeasurementsAsync()
        {
            // Sends ReadMeasurements for the SmartHMI device type; the awaited response is the
            // measurement data or null, which callers check before ending the job.
            return await ExecuteCommandAsync<SmartHMIDeviceType, ISmartHMIProcessorListener, object, SmartHMIMeasurementsResponse>(SmartHMICommands.Instance.ReadMeasurements, listener: this);
        }

        protected async Task<SmartHMIConfiguration> ReadConfigAsync()
        {
            // Sends ReadConfig and returns the device configuration, or null, which callers treat
            // as a reason not to end successfully.
            return await ExecuteCommandAsync<SmartHMIDeviceType, ISmartHMIProcessorListener, object, SmartHMIConfiguration>(SmartHMICommands.Instance.ReadConfig, listener: this);
        }

        /// <summary>
        /// Declared async void, so the code that raises the error does not wait for the message or
        /// the end of the job.
        /// </summary>
        public async void OnError(SmartHMIError error)
        {
            switch (error.Type)
            {
                case SmartHMIErrorType.NullOrEmptyValues:

                    // An empty reading still ends the job as successful, so a device that reports
                    // no values is not shown an error.
                    await EndAsync(true);

                    break;

                default:

                    // Any other error type shows the localized communication error text before the
                    // job ends as failed; the message is shown first and awaited so the end comes
                    // after it.
                    string message = Localization.GetString("Text_CommunicatingError");
                    await ShowMessageAsync(message);
                    await EndAsync(false);

                    break;
            }
        }
    }
}
