/*
 * Internal exception type carrying no message or inner exception.
 */
using System;

namespace DRAVEVIO.SmartSensor.Common.Network.Error
{
    class NetworkUnavailableException : Exception
    {
        public NetworkUnavailableException() : base()
        {
        }
    }
}
