/*
 * Two steps; CalibrateThreshold is 0, so it is also the default value.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum RunningStateStep
    {
        CalibrateThreshold = 0,
        CompleteCalibration = 1
    }
}
