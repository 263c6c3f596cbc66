/*
 * Turns a chosen rotation direction into a speed-direction calibration feature for a motor smart
 * sensor. It compares the direction with the reference direction the sensor reported in its
 * measurement. The resulting setting of 1, -1 or 0 is passed to the feature factory.
 */
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils
{
    public class SmartSensorMotorUtils : SmartSensorUtils
    {
        private readonly FeatureFactorySmartSensor _featureFactory;

        public SmartSensorMotorUtils(FeatureFactorySmartSensor featureFactory)
        {
            _featureFactory = featureFactory;
        }

        public override SensorFeatureRequest BuildSpeedRotationCalibrationFeature(AssetExtendedResponse asset, MeasurementData measurement, SpeedRotationDirection direction)
        {
            // Uses only the first trend and the first "RefDirection" value in it. A null anywhere
            // along the chain gives null.
            var refDirection = measurement?.TrendData?.FirstOrDefault()?.TrendValues?.FirstOrDefault(p => p.MeasurementTypeCode == "RefDirection")?.Value;

            if (refDirection != null)
            {
                // Stays 0 when the reference is neither "0" nor "1", or when the direction is not
                // one of the two cases below.
                var calibrationSetting = 0;
                // Clockwise with "0", or CounterClockwise with "1", gives 1. Clockwise with "1",
                // or CounterClockwise with "0", gives -1.
                switch (direction)
                {
                    case SpeedRotationDirection.Clockwise:
                        if (refDirection == "0")
                            calibrationSetting = 1;
                        else if (refDirection == "1")
                            calibrationSetting = -1;
                        break;
                    case SpeedRotationDirection.CounterClockwise:
                        if (refDirection == "0")
                            calibrationSetting = -1;
                        else if (refDirection == "1")
                            calibrationSetting = 1;
                        break;
                }

                return _featureFactory.BuildSpeedDirectionCalibrationFeature(asset, calibrationSetting);
            }

            // No reference direction means no feature request is built.
            return null;
        }
    }
}
