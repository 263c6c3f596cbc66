namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
	public static class ActivateBootloaderMode
	{
		public class Parameter : SdkJobParameterBase
		{

		}

		public interface ICallback : ISdkJobCallback
		{
			void OnJobEnd(bool isSuccessful, string message);
		}
	}
}
