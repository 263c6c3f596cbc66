/*
 * Runs the operating mode change job and, when an asset is given, records the new mode on that
 * asset. On success it builds an operating mode feature through the factory and uploads it with
 * AddFeatureUseCase, passing itself as that use case's callback. The final outcome then comes from
 * the AddFeature callbacks. Without an asset, or when the job fails, the job's own result goes
 * straight to the caller. In every path the caller hears the end through the single
 * OnChangeOperatingModeEnd method.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;
using IsolatedJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeOperatingMode.ISdkJob;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeOperatingMode;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class ChangeOperatingModeUseCase : SdkBaseUseCase<IsolatedJob, ChangeOperatingModeUseCase.Parameter, ChangeOperatingModeUseCase.ICallback>,
        DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeOperatingMode.ICallback, Sensors.Contracts.Jobs.ISdkJobCallback,
        AddFeatureUseCase.ICallback

    {
        /// <summary>
        /// Injected through the constructor and reused for every execution.
        /// </summary>
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly FeatureFactoryBase _featureFactory;

        public ChangeOperatingModeUseCase(AddFeatureUseCase addFeatureUseCase, FeatureFactoryBase featureFactory)
        {
            _addFeatureUseCase = addFeatureUseCase;
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            Callback?.OnChangeOperatingModeEnd(false, error);
        }

        /// <summary>
        /// The method is async void because the job callback returns void, so the job side does not
        /// wait for the feature upload. The caller's end notification comes later from the
        /// AddFeature callbacks.
        /// </summary>
        async void DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeOperatingMode.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
            {
                // With no asset there is nothing to upload, so the job result is reported as it
                // stands.
                if (Parameters.Asset != null)
                {
                    // The feature describes the operating mode from Parameters applied to the
                    // given asset.
                    SensorFeatureRequest feature = _featureFactory.BuildOperatingModeFeature(Parameters.Asset, Parameters.OperatingMode);
                    await _addFeatureUseCase.ExecuteAsync(
                        new AddFeatureUseCase.Parameters
                        {
                            Asset = Parameters.Asset,
                            FeatureRequest = feature
                        },
                        this
                    );
                }
                else
                {
                    Callback?.OnChangeOperatingModeEnd(isSuccessful, message);
                }
            }
            else
            {
                Callback?.OnChangeOperatingModeEnd(isSuccessful, message);
            }
        }

        /// <summary>
        /// Status updates from the job are received but not forwarded to the caller.
        /// </summary>
        void DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeOperatingMode.ICallback.OnStatusChanged(string status)
        {
            // Do nothing here. Nothing to show, yet
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            // Success after upload is reported with an empty message instead of the job's message.
            Callback?.OnChangeOperatingModeEnd(true, string.Empty);
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            // The API error's message becomes the failure text passed to the caller.
            Callback?.OnChangeOperatingModeEnd(false, error.Message);
        }

        public class Parameter : DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeOperatingMode.Parameter
        {
        }

        public interface ICallback
        {
            void OnChangeOperatingModeEnd(bool isSuccessful, string message);
        }
    }
}
