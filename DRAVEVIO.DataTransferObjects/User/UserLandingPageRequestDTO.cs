/*
 * Adds nothing to its base; sends a landing page name and ID.
 */
namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserLandingPageRequestDTO: UserLandingPageBaseDTO
    {
    }
}
