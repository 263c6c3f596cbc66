/*
 * Runs a sensor self-test job only when the sensor type and firmware report the "SensorSelfTest"
 * feature. Every outcome goes to the single OnSelfTestResult callback, whose second argument tells
 * whether the test was supported.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class SelfTestUseCase : SdkBaseUseCase<ISdkJob, SelfTestUseCase.Parameter, SelfTestUseCase.ICallback>, ICallback
    {
        #region Overrided Methods

        protected override async Task ExecuteUseCaseAsync()
        {
            if (await IsSelfTestSupportedAsync())
            {
                await ExecuteSdkJobAsync();
            }
            else
            {
                // An unsupported sensor gets a null result with isSupported false.
                OnFail(string.Empty);
            }
        }

        protected override void OnFail(string error)
        {
            // The error text is dropped, and any failure is reported the same way as an
            // unsupported sensor.
            Callback?.OnSelfTestResult(null, false);
        }

        #endregion

        /// <summary>
        /// isSuccessful and message are ignored. The result is passed with isSupported true
        /// whatever the job's outcome.
        /// </summary>
        void Sensors.Contracts.Jobs.SelfTest.ICallback.OnJobEnd(bool isSuccessful, string message, Sensors.Contracts.Jobs.SelfTest.Result result)
        {
            Callback?.OnSelfTestResult(result, true);
        }

        #region Private Methods

        private async Task<bool> IsSelfTestSupportedAsync()
        {
            // The lookup uses Parameters.FirmwareVersion together with the sensor type from
            // SensorInfo.
            return await SensorFeatureUtils.HasFeatureAsync(Parameters.SensorInfo.SensorTypeKey.SensorType, Parameters.FirmwareVersion, "SensorSelfTest");
        }

        #endregion

        #region Classes

        public class Parameter : Sensors.Contracts.Jobs.SelfTest.Parameter
        {

	        public Parameter() {}
        }

        public interface ICallback
        {
            void OnSelfTestResult(Sensors.Contracts.Jobs.SelfTest.Result result, bool isSupported);
        }

        #endregion
    }
}
