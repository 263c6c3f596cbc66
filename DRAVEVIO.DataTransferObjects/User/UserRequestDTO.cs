/*
 * User details to send: GIS number, first and last names and the UserRegistrationType; no member
 * is marked Required.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserRequestDTO: BaseDTO
    {
        public string GISNumber { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public UserRegistrationType userRegistrationType { get; set; }       
    }
}
