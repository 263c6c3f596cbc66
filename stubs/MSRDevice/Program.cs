// Stand-in for the MSR sensor's web service: runs it on this machine until Enter is pressed.
// Settings (environment): MSR_DEVICE_ADDRESS (default http://127.0.0.1:5090/), MSR_DEVICE_SERIAL, MSR_DEVICE_PASSWORD.
using System;

namespace MSRDevice
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var address = Environment.GetEnvironmentVariable("MSR_DEVICE_ADDRESS") ?? "http://127.0.0.1:5090/";
            var serial = Environment.GetEnvironmentVariable("MSR_DEVICE_SERIAL") ?? "M1234567";
            var password = Environment.GetEnvironmentVariable("MSR_DEVICE_PASSWORD") ?? serial;

            using (var service = new MSRDeviceService(address, serial, password))
            {
                service.Start();
                Console.WriteLine($"MSR device {serial} answers on {service.Address}; press Enter to stop.");
                Console.ReadLine();
            }
        }
    }
}
