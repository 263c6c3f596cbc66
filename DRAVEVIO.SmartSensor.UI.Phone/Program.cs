using System;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.SmartSensor.UI.Phone.Platform;

namespace DRAVEVIO.SmartSensor.UI.Phone
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            ConnectivityCoreSdk.Init(new PhoneSdkSetup());
            Console.WriteLine("SmartSensor: SDK started");
        }
    }
}
