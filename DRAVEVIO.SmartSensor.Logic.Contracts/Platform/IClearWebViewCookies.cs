/*
 * Platform contract with a single parameterless call that clears web view cookies.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
	public interface IClearWebViewCookies
	{
		void ClearCookies();
	}
}
