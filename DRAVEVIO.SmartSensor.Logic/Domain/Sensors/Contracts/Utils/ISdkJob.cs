using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    /// <summary>
    /// A sensor job run over the SDK (resolved per sensor type by the use cases).
    /// </summary>
    public interface ISdkJob : IDisposable
    {
        /// <summary>
        /// Untyped entry point for callers that resolve the job per sensor type without knowing its
        /// parameter and callback types.
        /// </summary>
        Task ExecuteAsync(object parameter, object callback = null);

        Task CancelAsync();
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public interface ISdkJob<TParameter, TCallback> : Utils.ISdkJob
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        /// <summary>
        /// The callback defaults to null, so the jobs report through Callback?. and run without
        /// one.
        /// </summary>
        Task ExecuteAsync(TParameter parameter, TCallback callback = default);
    }

    public interface ISdkJobCallback
    {
        /// <summary>
        /// Shared by every job callback, so authentication errors and failed steps are reported the
        /// same way for all jobs.
        /// </summary>
        void OnAuthError();

        void OnAidGenerated(string aid);

        void OnStepFail(string stepKey, Exception exception);
    }
}
