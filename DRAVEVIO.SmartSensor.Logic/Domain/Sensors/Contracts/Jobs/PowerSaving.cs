/*
 * Declares the power-saving job contract. The parameter carries a power-saving configuration and a
 * UTC offset, and the callback reports only success and a message.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
	public static class PowerSaving
	{
		public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

		public class Parameter : SdkJobParameterBase
		{
            public int UtcOffset { get; set; }

            public PowerSavingConfig PowerSavingConfig { get; set; }
		}

        public interface ICallback : ISdkJobCallback
		{
			void OnJobEnd(bool isSuccessful, string message);
		}
	}
}
