/*
 * Declares the self-test job contract. The parameter chooses whether to trigger a new test and
 * carries a firmware version, and the end call returns the self-test feature.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
	public static class SelfTest
	{
		public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

		public class Parameter : SdkJobParameterBase
		{
            public bool TriggerNewTest { get; set; }

            public string FirmwareVersion { get; set; }
		}

		public class Result
		{
			public SensorFeatureRequest SelfTestFeature { get; set; }
		}

		public interface ICallback : ISdkJobCallback
		{
			void OnJobEnd(bool isSuccessful, string message, Result result);
		}
	}
}
