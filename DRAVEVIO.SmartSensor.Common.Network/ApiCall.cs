using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;

namespace DRAVEVIO.SmartSensor.Common.Network
{
    /// <summary>
    /// A call to the cloud as the ApiInvoker and the error handlers see it.
    /// </summary>
    public abstract class ApiCall
    {
        protected ApiCall(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>Change to replay by the sync engine when the call cannot reach the cloud now; null for plain calls.</summary>
        public ChangeLog ChangeLog { get; internal set; }

        /// <summary>
        /// With a ChangeLog set, the invoker queues the call for sync and never sends it, even when
        /// online.
        /// </summary>
        public bool PreventSync { get; internal set; }

        /// <summary>
        /// With a ChangeLog, an offline call that requires network fails with
        /// NetworkUnavailableException instead of being queued.
        /// </summary>
        public bool RequireNetwork { get; internal set; }

        public bool RemovePendingPasskeyChangeLog { get; internal set; }

        /// <summary>
        /// With a ChangeLog, a failing call is queued again and reported as a success instead of a
        /// failure.
        /// </summary>
        public bool IsBackgroundSync { get; internal set; }
    }

    public class ApiCall<T> : ApiCall, IApiCall<T>
    {
        private readonly List<Func<T, Task>> _onSuccess = new List<Func<T, Task>>();
        private readonly List<Func<ApiError, Task>> _onFailure = new List<Func<ApiError, Task>>();
        private readonly List<OnFailure> _onFailureHandled = new List<OnFailure>();

        public ApiCall(Func<Task<T>> call, string name) : base(name)
        {
            Call = call;
        }

        internal Func<Task<T>> Call { get; }

        /// <summary>
        /// Passed to success handlers when the call is queued instead of sent; default(T) when
        /// never set.
        /// </summary>
        internal T OfflineResponse { get; set; }

        public IApiCall<T> OnSuccess(Action<T> onSuccess)
        {
            return OnSuccess(response =>
            {
                onSuccess(response);
                return Task.CompletedTask;
            });
        }

        public IApiCall<T> OnSuccess(Func<T, Task> onSuccess)
        {
            _onSuccess.Add(onSuccess);
            return this;
        }

        public IApiCall<T> OnFailure(OnFailure onFailure)
        {
            return OnFailure(error =>
            {
                onFailure(error);
                return Task.CompletedTask;
            });
        }

        public IApiCall<T> OnFailure(Func<ApiError, Task> onFailure)
        {
            _onFailure.Add(onFailure);
            return this;
        }

        /// <summary>
        /// These handlers run instead of the OnFailure handlers when an error handler claims the
        /// error.
        /// </summary>
        public IApiCall<T> OnFailureHandled(OnFailure onFailureHandled)
        {
            _onFailureHandled.Add(onFailureHandled);
            return this;
        }

        /// <summary>
        /// Handlers are awaited one at a time in registration order; a throwing handler skips the
        /// rest.
        /// </summary>
        internal async Task SucceedAsync(T response)
        {
            foreach (var handler in _onSuccess)
                await handler(response);
        }

        internal async Task FailAsync(ApiError error, bool handled)
        {
            if (handled)
            {
                _onFailureHandled.ForEach(handler => handler(error));
                return;
            }

            foreach (var handler in _onFailure)
                await handler(error);
        }
    }
}
