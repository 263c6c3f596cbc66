/*
 * Declares the network-configuration job contract; OnEnd reports success, a commissioned flag and
 * a message.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
	public static class SetNetworkConfiguration
	{
		public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

		public class Parameter : SdkJobParameterBase
		{

		}

		public interface ICallback : ISdkJobCallback
		{
			void OnEnd(bool isSuccessful, bool isCommissioned, string message);
		}
	}
}
