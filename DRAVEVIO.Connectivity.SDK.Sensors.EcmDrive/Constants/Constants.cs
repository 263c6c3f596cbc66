/*
 * Holds the Bluetooth service and characteristic GUIDs that TransporterExtensions pairs into one
 * address for its writes and notifications.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants
{
    internal static class Constants
    {
        public static readonly Guid ServiceId = Guid.Parse("49535343-FE7D-4AE5-8FA9-9FAFD205E455");
        public static readonly Guid CharacteristicId = Guid.Parse("49535343-1E4D-4BD9-BA61-23C647249616");
    }
}
