/*
 * Motor-specific version of the speed-synchronization job. It supplies the support check, the
 * feature request to send and the sensor type. SetSynchronizationSmartSensorJobBase decides when
 * each of these is used.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs;

using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Jobs
{
    public class SetSynchronizationSmartSensorJob : SetSynchronizationSmartSensorJobBase
    {
        private readonly FeatureFactorySmartSensor _featureFactory;


        public SetSynchronizationSmartSensorJob(ILocalization localization, IPopupManager popup,
            FeatureFactorySmartSensor featureFactory) : base(localization, popup)
        {
            _featureFactory = featureFactory;
        }


        /// <summary>
        /// Synchronization is supported only when the sensor type reports the "EnableSpeedSync"
        /// feature for the given firmware version.
        /// </summary>
        public override async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return await sensorTypeKey.SensorType.HasFeatureAsync(firmwareVersion, "EnableSpeedSync");
        }


        #region Overrides of SetSynchronizationSmartSensorJobBase

        protected override SensorFeatureRequest BuildSynchronizationFeature()
        {
            // The feature is built from the job parameter's asset and enable flag through the
            // injected factory.
            return _featureFactory.BuildSyncSpeedFeature(Parameter.Asset, Parameter.Enable);
        }

        protected override SpeedSyncSensorType GetSensorType()
        {
            return SpeedSyncSensorType.Motor;
        }
        #endregion
    }
}
