/*
 * Builds smart-sensor requests for speed-direction calibration, calibrated data and speed sync.
 * Its BuildSyncSpeedFeature sends only an on/off flag, EnableSpeedSync, whereas the pump factory's
 * method of the same name sends the master motor's MAC and identifier.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory
{
    public class FeatureFactorySmartSensor : FeatureFactorySmartSensorBase
    {
        public SensorFeatureRequest BuildSpeedDirectionCalibrationFeature(AssetSensorResponse asset, int value)
        {
            return BuildFeatureRequest(asset, new Feature[] {
                Feature.Build("SpeedDirectionCalibration", value),
            });
        }

        public SensorFeatureRequest BuildSensorCalibratedData(AssetSensorResponse asset, SensorCalibratedData calibratedData)
        {
            // The request is built with an empty feature array, and its Features property is then
            // replaced by calibratedData. The request therefore carries the calibrated data
            // instead of named features. The assignment has to follow the call, because the
            // request object only exists once the call returns.
            var request = BuildFeatureRequest(asset, new Feature[] { });
            request.Features = calibratedData;
            return request;
        }

        public SensorFeatureRequest BuildSyncSpeedFeature(AssetSensorResponse asset, bool enable)
        {
            return BuildFeatureRequest(asset, new Feature[] {
                Feature.Build("EnableSpeedSync", enable),
            });
        }
    }
}
