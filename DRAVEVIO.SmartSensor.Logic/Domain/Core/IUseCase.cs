using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Core
{
    /// <summary>
    /// Every use case shape shares Stop, so a caller can stop one without knowing its parameters,
    /// as AppLogic does on sleep.
    /// </summary>
    public interface IUseCaseBase
    {
        void Stop();
    }

    public interface IUseCase : IUseCaseBase
    {
        Task ExecuteAsync();
    }

    public interface IUseCase<TParameter> : IUseCaseBase
    {
        Task ExecuteAsync(TParameter parameter);
    }

    public interface IUseCase<TParameter, TCallback> : IUseCaseBase
    {
        Task ExecuteAsync(TParameter parameter, TCallback callback);
    }

    public interface IUseCase<TParameter, TResult, TCallback> : IUseCaseBase
    {
        Task<TResult> ExecuteAsync(TParameter parameter, TCallback callback);
    }
}
