using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public interface IAuthenticationService
    {
        Task<string> LoginAsync();

        Task LogoutAsync(string oidcToken);
    }
}
