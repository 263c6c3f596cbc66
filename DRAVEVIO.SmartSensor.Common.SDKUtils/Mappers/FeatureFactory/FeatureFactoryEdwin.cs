/*
 * Builds feature requests for Edwin sensors from SDK self-test data and plain configuration
 * values. Each public method wraps one named feature in an array and passes it with the asset to
 * the inherited BuildFeatureRequest. A private mapper regroups the SDK's flat self-test counters
 * into nested reading, firmware and temperature models. The battery feature is derived from a
 * brownout byte rather than taken from a measured level.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;
using System;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory
{
    public class FeatureFactoryEdwin : FeatureFactoryBase
    {
        public SensorFeatureRequest BuildSelfTestFeature(AssetSensorResponse asset, EdwinSelfTestData selfTest)
        {
            return BuildFeatureRequest(asset, new Feature[] {
                Feature.Build("SensorSelfTest", BuildSelfTestModel(selfTest)),
            });
        }

        /// <summary>
        /// Passes the calibration number through unchanged as RunningStateCalibration; no range
        /// check is made here.
        /// </summary>
        public SensorFeatureRequest BuildRunningStateCalibrationFeature(AssetSensorResponse asset, double calibration)
        {
            return BuildFeatureRequest(asset, new Feature[] {
                Feature.Build("RunningStateCalibration", calibration),
            });
        }

        /// <summary>
        /// The range integer is sent as given under AccelerometerRangeConfiguration, with no check
        /// against any set of allowed ranges.
        /// </summary>
        public SensorFeatureRequest BuildAccelerometerConfigurationFeature(AssetSensorResponse asset, int range)
        {
            return BuildFeatureRequest(asset, new Feature[] {
                Feature.Build("AccelerometerRangeConfiguration", range),
            });
        }

        public SensorFeatureRequest BuildBatteryPercentageFeature(AssetSensorResponse asset, byte brownoutDetected)
        {
            // The percentage is chosen, not measured: any non-zero brownout byte yields 10 and
            // zero yields 100. For example, 0 gives 100.0, while 1 or 255 gives 10.0. Since a byte
            // is never negative, these are the only two values this feature can carry.
            var batteryPercentage = brownoutDetected > 0 ? 10d : 100d;
            return BuildFeatureRequest(asset, new Feature[] {
                Feature.Build("BatteryPercentage", batteryPercentage),
            });
        }

        /// <summary>
        /// Regroups the flat SDK self-test into nested models. Vibration and temperature readings
        /// each get successful, failed and timed-out counts. Firmware updates get started and
        /// successful counts. TemperatureStatus holds the maximum temperature, its timestamp and
        /// the three temperature-range values. The remaining counters, reset and brownout details,
        /// registration time and energy figures are copied directly.
        /// </summary>
        private SensorEdwinSelfTestValueModel BuildSelfTestModel(EdwinSelfTestData selfTest)
        {
            // selfTest is read without a null check, so a null input throws here. Several names
            // differ between the two sides, such as NumConnections to NumberOfConnections and
            // PreviousBootedFWVersion to PreviousBootedFirmwareVersion, so a rename on either side
            // has to be followed here by hand.
            return new SensorEdwinSelfTestValueModel
            {
                Index = selfTest.Index,
                Timestamp = selfTest.Timestamp,
                VibrationReading = new VibrationReadingModel
                {
                    FailedReadings = selfTest.NumberOfVibraionsFailedReadings,
                    SuccessfullReadings = selfTest.NumberOfVibrationsSuccessfulReadings,
                    TimeoutReadings = selfTest.NumberOfVibrationsTimeoutReadings
                },
                NumberOfBrownoutResets = selfTest.NumberOfBrownoutResets,
                TemperatureReading = new TemperatureReadingModel
                {
                    FailedReadings = selfTest.NumberOfTemperatureFailedReadings,
                    SuccessfullReadings = selfTest.NumberOfTemperatureSuccessfulReadings,
                    TimeoutReadings = selfTest.NumberOfTemperatureTimeoutReadings
                },
                NumberOfActivations = selfTest.NumberOfActivations,
                FirmwareUpdate = new FirmwareUpdateModel
                {
                    StartedUpdates = selfTest.NumberOfFirmwareStartedUpdates,
                    SuccessfulUpdates = selfTest.NumberOfFirmwareSuccessfulUpdates
                },
                NumberOfBroadcastedAdvertisingPackets = selfTest.NumberOfBroadcastedAdvertisingPackets,
                NumberOfReadBytes = selfTest.NumberOfReadBytes,
                NumberOfWrittenBytes = selfTest.NumberOfWrittenBytes,
                NumberOfReadHistorical = selfTest.NumberOfReadHistorical,
                NumberOfReadTimeseries = selfTest.NumberOfReadTimeseries,
                TemperatureStatus = new TemperatureStatus
                {
                    MaxTemperature = selfTest.MaxTemperature,
                    MaxTemperatureTimestamp = selfTest.MaxTemperatureTimestamp,
                    TempRange50_65 = selfTest.TempRange50_65,
                    TempRangeLess50 = selfTest.TempRangeLess50,
                    TempRangeOver65 = selfTest.TempRangeOver65
                },
                NumberOfConnections = selfTest.NumConnections,
                PreviousBootedFirmwareVersion = selfTest.PreviousBootedFWVersion,
                LastMeasurementIndex = selfTest.LastMeasurementIndex,
                LastResetReason = selfTest.LastResetReason,
                BrownoutOccured = selfTest.BrownoutOccured,
                FirstRegistrationTimestamp = selfTest.FirstRegistrationTimestamp,
                RemainingEnergy = selfTest.RemainingEnergy,
                InitialEnergy = selfTest.InitialEnergy,
            };
        }
    }
}
