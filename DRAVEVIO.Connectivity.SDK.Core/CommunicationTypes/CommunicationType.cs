namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes
{
    /// <summary>
    /// Defines the valid communication types
    /// </summary>
    public class CommunicationType : Utils.ExtendableEnum<CommunicationType>
    {
        /// <summary>
        /// Represents a communication type over Bluetooth LE; its config is resolved by this type's
        /// ID.
        /// </summary>
        public static readonly CommunicationType BluetoothLE = CreateValue("BluetoothLE");

        /// <summary>
        /// Represents a communication type over WiFi using REST Api
        /// </summary>
        public static readonly CommunicationType RestApiOverWiFi = CreateValue("RestApiOverWiFi");
    }
}
