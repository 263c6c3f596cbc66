/*
 * Members are numbered implicitly from SystemOn = 0 to FlashWrite = 12, so inserting or reordering
 * members shifts every later value.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CoMoBatteryMatrixOperation
    {
        SystemOn = 0,
        SelfTestTask,
        Measurements,
        BleConn,
        Idle,
        Analyzes,
        DeepSleep,
        FlightMode,
        ArmedMode,
        WirelessHartCommunication,
        BatteryLeakage,
        SuperCapLeakage,
        FlashWrite,
    }
}
