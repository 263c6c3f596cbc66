using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants
{
    /// <summary>
    /// The three IDs differ only in the first group: 5301 is the service, 5302 is write and 5303 is
    /// notify. The service ID equals SmartSensorBaseConfig.UUID.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// UUID of alpWIse Service.
        /// </summary>
        public static readonly Guid ServiceIdAlpwise = Guid.Parse("00005301-0000-0041-4c50-574953450000");

        /// <summary>
        /// UUID of the write characteristic.
        /// </summary>
        public static readonly Guid CharacteristicIdWrite = Guid.Parse("00005302-0000-0041-4c50-574953450000");

        /// <summary>
        /// UUID of the notify characteristic.
        /// </summary>
        public static readonly Guid CharacteristicIdNotify = Guid.Parse("00005303-0000-0041-4c50-574953450000");
    }
}
