/*
 * Declares the nameplate read job contract. OnEnd returns the nameplate and firmware version, with
 * a separate noNameplateSet flag alongside isSuccessful.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
	public static class ReadNameplate
	{
		public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

		public class Parameter : SdkJobParameterBase
		{
		}

		public class Result
		{
            public NameplateData Nameplate { get; set; }

            public string FirmwareVersion { get; set; }
        }

		public interface ICallback : ISdkJobCallback
		{
			void OnStatusChanged(string status);

			void OnEnd(bool isSuccessful, bool noNameplateSet, string message, Result result);
		}
	}
}
