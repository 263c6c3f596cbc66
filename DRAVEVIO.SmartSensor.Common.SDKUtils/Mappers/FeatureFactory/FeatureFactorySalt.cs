/*
 * Maps an SDK SALT self-test into a SensorSaltSelfTestValueModel and sends it as an asset's
 * SensorSelfTest feature. Unlike the CoMo and Edwin mappers, it allows missing input by producing
 * null models instead of throwing.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory
{
    public class FeatureFactorySalt : FeatureFactoryBase
    {
        public SensorFeatureRequest BuildSelfTestFeature(AssetSensorResponse asset, SALTSelfTest selfTest)
        {
            return BuildFeatureRequest(asset, new Feature[] {
                Feature.Build("SensorSelfTest", BuildSelfTestModel(selfTest))
            });
        }

        private SensorSaltSelfTestValueModel BuildSelfTestModel(SALTSelfTest selfTest)
        {
            // A null selfTest gives a null value model, which is still wrapped as the
            // SensorSelfTest feature rather than being skipped. A null LubricationSchedule leaves
            // only TimeSetting null while the other fields are still copied. Its recurrence is
            // narrowed to a byte by an explicit cast.
            return selfTest is null ? null : new SensorSaltSelfTestValueModel
            {
                TimeSetting = selfTest.LubricationSchedule is null ? null : new SALTLubricationScheduleValueModel
                {
                    LubricationRecurrence = (byte)selfTest.LubricationSchedule.LubricationRecurrence,
                    TimeValue = selfTest.LubricationSchedule.TimeValue
                },
                MinimumTemperature = selfTest.MinTemperature,
                MaximumTemperature = selfTest.MaxTemperature,
                SWVersion = selfTest.SWVersion,
                BatteryLevel = selfTest.BatteryLevel,
                LastExchange = selfTest.LastExchange,
                NextExchange = selfTest.NextExchange,
                Rssi = selfTest.RSSI,
                OverallDispenseValue = selfTest.OverallDispenseValue,
                DispenseValue = selfTest.DispenseValue,
                PurgeCount = selfTest.PurgeCount
            };
        }
    }
}
