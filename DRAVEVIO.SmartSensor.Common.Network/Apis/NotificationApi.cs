/*
 * Wraps notification calls as IApiCall objects: one deletes a broadcast message for a user through
 * the service, the other downloads a PDF's bytes from blob storage.
 */
using System;
using AutoMapper;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Utils;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    /// <summary>
    /// Responsible for the notification api calls.
    /// </summary>
    public class NotificationApi : BaseApi<INotificationApi>
    {
        public static IApiCall<bool> DeleteUserBroadcastNotification(int broadcastMessageID, int userID)
        {
            return CreateApiCall(async () =>
            {
                // The service takes an array of user ids, so the single id is wrapped in a
                // one-element array.
                await Api.DeleteUserBroadcastNotificationAsync(broadcastMessageID, new[] { userID });
                return true;
            });
        }

        public static IApiCall<byte[]> DownloadBroadcastPdf(string blobUrl)
        {
            return CreateApiCall(async () =>
            {
                // This call skips the service and Map, returning the raw bytes from the
                // AzureBlobAccessor singleton.
                return await AzureBlobAccessor.Instance.GetFileAsync(blobUrl);
            });
        }

        protected override Profile ProvideMapProfile()
        {
            return new NotificationApiProfile();
        }
    }

    internal class NotificationApiProfile : Profile
    {
        public NotificationApiProfile()
        {
        }
    }

}
