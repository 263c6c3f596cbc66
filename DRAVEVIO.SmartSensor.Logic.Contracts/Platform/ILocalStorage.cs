/*
 * Platform contract for getting and putting typed values under a string key.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
	public interface ILocalStorage
	{
		T GetData<T>(string key);

		void PutData<T>(string key, T data);
	}
}
