/*
 * Declares a Refit client whose only call posts one app log DTO as the request body.
 */
using DRAVEVIO.DataTransferObjects.AppLog;
using Refit;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis.Service
{
    public interface IAppLogApi
    {
        [Post("/Common/AppLog")]
        Task PostAppLogAsync([Body] AppLogRequestDTO appLog);
    }
}
