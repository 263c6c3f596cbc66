using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Exceptions
{
    /// <summary>
    /// Exception raised when the SDK is not initializated by calling the ConnectivitySdk.Init() method
    /// </summary>
    public class SdkMustBeInitializedException : Exception
    {
        /// <summary>
        /// Instantiates a new exception with its message already set
        /// </summary>
        public SdkMustBeInitializedException() : base("ConnectivitySdk.Init() method must be called") { }
    }
}
