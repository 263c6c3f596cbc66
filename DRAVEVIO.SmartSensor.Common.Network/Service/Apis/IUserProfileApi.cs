using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.User;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// User Profile management
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IUserProfileApi
    {
        /// <summary>
        /// Fetch user profile asynchronous.
        /// </summary>
        [Get("/UserProfile")]
        Task<UserProfileResponseDTO> GetUserProfileAsync();

        /// <summary>
        /// Sets the default measurementUnit standard (based on user's locale)
        /// </summary>
        [Post("/UserProfile")]
        Task SetPreferredUnitStandardAsync([AliasAs("standard")] MeasurementUnitStandard standard);

        /// <summary>
        /// Updates the user profile by its respsective email.
        /// </summary>
        /// <param name="requestDto">The request dto.</param>
        [Put("/UserProfile")]
        Task UpdateUserProfileAsync(UserProfileRequestDTO requestDto);
    }
}
