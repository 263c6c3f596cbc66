/*
 * Either dismisses an event log entry or posts a comment on it, then mirrors the change into the
 * local event repository. ExecuteAsync stores the parameters and callback in fields that the
 * private steps read. It shows progress, picks the dismiss or comment path from IsDismissEnabled,
 * and hides progress afterwards. A successful server call invokes the callback, appends a locally
 * built copy of any non-empty comment to the event, and saves the event. Server failures and an
 * empty comment only show a localized error popup.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using Autofac;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class EventLogCommentOrDismissUseCase : IUseCase<EventLogCommentOrDismissUseCase.Parameters, EventLogCommentOrDismissUseCase.Callback>
    {
        public delegate void Callback();

        public class Parameters
        {
            public EventLogResponse EventLog { get; set; }
            public EventLogCommentRequest EventLogComment { get; set; }
            public bool IsDismissEnabled { get; set; }
            public EventClosingReason? ClosingReason { get; set; }
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _sessionStore;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;

        private readonly EventRepository _eventRepository;

        /// <summary>
        /// Shared between ExecuteAsync and the private helpers; a new call overwrites values that a
        /// running call still reads.
        /// </summary>
        private Parameters _parameters;
        private Callback _callback;

        public EventLogCommentOrDismissUseCase(IApiInvoker apiInvoker,
            ISessionStore sessionStore,
            IPopupManager popup,
            ILocalization localization,
            EventRepository eventRepository)
        {
            _apiInvoker = apiInvoker;
            _sessionStore = sessionStore;
            _popup = popup;
            _localization = localization;
            _eventRepository = eventRepository;
        }

        public async Task ExecuteAsync(Parameters parameters, Callback callback = null)
        {
            _parameters = parameters;
            _callback = callback;
            // Without both an event and a comment request nothing happens: no progress, no error
            // and no callback.
            if (parameters?.EventLog != null && parameters?.EventLogComment != null)
            {
                await _popup.ShowProgressAsync();
                // Dismissing does not require comment text; commenting does.
                if (parameters.IsDismissEnabled)
                {
                    await DismissEventLogAsync();
                }
                else
                {
                    if (!string.IsNullOrEmpty(parameters.EventLogComment.Comment))
                    {
                        await CommentEventLogAsync();
                    }
                    else
                    {
                        ShowError("Error_EnterComment");
                    }
                }

                await _popup.HideProgressAsync();
            }
        }

        public void Stop()
        {
        }


        private async Task DismissEventLogAsync()
        {
            var dismissRequest = new EventLogListUpdateRequest
            {
                EventLogIDList = _parameters.EventLog.EventLogIDList,
                Comment = _parameters.EventLogComment.Comment,
                ClosingReason = _parameters.ClosingReason
            };

            await _apiInvoker.InvokeAsync(EventLogApi.DismissEventLog(dismissRequest)
                .OnSuccess(async response =>
                {
                    // The local copy is marked closed only once the server has accepted the
                    // dismissal.
                    _parameters.EventLog.IsClosed = true;
                    await FinishWithSuccessAsync();
                })
                .OnFailure(apiError =>
                {
                    ShowError("Error_Common");
                }));
        }

        private async Task CommentEventLogAsync()
        {
            await _apiInvoker.InvokeAsync(EventLogApi.PostComment(_parameters.EventLogComment)
                .OnSuccess(async response =>
                {
                    await FinishWithSuccessAsync();
                })
                .OnFailure(apiError =>
                {
                    ShowError("Error_Common");
                }));
        }

        private async Task FinishWithSuccessAsync()
        {
            // The callback runs before the comment is added and the event is saved, so it has
            // already fired if the repository write later fails.
            _callback?.Invoke();

            if (!string.IsNullOrEmpty(_parameters.EventLogComment?.Comment))
            {
                var comment = BuildComment();
                // Built from local data (current local time, session user ID and email) rather
                // than from the server response.
                _parameters.EventLog.Comments.Add(comment);
            }

            await _eventRepository.PutAsync(_parameters.EventLog);
        }

        private EventLogCommentResponse BuildComment()
        {
            return new EventLogCommentResponse
            {
                Comment = _parameters.EventLogComment.Comment,
                TimeStamp = DateTime.Now,
                UserId = _sessionStore.AuthSession.UserId,
                UserName = _sessionStore.EmailAddress
            };
        }

        private void ShowError(string errorLocalizationKey)
        {
            // The returned task is not awaited, so ExecuteAsync goes on to hide progress right
            // away.
            _popup?.ShowMessageAsync(null, _localization?.GetString(errorLocalizationKey), null, _localization?.GetString("Button_OK"));
        }
    }
}
