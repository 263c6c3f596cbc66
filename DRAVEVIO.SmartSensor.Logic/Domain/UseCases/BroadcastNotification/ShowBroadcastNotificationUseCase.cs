/*
 * Shows the locally stored broadcast PDF for the first message in the user profile. When the user
 * confirms, it dismisses that message on the server and locally. ExecuteAsync loads the profile
 * into a field and, if the message has an ID, starts ShowBroadcastNotification without awaiting
 * it, so ExecuteAsync can return before the popup appears. The PDF is read through
 * BroadcastNotificationUtils under the message ID, the same store
 * DownloadBroadcastNotificationUseCase writes to. Confirming with Ok triggers
 * DeleteUserBroadcastMessage, which edits the profile kept from ExecuteAsync.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.BroadcastNotification
{
    public class ShowBroadcastNotificationUseCase : IUseCase<ShowBroadcastNotificationUseCase.Parameter>
    {
        private readonly UserProfileRepository _userProfileRepo;
        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;

        private Parameter _parameter;
        /// <summary>
        /// Kept so the delete success handler can edit and save the same profile object the message
        /// was taken from.
        /// </summary>
        private UserProfileResponse _userProfile;

        public ShowBroadcastNotificationUseCase(IApiInvoker apiInvoker, IPopupManager popup, UserProfileRepository userProfileRepository)
        {
            _userProfileRepo = userProfileRepository;
            _apiInvoker = apiInvoker;
            _popup = popup;
        }

        /// <summary>
        /// Shows the broadcast notification, for the latest broadcast message.
        /// </summary>
        /// <param name="parameter">Contains the user ID, for whom the broadcast message is dismissed on the server when the user confirms the dialog.</param>
        public async Task ExecuteAsync(Parameter parameter)
        {
            _parameter = parameter;

            _userProfile = await _userProfileRepo.GetUserProfileAsync();
            var broadcastMessage = _userProfile?.BroadcastMessages?.FirstOrDefault();
            if (broadcastMessage?.BroadcastMessageID != null)
                ShowBroadcastNotification(broadcastMessage);
        }

        private async void ShowBroadcastNotification(BroadcastMessageResponse broadcastMessage)
        {
            int broadcastMessageID = broadcastMessage.BroadcastMessageID.Value;
            var pdfData = await BroadcastNotificationUtils.GetBroadcastNotificationFileDataAsync(broadcastMessageID);
            // A missing or empty file, such as when no download has finished yet, means no popup
            // is shown.
            if (pdfData?.Any() == true)
            {
                await _popup.ShowBroadcastNotificationPopupAsync(pdfData, result =>
                {
                    if (result == DialogResult.Ok)
                    {
                        DeleteUserBroadcastMessage(broadcastMessage);
                    }
                });
            }
        }

        private async void DeleteUserBroadcastMessage(BroadcastMessageResponse broadcastMessage)
        {
            // Without a user ID the dialog closes but nothing is dismissed, so the same message is
            // shown again on the next run.
            if (_parameter.UserID != null)
            {
                int userID = _parameter.UserID.Value;
                int broadcastMessageID = broadcastMessage.BroadcastMessageID.Value;
                await _popup.ShowProgressAsync();
                await _apiInvoker.InvokeAsync(
                    NotificationApi.DeleteUserBroadcastNotification(broadcastMessageID, userID)
                    .OnSuccess(async result =>
                    {
                        await BroadcastNotificationUtils.ClearBroadcastNotificationFilesAsync();
                        // Once the message is removed from the list, FirstOrDefault on the next
                        // run picks the following message, if there is one.
                        _userProfile.BroadcastMessages.Remove(broadcastMessage);
                        await _userProfileRepo.PutAfterCleanAsync(_userProfile);
                    })
                    );
                await _popup.HideProgressAsync();
            }
        }

        public void Stop() { }

        public class Parameter
        {
            public int? UserID { get; set; }
        }
    }

}
