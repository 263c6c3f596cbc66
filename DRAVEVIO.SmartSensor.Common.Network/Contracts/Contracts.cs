using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.SmartSensor.Common.Network.Contracts
{
    public delegate void OnFailure(ApiError error);

    public delegate void SessionChangeEventHandler(LoginResponse session);

    public delegate void NetworkAvailableEventHandler();

    /// <summary>
    /// A prepared call to the cloud with its result handlers; run it through IApiInvoker.
    /// </summary>
    public interface IApiCall<T>
    {
        IApiCall<T> OnSuccess(Action<T> onSuccess);

        IApiCall<T> OnSuccess(Func<T, Task> onSuccess);

        IApiCall<T> OnFailure(OnFailure onFailure);

        IApiCall<T> OnFailure(Func<ApiError, Task> onFailure);

        IApiCall<T> OnFailureHandled(OnFailure onFailureHandled);
    }

    public static class ApiCallExtensions
    {
        /// <summary>Lets a caller name the result type: OnSuccess&lt;List&lt;PlantResponse&gt;&gt;(...).</summary>
        public static IApiCall<T> OnSuccess<T>(this IApiCall<T> apiCall, Action<T> onSuccess) => apiCall.OnSuccess(onSuccess);
    }

    public interface IApiInvoker
    {
        Task InvokeAsync<T>(IApiCall<T> apiCall);

        /// <summary>
        /// A registered handler that returns true for a failure stops the call's own failure
        /// handlers from running.
        /// </summary>
        void AddApiErrorHandler(IApiErrorHandler handler);

        void RemoveApiErrorHandler(IApiErrorHandler handler);

        void SetChangeLogListener(IChangeLogListener listener);
    }

    public interface IApiErrorHandler
    {
        /// <returns>true when the error was handled and the call's own failure handlers must not run</returns>
        bool OnApiCallFailure(ApiCall apiCall, ApiError apiError);
    }

    public interface IChangeLogListener
    {
        void OnChangeLog(ChangeLog changeLog);
    }

    public interface ISessionStore
    {
        LoginResponse AuthSession { get; set; }

        string OidcToken { get; set; }

        string EmailAddress { get; set; }

        string DeviceUid { get; set; }

        string ClientId { get; set; }

        void ClearSession();

        event SessionChangeEventHandler OnSessionChanged;
    }

    public interface IConnectivityManager
    {
        bool IsNetworkAvailable();

        void SetNetworkAvailableListener(NetworkAvailableEventHandler callback);
    }

    public interface INetworkLogger
    {
        /// <summary>
        /// Only the message is required: the level defaults to Information, and className and
        /// methodName default to null.
        /// </summary>
        void Log(string message, LogLevel logLevel = LogLevel.Information, string className = null, string methodName = null);
    }

    public interface INetworkHandler
    {
        /// <summary>Base address of the cloud API.</summary>
        string ApiUrl { get; }

        string GetErrorMessage(Exception exception, ApiErrorCode errorCode);
    }
}
