/*
 * Two yes-or-no checks that report denied permission or a missing characteristic.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Edwin.Base
{
    internal interface IDataReceivedDispatcher
    {
        bool PermissionDenied();
        bool CharacteristicNotFound();        
    }
}
