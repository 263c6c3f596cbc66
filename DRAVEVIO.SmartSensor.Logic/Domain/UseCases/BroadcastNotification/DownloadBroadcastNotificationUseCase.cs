/*
 * Downloads the PDF for the first broadcast message in the stored user profile and saves it
 * locally. It reports progress through an ICallback. ExecuteAsync loads the profile, picks the
 * message and passes it to DownloadBroadcastNotificationFileAsync, which either reports a cancel
 * or calls the notification API. The API success handler replaces any previously saved file with
 * the new one, and the failure handler forwards the ApiError. The callback is held in a field so
 * these handlers can reach it, and a null callback is tolerated.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.BroadcastNotification
{
    public class DownloadBroadcastNotificationUseCase : IUseCase<object, DownloadBroadcastNotificationUseCase.ICallback>
    {
        private readonly UserProfileRepository _userProfileRepo;
        private readonly IApiInvoker _apiInvoker;

        /// <summary>
        /// Set by each ExecuteAsync call and read later by the API handlers. When it is null, no
        /// notifications are sent.
        /// </summary>
        private ICallback _callback;

        public DownloadBroadcastNotificationUseCase(IApiInvoker apiInvoker, UserProfileRepository userProfileRepository)
        {
            _apiInvoker = apiInvoker;
            _userProfileRepo = userProfileRepository;
        }

        /// <summary>
        /// Downloads the broadcast message file, for the latest broadcast message.
        /// </summary>
        /// <param name="_">A dummy parameter</param>
        /// <param name="callback">Callback object implementing ICallback interface</param>
        public async Task ExecuteAsync(object _, ICallback callback = null)
        {
            _callback = callback;

            var userProfile = await _userProfileRepo.GetUserProfileAsync();
            // The first list entry is the message to fetch. A null profile, a null list or an
            // empty list yields null, which ends in OnDownloadFileCancel.
            var broadcastMessage = userProfile?.BroadcastMessages?.FirstOrDefault();
            await DownloadBroadcastNotificationFileAsync(broadcastMessage);
        }

        private async Task DownloadBroadcastNotificationFileAsync(BroadcastMessageResponse broadcastMessage)
        {
            // Both an ID and a non-empty path are required. For example, a message with ID 7 but
            // an empty MessagePath is cancelled without any network call.
            if (broadcastMessage?.BroadcastMessageID != null && !string.IsNullOrEmpty(broadcastMessage?.MessagePath))
            {
                var broadcastMessageID = broadcastMessage.BroadcastMessageID.Value;

                _callback?.OnDownloadFileStart();

                await _apiInvoker.InvokeAsync(
                    NotificationApi.DownloadBroadcastPdf(broadcastMessage.MessagePath)
                    .OnSuccess(async pdfData =>
                    {
                        // Clearing before saving leaves only the new file stored, under the
                        // message ID captured before the call.
                        await BroadcastNotificationUtils.ClearBroadcastNotificationFilesAsync();
                        await BroadcastNotificationUtils.SaveBroadcastNotificationFileAsync(broadcastMessageID, pdfData);
                        _callback?.OnDownloadFileSuccess();
                    })
                    .OnFailure(OnDownloadFailToApiError));
            }
            else
            {
                _callback?.OnDownloadFileCancel();
            }
        }

        public void Stop() { }

        private void OnDownloadFailToApiError(ApiError error)
        {
            _callback?.OnDownloadFileFail(error);
        }

        /// <summary>
        /// Callers get either OnDownloadFileCancel alone, or OnDownloadFileStart followed by
        /// OnDownloadFileSuccess or OnDownloadFileFail.
        /// </summary>
        public interface ICallback
        {
            void OnDownloadFileStart();
            void OnDownloadFileCancel();
            void OnDownloadFileSuccess();
            void OnDownloadFileFail(ApiError error);
        }
    }
}
