using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// The types of user requests.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum UserRequestType
    {
        /// <summary>
        /// As a user group admin I invite a user and invitation request will be sent to that user.
        /// </summary>
        UserGroupInvitation = 1,

        /// <summary>
        /// As a user group admin I remove a user.
        /// </summary>
        UserRemove = 2,

        /// <summary>
        /// As a user group admin I request a voucher from the partner.
        /// </summary>
        VoucherRequest = 3
    }
}
