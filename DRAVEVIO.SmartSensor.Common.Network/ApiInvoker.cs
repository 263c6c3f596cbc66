using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Network.Utils;
using Microsoft.Extensions.Logging;
using Manager = DRAVEVIO.SmartSensor.Common.Network.NetworkManager.NetworkManager;

namespace DRAVEVIO.SmartSensor.Common.Network
{
    /// <summary>
    /// Runs api calls: queues syncable calls that cannot reach the cloud for the sync engine,
    /// turns failures into ApiErrors and lets the registered error handlers take them first.
    /// </summary>
    public class ApiInvoker : IApiInvoker
    {
        private readonly List<IApiErrorHandler> _errorHandlers = new List<IApiErrorHandler>();
        private IChangeLogListener _changeLogListener;

        /// <summary>
        /// Only ApiCall&lt;T&gt; instances are accepted; any other IApiCall&lt;T&gt; implementation
        /// fails this cast.
        /// </summary>
        public async Task InvokeAsync<T>(IApiCall<T> apiCall)
        {
            var call = (ApiCall<T>)apiCall;
            // When no connectivity service is set, the network counts as available.
            bool isNetworkAvailable = Manager.Connectivity?.IsNetworkAvailable() ?? true;

            // A syncable call skips the network when sync is prevented, or when offline and the
            // call does not require network.
            if (call.ChangeLog != null && (call.PreventSync || (!isNetworkAvailable && !call.RequireNetwork)))
            {
                await QueueAsync(call);
                return;
            }

            T response;
            try
            {
                // Thrown inside the try so that an offline call takes the normal failure path.
                if (!isNetworkAvailable)
                    throw new NetworkUnavailableException();
                response = await call.Call();
            }
            catch (Exception ex)
            {
                // A background sync keeps the change queued instead of failing it.
                if (call.ChangeLog != null && call.IsBackgroundSync)
                    await QueueAsync(call);
                else
                    await FailAsync(call, ErrorUtils.CreateApiError(ex));
                return;
            }

            // This sits outside the try, so a throwing success handler reaches the caller and not
            // the failure handlers.
            await call.SucceedAsync(response);
        }

        public void AddApiErrorHandler(IApiErrorHandler handler)
        {
            lock (_errorHandlers)
                _errorHandlers.Add(handler);
        }

        public void RemoveApiErrorHandler(IApiErrorHandler handler)
        {
            lock (_errorHandlers)
                _errorHandlers.Remove(handler);
        }

        public void SetChangeLogListener(IChangeLogListener listener)
        {
            _changeLogListener = listener;
        }

        private async Task QueueAsync<T>(ApiCall<T> call)
        {
            _changeLogListener?.OnChangeLog(call.ChangeLog);
            await call.SucceedAsync(call.OfflineResponse);
        }

        private async Task FailAsync<T>(ApiCall<T> call, ApiError error)
        {
            Manager.Logger?.Log($"Api call {call.Name} failed: {error.ErrorCode} {error.Message}", LogLevel.Warning, nameof(ApiInvoker));

            // The stored session is dropped on Unauthorized or SessionExpired, before the error
            // handlers run.
            if ((error.ErrorCode == ApiErrorCode.Unauthorized || error.ErrorCode == ApiErrorCode.SessionExpired) && Manager.SessionStore != null)
                Manager.SessionStore.AuthSession = null;

            IApiErrorHandler[] handlers;
            // A snapshot is taken under the lock so that handlers run without holding it.
            lock (_errorHandlers)
                handlers = _errorHandlers.ToArray();

            // Any stops at the first handler that returns true; later handlers are not asked.
            bool handled = handlers.Any(handler => handler.OnApiCallFailure(call, error));
            await call.FailAsync(error, handled);
        }
    }
}
