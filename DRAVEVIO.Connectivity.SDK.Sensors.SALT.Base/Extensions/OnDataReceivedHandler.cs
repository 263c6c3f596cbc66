/*
 * Async callback given a header command and data string, returning a bool.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions
{
    internal delegate Task<bool> OnDataReceivedHandler(SALTHeaderCommand command, string completeData);
}
