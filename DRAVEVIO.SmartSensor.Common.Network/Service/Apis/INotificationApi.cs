using System.Threading.Tasks;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    ///  Boradcast Notification APIs
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface INotificationApi
    {
        /// <summary>
        /// Deletes the User Broadcast Message, broadcastMessageID and userIds
        /// </summary>
        [Delete("/Notification/User/Broadcast/{id}")]
        Task DeleteUserBroadcastNotificationAsync([AliasAs("id")]int broadcastMessageID, [Body] int[] userIDs);
    }
}
