using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Logs a maintenance event for the asset once the user confirms it.
    /// </summary>
    public class AddEventUseCase : IUseCase<AddEventUseCase.Parameter, AddEventUseCase.ICallback>
    {
        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        public interface ICallback
        {
            void OnAddEventSuccess(EventLogResponse response);
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _sessionStore;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly EventRepository _eventRepository;

        public AddEventUseCase(IApiInvoker apiInvoker, ISessionStore sessionStore, IPopupManager popup, ILocalization localization, EventRepository eventRepository)
        {
            _apiInvoker = apiInvoker;
            _sessionStore = sessionStore;
            _popup = popup;
            _localization = localization;
            _eventRepository = eventRepository;
        }

        public async Task ExecuteAsync(Parameter parameter, ICallback callback)
        {
            // The same localized text is the dialog body and the logged event description, so the
            // stored event says exactly what the user confirmed.
            var description = _localization.GetString("Text_MaintenanceEvent");
            await _popup.ShowMessageAsync(_localization.GetString("Title_AddEvent"), description,
                _localization.GetString("Button_Cancel"), _localization.GetString("Button_OK"), async result =>
                {
                    // Only OK logs the event. Cancel or any other result ends here without a
                    // request.
                    if (result == DialogResult.Ok)
                        await AddEventAsync(parameter.Asset, description, callback);
                });
        }

        private async Task AddEventAsync(AssetExtendedResponse asset, string description, ICallback callback)
        {
            // The event is built locally before posting. The creator ID falls back to 0 when there
            // is no auth session.
            var eventLog = new EventLogResponse
            {
                AssetID = asset.AssetID,
                AssetName = asset.AssetName,
                EventTypeID = EventLogType.Maintenance,
                EventDescription = description,
                EventLogCreatedOn = DateTime.UtcNow,
                EventLogCreatedByUserID = _sessionStore.AuthSession?.UserId ?? 0,
                EventLogCreatedByUserName = _sessionStore.EmailAddress,
                Comments = new List<EventLogCommentResponse>()
            };

            await _popup.ShowProgressAsync();
            await _apiInvoker.InvokeAsync(EventLogApi.AddEvent(eventLog, asset.UniqueID)
                .OnSuccess(async response =>
                {
                    // When the server returns no body, the locally built event is stored and
                    // passed on instead, so the repository and the callback never get null here.
                    response = response ?? eventLog;
                    await _eventRepository.PutAsync(response);
                    callback?.OnAddEventSuccess(response);
                })
                .OnFailure(async apiError =>
                {
                    await _popup.ShowMessageAsync(null, apiError.Message ?? _localization.GetString("Error_Common"));
                }));
            // Hides the progress shown before the request, after whichever handler ran.
            await _popup.HideProgressAsync();
        }

        public void Stop()
        {
        }
    }
}
