/*
 * Sends a support request for an event log comment and, on success, records that comment locally
 * on the event log. ExecuteAsync checks its parameters, wraps the work in a progress indicator,
 * and either shows a validation error or calls RequestSupportAsync. The API success handler
 * appends a prefixed comment built from session data, saves the event log through EventRepository,
 * invokes the callback and shows a confirmation. The failure handler shows a generic error.
 * Parameters and callback are stored in fields so these handlers can use them.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Event
{
    public class EventLogRequestSupportUseCase : IUseCase<EventLogRequestSupportUseCase.Parameters, EventLogRequestSupportUseCase.Callback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _sessionStore;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly EventRepository _eventRepository;
       
        private Parameters _parameters;
        private Callback _callback;

        public EventLogRequestSupportUseCase(IApiInvoker apiInvoker, ISessionStore sessionStore, IPopupManager popup, ILocalization localization, EventRepository eventRepository)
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

            // If EventLog or EventLogComment is missing, the call does nothing at all: no
            // progress, no message and no callback.
            if (parameters?.EventLog != null && parameters?.EventLogComment != null)
            {
                await _popup.ShowProgressAsync();
                // A null or empty comment text never reaches the API.
                if (!string.IsNullOrEmpty(parameters.EventLogComment.Comment))
                {
                    await RequestSupportAsync();
                }
                else
                {
                    ShowError("Error_EnterComment");
                }
                await _popup.HideProgressAsync();
            }
        }
      
        public void Stop() { }
                     
        private async Task RequestSupportAsync()
        {           
           await _apiInvoker.InvokeAsync(EventLogApi.RequestSupport(_parameters.EventLogComment)
                    .OnSuccess(async response =>
                    {
                        await FinishWithSuccessAsync();
                        ShowSuccess();
                    })
                    .OnFailure(apiError => { ShowError("Error_Common"); }));
        }
        
        private async Task FinishWithSuccessAsync()
        {
            var comment = BuildComment();
            // If _localization is null, the prefix is null, and C# concatenation then yields the
            // comment text unchanged. Otherwise the localized prefix is placed directly before the
            // user's text.
            comment.Comment = _localization?.GetString("CommentPrefix_RequestSupport") + comment.Comment;
            // The comment is added to the EventLog object the caller passed in, so the caller sees
            // it on that object as well.
            _parameters.EventLog.Comments.Add(comment);
            // we want to ignore status update from server for the moment   
            await _eventRepository.PutAsync(_parameters.EventLog);

            // Runs before the success message appears, because ShowSuccess is called only after
            // this method completes.
            _callback?.Invoke();
        }

        private EventLogCommentResponse BuildComment() {
            return new EventLogCommentResponse
            {
                Comment = _parameters.EventLogComment.Comment,
                TimeStamp = System.DateTime.Now,
                UserId = _sessionStore.AuthSession.UserId,
                UserName = _sessionStore.EmailAddress,
            };
        }

        private void ShowError(string errorLocalizationKey)
        {
            // The message box call is not awaited, so ExecuteAsync goes on to hide the progress
            // indicator without waiting for the dialog to close.
            _popup?.ShowMessageAsync(null, _localization?.GetString(errorLocalizationKey), null, _localization?.GetString("Button_OK"));
        }

        private void ShowSuccess()
        {
            _popup?.ShowMessageAsync( _localization?.GetString("Title_RequestSupport_Sent"), _localization?.GetString("Message_RequestSupport"), null, _localization?.GetString("Button_OK"));
        }

        #region SubClasses
        public class Parameters
        {
            public EventLogResponse EventLog { get; set; }
            public EventLogCommentRequest EventLogComment{ get; set; }  
        }

        /// <summary>
        /// Parameterless delegate, raised only after the new comment has been saved to the
        /// repository.
        /// </summary>
        public delegate void Callback();
        #endregion
    }
}
