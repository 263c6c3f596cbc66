/*
 * Declares the purge job contract, which can be stopped mid-run through StopPurge; the end call
 * carries an isStopped flag beside the success flag.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
	public static class Purge
	{
		public interface ISdkJob : ISdkJob<Parameter, ICallback>
		{
			void StopPurge();
		}

		public class Parameter : SdkJobParameterBase
		{

		}

		public interface ICallback : ISdkJobCallback
		{
			void OnStatusChanged(string status);
			void OnJobEnd(bool isSuccessful, bool isStopped, string message);
		}
	}
}
