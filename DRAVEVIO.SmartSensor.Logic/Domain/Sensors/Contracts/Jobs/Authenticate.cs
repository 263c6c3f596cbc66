/*
 * Declares the authentication job contract: the parameter adds a passkey string, and the callback
 * reports only final success and a message.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
	public static class Authenticate
	{
		public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

		public class Parameter : SdkJobParameterBase
		{
			public string Passkey { get; set; }
		}

		public interface ICallback : ISdkJobCallback
		{
			void OnJobEnd(bool isSuccessful, string message);
		}
	}
}
