/*
 * Marks a member with a DescriptionAttribute whose text is the header line "DoNotLogContent:
 * true", built from HeaderKey.
 */
using Refit;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi.Models
{
    class DoNotLogContentAttribute : System.ComponentModel.DescriptionAttribute
    {
        public const string HeaderKey = "DoNotLogContent";
        public DoNotLogContentAttribute() : base($"{HeaderKey}: true")
        {
        }
    }
}
