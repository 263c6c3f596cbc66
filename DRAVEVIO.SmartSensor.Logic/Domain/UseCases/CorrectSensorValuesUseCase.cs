/*
 * Sets an asset's operating mode to Normal when its current mode is one its sensor type marks as
 * sensor-off while a nonzero sensor range is set. ExecuteAsync resolves the sensor-type utilities,
 * then runs a one-step Flow whose step is skipped unless IsCorrectOperatingModeRequired holds.
 * That step sends the new mode as a feature through AddFeatureUseCase.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class CorrectSensorValuesUseCase : IUseCase<CorrectSensorValuesUseCase.Parameters>
    {
        // ============================== Data ==============================

        public class Parameters
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        // UseCases
        private readonly AddFeatureUseCase _addFeatureUseCase;

        // Common
        private readonly FeatureFactoryBase _featureFactory;

        // Other
        private Parameters _parameters;
        private ISensorUtils _sensorUtils;

        // ============================== Constructor ==============================

        public CorrectSensorValuesUseCase(
            AddFeatureUseCase addFeatureUseCase,
            FeatureFactoryBase featureFactory)
        {
            _addFeatureUseCase = addFeatureUseCase;
            _featureFactory = featureFactory;
        }

        // ============================== Methods ==============================

        public Task ExecuteAsync(Parameters parameters)
        {
            _parameters = parameters;

            // Null parameters or a null Asset do nothing. The returned task is already complete
            // either way, so callers do not wait for the feature request.
            if (_parameters?.Asset != null)
            {
                _sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(parameters.Asset.SensorTypeKey);
                var flow = Flow.CreateFlow(
                    FlowTask.New(CorrectOperatingMode).ExecuteIf(IsCorrectOperatingModeRequired)
                );

                flow.Start();
            }

            return Task.FromResult(true);
        }

        public void Stop()
        {
        }

        private bool IsCorrectOperatingModeRequired()
        {
            var currentMode = _parameters.Asset.GetOperatingMode();
            // isSensorOn is null when the utilities, their mode list or a matching entry is
            // missing, and only an explicit false counts. For example, a matching mode with
            // IsSensorOn false and SensorRange 2 returns true, while SensorRange 0 returns false.
            var isSensorOn = _sensorUtils
                ?.GetOperatingModes()
                ?.FirstOrDefault(p => p.OperatingMode == currentMode)
                ?.IsSensorOn;

            return isSensorOn == false && _parameters.Asset.SensorRange != 0;
        }

        /// <summary>
        /// Nothing awaits this async void step, and the outcome of the feature request is not
        /// checked.
        /// </summary>
        private async void CorrectOperatingMode()
        {
            var asset = _parameters.Asset;
            await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
            {
                Asset = asset,
                FeatureRequest = _featureFactory.BuildOperatingModeFeature(asset, OperatingMode.Normal)
            });
        }
    }
}
