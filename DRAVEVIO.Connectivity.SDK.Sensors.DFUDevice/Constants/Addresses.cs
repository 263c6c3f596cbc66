/*
 * Bluetooth endpoints for the DFU service. Control-point writes are listened for on the control
 * point itself. Packet writes also get their notifications from the control point, so responses to
 * data writes arrive there. Only the control point is listed for subscription.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Constants
{
    internal static class Addresses
    {
        public static readonly BluetoothFullAddress ControlPointAddress = Create(Services.Dfu, Characteristics.ControlPoint, Characteristics.ControlPoint);
        public static readonly BluetoothFullAddress PacketAdress = Create(Services.Dfu, Characteristics.Packet, Characteristics.ControlPoint);
        public static readonly BluetoothAddress[] ListenAddresses = new BluetoothAddress[] { new BluetoothAddress(Services.Dfu, Characteristics.ControlPoint) };

        private static BluetoothFullAddress Create(Guid serviceId, Guid writeCharecteristicId, Guid listenCharecteristicId)
        {
            return new BluetoothFullAddress(serviceId, writeCharecteristicId, listenCharecteristicId);
        }
    }
}
