/*
 * Lets a CommunicationType fetch its CommunicationConfig by passing itself to
 * ConfigResolver.GetCommunicationConfig; ScanTask uses the result to resolve its scanner.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.Config;

namespace DRAVEVIO.Connectivity.SDK.Core.Extensions
{
    internal static class CommunicationTypeExtensions
    {
        internal static CommunicationConfig GetConfig(this CommunicationType communicationType)
        {
            return ConfigResolver.GetCommunicationConfig(communicationType);
        }
    }
}
