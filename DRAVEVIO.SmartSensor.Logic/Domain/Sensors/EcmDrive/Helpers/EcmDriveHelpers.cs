/*
 * Builds the time-write request for ECM drives from the current UTC clock in whole epoch seconds,
 * cast to uint, with a fixed measurement period.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Helpers
{
    public class EcmDriveHelpers
    {
        public static TimeWriteRequest BuildTimeWriteRequest()
        {
            return new TimeWriteRequest
            {
                Timestamp = (uint)DateUtils.GetUtcEpochSecondsNow(),
                MeasurementPeriod = 3600
            };
        }
    }
}
