using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.User;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// User and organization management
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IUserApi
    {
        /// <summary>
        /// Joins the organization via name asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        [Put("/User/Organization")]
        Task<UserOrganizationResponseDTO> JoinOrganizationViaNameAsync([Body]UserOrganizationRequestDTO request);

        /// <summary>
        /// Creates the organization asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        [Post("/User/Organization")]
        Task<UserOrganizationResponseDTO> CreateOrganizationAsync([Body]UserOrganizationRequestDTO request);

        /// <summary>
        /// Joins the organization via email asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        [Post("/User/OrganizationReference")]
        Task<UserOrganizationResponseDTO> JoinOrganizationViaEmailAsync([Body] UserOrganizationReferenceRequestDTO request);

        /// <summary>
        /// Joins the private organization asynchronous.
        /// </summary>
        [Post("/User/PrivateOrganization")]
        Task<UserOrganizationResponseDTO> JoinPrivateOrganizationAsync();

        /// <summary>
        /// Converts the private organization asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        [Put("/User/PrivateOrganization")]
        Task<UserOrganizationResponseDTO> ConvertPrivateOrganizationAsync([Body] UserOrganizationRequestDTO request);

        /// <summary>
        /// Deletes the user from joined organization as well it converts its most recent joined public organization to private organization.
        /// </summary>
        [Delete("/User/Organization")]
        Task DeleteUserFromOrganizationAsync();

        /// <summary>
        /// Fetch organizations from user history.
        /// </summary>
        [Get("/User/OrganizationHistory")]
        Task<List<UserOrganizationResponseDTO>> GetOrganizationHistoryAsync();

        /// <summary>
        /// Deletes service user account asynchronous.
        /// </summary>
        [Post("/User/Delete")]
        Task DeleteAccountAsync();

        /// <summary>
        /// Gets the user details by its username email address.
        /// </summary>
        [Get("/User")]
        Task<UserResponseDTO> GetUserAsync(string userName);       
    }
}
