/*
 * Platform contract for opening a URI string, returning a bool to the caller.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
	public interface IBrowserService
	{
		bool OpenUri(string uri);
	}
}
