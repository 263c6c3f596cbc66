/*
 * Adds smart-sensor builders to the feature factory. One flattens an SDK self-test into a
 * SensorSelfTestValueModel and sends it as a single SensorSelfTest feature. The other turns each
 * record of a damage report into its own ShockDetection feature, timestamped from that record.
 * Both end in BuildFeatureRequest with the asset.
 */
using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory
{
    public class FeatureFactorySmartSensorBase : FeatureFactoryBase
    {
        /// <summary>
        /// Build SensorFeatureRequest per On Demand Data Collection Request
        /// </summary>
        public SensorFeatureRequest BuildSelfTestFeature(AssetSensorResponse asset, SmartSensorSelfTest selfTest)
        {
            var sensorSelfTestModel = BuildSelfTestModel(selfTest);

            return BuildFeatureRequest(asset,
               Feature.Build("SensorSelfTest", sensorSelfTestModel));

        }

        /// <summary>
        /// Copies interface error flags, magnetometer axis flags, temperatures and raw microphone
        /// data field by field. Accelerometer and microphone parts are guarded against missing SDK
        /// data.
        /// </summary>
        private SensorSelfTestValueModel BuildSelfTestModel(SmartSensorSelfTest selfTest)
        {
            var sensorSelfTestModel = new SensorSelfTestValueModel
            {
                InterfaceError = new InterfaceErrorModel
                {
                    ACC = selfTest.AccError,
                    BMC_TEMP = selfTest.TempBmcError,
                    MAG = selfTest.MagError,
                    MIC = selfTest.MicError,
                    SI7055_TEMP = selfTest.TempSiError
                },
                MagnetometerResult = new MagnetometerResultModel
                {
                    AxisX = selfTest.MagXFlag,
                    AxisY = selfTest.MagYFlag,
                    AxisZ = selfTest.MagZFlag
                },
                MicrophoneResult = new MicrophoneResultModel
                {
                    Max = selfTest.MicrophoneProcessed?.Max ?? 0,
                    Min = selfTest.MicrophoneProcessed?.Min ?? 0,
                    Mean = selfTest.MicrophoneProcessed?.Mean ?? 0,
                    Rms = selfTest.MicrophoneProcessed?.Rms ?? 0,
                    Snrs = selfTest.MicrophoneProcessed?.Snrs
                },
                SI7055Temperature = selfTest.TempSi,
                BMC150Temperature = selfTest.TempBmc,
                RawMicrophoneData = selfTest.MicrophoneRaw
            };
            // AccelerometerResult is always created, while each deflection is set only when its
            // array has at least three entries. Entries after index 2 are ignored. For example, a
            // two-entry array leaves that deflection null.
            sensorSelfTestModel.AccelerometerResult = new AccelerometerResultModel();
            if (selfTest.AccNegativeDeflection != null && selfTest.AccNegativeDeflection.Count() >= 3)
            {
                sensorSelfTestModel.AccelerometerResult.NegativeDeflection = new AccelerometerDeflectionModel
                {
                    AxisX = selfTest.AccNegativeDeflection[0],
                    AxisY = selfTest.AccNegativeDeflection[1],
                    AxisZ = selfTest.AccNegativeDeflection[2]
                };
            }

            if (selfTest.AccPositiveDeflection != null && selfTest.AccPositiveDeflection.Count() >= 3)
            {
                sensorSelfTestModel.AccelerometerResult.PositiveDeflection = new AccelerometerDeflectionModel
                {
                    AxisX = selfTest.AccPositiveDeflection[0],
                    AxisY = selfTest.AccPositiveDeflection[1],
                    AxisZ = selfTest.AccPositiveDeflection[2]
                };
            }

            if (selfTest.MicrophoneProcessed != null)
            {
                sensorSelfTestModel.MicrophoneResult = new MicrophoneResultModel
                {
                    Max = selfTest.MicrophoneProcessed.Max,
                    Mean = selfTest.MicrophoneProcessed.Mean,
                    Min = selfTest.MicrophoneProcessed.Min,
                    Rms = selfTest.MicrophoneProcessed.Rms,
                    Snrs = selfTest.MicrophoneProcessed.Snrs
                };
            }

            return sensorSelfTestModel;
        }

        /// <summary>
        /// Build SensorFeatureRequest per On Demand Data Collection Request for damage report
        /// </summary>
        public SensorFeatureRequest BuildShockDetectionFeature(AssetSensorResponse asset, SmartSensorDamageReport damageReport)
        {
            // One ShockDetection feature is built per damage record, in report order, with its
            // date converted from epoch seconds. An empty report produces a request with no
            // features, and a null DamageReport makes Select throw.
            return BuildFeatureRequest(asset,
                damageReport.DamageReport.Select(p =>
                    Feature.Build("ShockDetection", BuildShockDetectionModel(p),
                        DateUtils.FromEpochSeconds(p.TimestampSeconds))).ToArray());
        }

        /// <summary>
        /// Only the three RMS axes are copied; the record's timestamp travels as the Feature date
        /// instead of inside this model.
        /// </summary>
        private ShockDetectionValueModel BuildShockDetectionModel(SmartSensorDamageRecord damage)
        {
            var model = new ShockDetectionValueModel
            {
                AccRmsX = damage.AccRmsX,
                AccRmsY = damage.AccRmsY,
                AccRmsZ = damage.AccRmsZ
            };
            return model;
        }
    }
}
