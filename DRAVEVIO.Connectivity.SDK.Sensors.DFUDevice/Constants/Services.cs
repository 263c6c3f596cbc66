/*
 * The service UUID; its 16-bit short form FE59 is what DFUDeviceConfig matches.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Constants
{
    internal static class Services
    { 
        public static readonly Guid Dfu = Guid.Parse("0000fe59-0000-1000-8000-00805f9b34fb");
    }
}
