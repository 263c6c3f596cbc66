/*
 * Both characteristics belong to the DFU service. In Addresses the control point is also the
 * notification source, while the packet characteristic is only written to.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Constants
{
    internal static class Characteristics
    {        
        public static readonly Guid ControlPoint = Guid.Parse("8ec90001-f315-4f60-9fb8-838830daea50");
        public static readonly Guid Packet = Guid.Parse("8ec90002-f315-4f60-9fb8-838830daea50");
    }
}
