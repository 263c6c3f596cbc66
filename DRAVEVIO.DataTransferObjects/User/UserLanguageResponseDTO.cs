/*
 * Returns a language code with its language name.
 */
namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserLanguageResponseDTO : LanguageBaseDTO
    {
        public string languageName { get; set; }
    }
}
