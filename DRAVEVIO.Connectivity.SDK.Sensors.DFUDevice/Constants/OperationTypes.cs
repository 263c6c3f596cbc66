/*
 * Byte-sized object kinds, with zero reserved as Invalid.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Constants
{
    internal enum OperationTypes : byte
    {
        Invalid = 0x00,
        Command = 0x01,
        Data = 0x02
    }
}
