using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.DataTransferObjects.UserGroup;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Organization
{
    /// <summary> 
    /// Class <c>OrganizationUserGroupWithUsersResponseDTO</c> models the organization controller user group with users response model attributes.
    /// Inherits from BaseDTO
    /// </summary>
    public class OrganizationUserGroupWithUsersResponseDTO : BaseDTO
    {
        /// <summary>
        /// organizationId
        /// </summary>
        public int organizationID { get; set; }

        /// <summary>
        /// user group details
        /// </summary>
        public UserGroupResponseDTO userGroup { get; set; }

        /// <summary>
        /// users list
        /// </summary>
        public IList<UserResponseDTO> users { get; set; }
    }
}
