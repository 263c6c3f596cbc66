/*
 * Declares the contract for a stepwise measurement job. The parameter carries the asset. The
 * callback streams state, temperature and battery readings while the job runs, and the end call
 * delivers measurement data together with a raw-data request.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class AdvancedMeasurement
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
            /// <summary>
            /// Called by the owner while the job is running, so this contract is steered during the
            /// run and not only started and awaited.
            /// </summary>
            void GoNextState();
        }

        public class Parameter : SdkJobParameterBase
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        public class Result
        {
            public MeasurementData MeasurementData { get; set; }

            public TimeBasedKPIRequest RawDataRequest { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnStateRead(HandHeldSensorState state);

            void OnTemperatureRead(ObjectTemperature temperature);

            /// <summary>
            /// Battery level arrives as a single byte.
            /// </summary>
            void OnBatteryPercentageRead(byte batteryPercentage);

            void OnJobEnd(bool isSuccessful, string message, Result result);
        }
    }
}
