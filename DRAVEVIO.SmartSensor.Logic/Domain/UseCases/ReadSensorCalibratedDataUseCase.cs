/*
 * Reads calibrated data from a sensor through the SDK job. On success, it saves that data as a
 * sensor feature and stores the calibrated speed as a nameplate item on the asset before reporting
 * the result. A nameplate builder, resolved by sensor type key, must exist or the use case fails
 * without starting the job. Asset status text follows the job's status events and is reset when
 * the job ends.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadCalibratedData;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ReadSensorCalibratedDataUseCase : SdkBaseUseCase<Sensors.Contracts.Jobs.ReadCalibratedData.ISdkJob, ReadSensorCalibratedDataUseCase.Parameter, ReadSensorCalibratedDataUseCase.ICallback>, Sensors.Contracts.Jobs.ReadCalibratedData.ICallback, ISdkJobCallback
    {
        public class Parameter : Sensors.Contracts.Jobs.ReadCalibratedData.Parameter { }

        public interface ICallback
        {
            void OnReadCalibratedDataSuccess(Result result);

            void OnReadCalibratedDataFail();

            void OnCommandProgress(string status);
        }

        private readonly EditAssetUseCase _editAssetUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly FeatureFactorySmartSensor _featureFactory;
        /// <summary>
        /// Resolved on each execution. It is used after the job to build the calibrated-speed
        /// nameplate item.
        /// </summary>
        private INameplateModelBuilder _nameplateBuilder;

        public ReadSensorCalibratedDataUseCase(EditAssetUseCase editAssetUseCase, AddFeatureUseCase addFeatureUseCase, FeatureFactorySmartSensor featureFactory)
        {
            _editAssetUseCase = editAssetUseCase;
            _addFeatureUseCase = addFeatureUseCase;
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            // The builder is looked up by the sensor type key in SensorInfo, so SensorInfo must be
            // set even when Asset is null.
            _nameplateBuilder = DependencyManager.ResolveKeyed<INameplateModelBuilder>(Parameters.SensorInfo.SensorTypeKey);

            if (_nameplateBuilder != null)
            {
                if (Parameters.Asset != null)
                    Parameters.Asset.IsCommunicating = true;

                await ExecuteSdkJobAsync();
            }
            else
            {
                // The base fail path is used with an empty message, and the caller gets the fail
                // callback.
                OnFail(string.Empty);
            }
        }

        protected override void OnFail(string error)
        {
            Callback?.OnReadCalibratedDataFail();
        }

        void Sensors.Contracts.Jobs.ReadCalibratedData.ICallback.OnStatusChanged(string status)
        {
            if (Parameters.Asset != null)
            {
                Parameters.Asset.MeasurementStatus = AssetUtils.BuildAssetStatus(Parameters.Asset, status);
            }

            Callback?.OnCommandProgress(status);
        }

        async void Sensors.Contracts.Jobs.ReadCalibratedData.ICallback.OnEnd(bool isSuccessful, string message, Result result)
        {
            // The asset's status is reset before the outcome is reported, whether or not the job
            // succeeded.
            if (Parameters.Asset != null)
            {
                Parameters.Asset.IsCommunicating = false;
                Parameters.Asset.MeasurementStatus = AssetUtils.BuildAssetStatus(Parameters.Asset, null);
            }

            if (isSuccessful)
            {
                // The success callback fires only after the feature and nameplate saves have been
                // awaited.
                await SaveSensorConfigAsync(result.CalibratedData);

                Callback?.OnReadCalibratedDataSuccess(result);
            }
            else
            {
                Callback?.OnReadCalibratedDataFail();
            }
        }

        private async Task SaveSensorConfigAsync(SensorCalibratedData calibratedData)
        {
            // Nothing is saved without an asset, or when MeasuredCurrent is exactly 0.
            if (Parameters.Asset != null && calibratedData.MeasuredCurrent != 0f)
            {
                SensorFeatureRequest featureRequest = _featureFactory.BuildSensorCalibratedData(Parameters.Asset, calibratedData);
                await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
                {
                    Asset = Parameters.Asset,
                    FeatureRequest = featureRequest
                });

                // The speed is passed to the builder as text. Its result may be null, and then the
                // asset is left unedited.
                NameplateData calibratedSpeed = await _nameplateBuilder.BuildNameplateDataItemForServerAsync("CalibratedSpeed", calibratedData.CalibratedSpeed.ToString());
                if (calibratedSpeed != null)
                {
                    // Edits the asset with the single calibrated-speed nameplate item.
                    await _editAssetUseCase.ExecuteAsync(new EditAssetUseCase.Parameters
                    {
                        Asset = Parameters.Asset,
                        EditRequest = new EditAssetRequest(Parameters.Asset, calibratedSpeed)
                    });
                }
            }
        }
    }
}
