/*
 * Declares the disconnect job contract, with no parameters beyond the shared base and a callback
 * that reports success and a message.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
	public static class Disconnect
	{
		public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

		public class Parameter : SdkJobParameterBase
		{

		}

		public interface ICallback : ISdkJobCallback
		{
			void OnJobEnd(bool isSuccessful, string message);
		}
	}
}
