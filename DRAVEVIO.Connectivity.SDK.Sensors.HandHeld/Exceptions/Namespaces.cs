namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Exceptions
{
}
