/*
 * Declares the bootloader-mode job contract: an empty parameter, a callback ending with success
 * and message, and a job that also looks up devices by id.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
	public static class ActivateBootloaderMode
	{
		public interface ISdkJob : ISdkJob<Parameter, ICallback> { DRAVEVIO.Connectivity.SDK.Core.Model.Device GetDevice(string deviceId); }

		public class Parameter : SdkJobParameterBase
		{

		}

		public interface ICallback : ISdkJobCallback
		{
			void OnJobEnd(bool isSuccessful, string message);
		}
	}
}
