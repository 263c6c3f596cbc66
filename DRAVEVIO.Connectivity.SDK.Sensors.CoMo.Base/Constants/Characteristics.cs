/*
 * Characteristic GUIDs, parsed once when the class initializes and combined with service GUIDs by
 * Addresses. Guid.Parse ignores hex case, so the mixed-case literals parse the same way. A
 * malformed literal would surface as a TypeInitializationException on first use.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    internal static class Characteristics
    {
        public static readonly Guid RawData = Guid.Parse("00002222-0000-1000-8000-00805f9b34fb");
        public static readonly Guid TrendData = Guid.Parse("00003333-0000-1000-8000-00805f9b34fb");
        public static readonly Guid Notification = Guid.Parse("0000ffff-0000-1000-8000-00805f9b34fb");
        public static readonly Guid DeviceConfig = Guid.Parse("0000BBBB-0000-1000-8000-00805f9b34fb");
        public static readonly Guid OperationalConfig = Guid.Parse("0000CCCC-0000-1000-8000-00805f9b34fb");
        public static readonly Guid Authentication = Guid.Parse("00003344-0000-1000-8000-00805f9b34fb");
        public static readonly Guid Buttonless = Guid.Parse("8ec90003-f315-4f60-9fb8-838830daea50");
    }
}
