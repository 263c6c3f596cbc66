using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Lvdau;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Errors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors
{
    /// <summary>
    /// Processed data ids of the Pump Sensor LVDAU commands.
    /// </summary>
    internal enum Lvdau : byte
    {
        /// <summary>
        /// Values are taken from the shared FrameProcessedId ids, so the byte cast sends the same
        /// id the base processors use.
        /// </summary>
        RequestTrendMeasurementsData = FrameProcessedId.TrendRead,
        ReadNameplateData = FrameProcessedId.NameplateRead,
        WriteNameplateData = FrameProcessedId.NameplateWrite,
        RequestOnDemandData = FrameProcessedId.TrendOnDemand
    }

    /// <summary>
    /// Error codes the Pump Sensor processors raise themselves.
    /// </summary>
    internal static class SensorCommandsError
    {
        /// <summary>
        /// Aliases of the shared error codes, so listeners get the same codes as from the base
        /// processors.
        /// </summary>
        internal const int BadFirmwareVersion = ErrorLvdau.ReadFirmwareFail;
        internal const int EmptyData = ErrorLvdau.EmptyData;
        internal const int BadSequenceNumber = ErrorLvdau.SequenceMismatch;
    }
}
