/*
 * Runs a handheld advanced measurement as a chain of flow steps and reports progress and the
 * outcome through the caller's callback. The chain finds the asset's handheld profile id, runs the
 * SDK measurement job, adds that profile to the asset if it is missing, then posts the
 * measurements and the raw data. Each step ends only when one of the explicit callback
 * implementations below calls Next or Fail on the shared flow. The profile id from the first step
 * and the job result stored at job end are kept in fields so that later steps can use them.
 */
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.AdvancedMeasurement;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class AdvancedMeasurementUseCase : SdkBaseUseCase<ISdkJob, AdvancedMeasurementUseCase.Parameter, AdvancedMeasurementUseCase.ICallback>, ICallback, EditAssetUseCase.ICallback, PostMeasurementsUseCase.ICallback, PostRawDataUseCase.ICallback
    {
        private readonly DisconnectUseCase _disconnectUseCase;
        private readonly EditAssetUseCase _editAssetUseCase;
        private readonly PostMeasurementsUseCase _postMeasurementsUseCase;
        private readonly PostRawDataUseCase _postRawDataUseCase;
        private readonly PackageDropRepository _packageDropRepository;
        /// <summary>
        /// Last state read in the advanced measurement scenario, kept so that repeated identical
        /// codes are not reported again.
        /// </summary>
        private HandHeldSensorState _state;
        private Flow _flow;
        private int _handheldProfileId;
        private Result _result;

        public AdvancedMeasurementUseCase(
            DisconnectUseCase disconnectUseCase,
            EditAssetUseCase editAssetUseCase,
            PostMeasurementsUseCase postMeasurementsUseCase,
            PostRawDataUseCase postRawDataUseCase, 
            PackageDropRepository packageDropRepository)
        {
            _disconnectUseCase = disconnectUseCase;
            _editAssetUseCase = editAssetUseCase;
            _postMeasurementsUseCase = postMeasurementsUseCase;
            _postRawDataUseCase = postRawDataUseCase;
            _packageDropRepository = packageDropRepository;
        }

        /// <summary>
        /// Returns a completed task at once, because the flow only starts here; success or failure
        /// arrives later through OnSuccess or OnFail.
        /// </summary>
        protected override Task ExecuteUseCaseAsync()
        {
            _flow = Flow.CreateFlow(
                FlowTask.New(GetHandheldProfileId),
                FlowTask.New(LoadMeasurements),
                FlowTask.New(EnableProfile).ExecuteIf(IsEnableProfileRequired),
                FlowTask.New(PostMeasurements),
                FlowTask.New(PostRawData));
            _flow.Start(OnSuccess, OnFail);

            return Task.FromResult(true);
        }

        /// <summary>
        /// If parameters were set, disconnects after the base stop, with popups off and no
        /// callback, so its outcome is not reported.
        /// </summary>
        protected override async void StopUseCase()
        {
            base.StopUseCase();
            if (Parameters != null)
            {
                await _disconnectUseCase.ExecuteAsync(new DisconnectUseCase.Parameter
                {
                    WithoutAsset = Parameters.WithoutAsset,
                    ShowPopups = false
                }, null);
            }
        }

        protected override void OnFail(string error)
        {
            Callback?.OnMeasurementFail(error);
        }

        public void GoNextState()
        {
            SdkJob?.GoNextState();
        }

        private async void GetHandheldProfileId()
        {
            // Picks the first profile for the asset's sensor type named "Handheld Profile"; a
            // missing list, no match or a null id all lead to Fail with a null message.
            var profile = (await _packageDropRepository.GetConfigurationProfilesAsync(Parameters.Asset.SensorTypeKey))?.FirstOrDefault(p => p.ConfigurationProfileName == "Handheld Profile");
            if (profile?.ConfigurationProfileId != null)
            {
                _handheldProfileId = profile.ConfigurationProfileId.Value;
                _flow.Next();
            }
            else
            {
                _flow.Fail(null);
            }
        }

        /// <summary>
        /// The flow does not advance here; it moves on when the SDK job reports OnJobEnd.
        /// </summary>
        private async void LoadMeasurements()
        {
            await ExecuteSdkJobAsync();
        }

        /// <summary>
        /// Within the advanced measurement scenario, an error takes priority over a warning, and a
        /// warning over a plain state change; each is reported only if its code differs from the
        /// previous read. For example, two reads in a row with the same error code report only
        /// once. Reads from other scenarios are ignored and do not update the stored state.
        /// </summary>
        void Sensors.Contracts.Jobs.AdvancedMeasurement.ICallback.OnStateRead(HandHeldSensorState state)
        {
            if(state.CurrentScenario == Scenario.Advanced_Measurement)
            {
                if (state.HasError)
                {
                    if (state?.ErrorCode != _state?.ErrorCode)
                        Callback?.OnMeasurementErrorState(state.ErrorCode);
                }
                else if (state.HasWarning)
                {
                    if (state?.WarningCode != _state?.WarningCode)
                        Callback?.OnMeasurementWarningState(state.WarningCode);
                }
                else
                {
                    if (state?.State != _state?.State)
                        Callback?.OnMeasurementStateChanged(state.State);
                }
                _state = state;
            }
        }

        void Sensors.Contracts.Jobs.AdvancedMeasurement.ICallback.OnTemperatureRead(ObjectTemperature temperature)
        {
            Callback?.OnMeasurementTemperatureRead(temperature);
        }

        void Sensors.Contracts.Jobs.AdvancedMeasurement.ICallback.OnBatteryPercentageRead(byte batteryPercentage)
        {
            Callback?.OnMeasurementBatteryPercentageRead(batteryPercentage);
        }

        void Sensors.Contracts.Jobs.AdvancedMeasurement.ICallback.OnJobEnd(bool isSuccessful, string message, Result result)
        {
            // Stored before Next so that the posting steps can read MeasurementData and
            // RawDataRequest from it.
            _result = result;

            if (isSuccessful)
                _flow.Next();
            else
                _flow.Fail(message);
        }

        private bool IsEnableProfileRequired()
        {
            var configurationProfiles = Parameters.Asset.ConfigurationProfiles;
            // For example, with asset profiles 3 and 7 and handheld id 5, this returns true; with
            // 3 and 5, the edit step is skipped.
            var isEnableRequired = configurationProfiles == null || !configurationProfiles.Any(p => p.ConfigurationProfileId == _handheldProfileId);
            return isEnableRequired;
        }

        private async void EnableProfile()
        {
            // Keeps the asset's existing profile ids, dropping null ones, and appends the handheld
            // id. Ids 3 and 7 become 3, 7, 5 in the edit request, so existing profiles are sent
            // again with the new one.
            var currentProfiles = Parameters.Asset.ConfigurationProfiles?
                .Where(p => p.ConfigurationProfileId.HasValue).Select(p => p.ConfigurationProfileId.Value).ToList() ?? new System.Collections.Generic.List<int>();

            currentProfiles.Add(_handheldProfileId);
            await _editAssetUseCase.ExecuteAsync(new EditAssetUseCase.Parameters
            {
                Asset = Parameters.Asset,
                EditRequest = new Common.DataModels.Requests.EditAssetRequest(Parameters.Asset.AssetName)
                {
                    ConfigurationProfileIDs = currentProfiles
                }
            }, this);
        }

        void EditAssetUseCase.ICallback.OnEditAssetSuccess(Common.DataModels.Responses.AssetExtendedResponse response)
        {
            _flow.Next();
        }

        void EditAssetUseCase.ICallback.OnEditAssetError(string error)
        {
            _flow.Fail(error);
        }

        /// <summary>
        /// Relies on _result having been set when the job ended; the flow only reaches this step
        /// after a successful job end.
        /// </summary>
        private async void PostMeasurements()
        {
            await _postMeasurementsUseCase.ExecuteAsync(new PostMeasurementsUseCase.Parameter
            {
                Asset = Parameters.Asset,
                MeasurementData = _result.MeasurementData
            }, this);
        }

        void PostMeasurementsUseCase.ICallback.OnPostMeasurementsSuccess()
        {
            _flow.Next();
        }

        void PostMeasurementsUseCase.ICallback.OnPostMeasurementsFail(string message)
        {
            _flow.Fail(message);
        }

        private async void PostRawData()
        {
            await _postRawDataUseCase.ExecuteAsync(new PostRawDataUseCase.Parameter
            {
                Asset = Parameters.Asset,
                RawDataRequest = _result.RawDataRequest
            }, this);
        }

        void PostRawDataUseCase.ICallback.OnPostRawDataSuccess()
        {
            _flow.Next();
        }

        void PostRawDataUseCase.ICallback.OnPostRawDataFail(string message)
        {
            _flow.Fail(message);
        }

        private void OnFail(object error)
        {
            Callback?.OnMeasurementFail(error?.ToString());
        }

        /// <summary>
        /// Reports success with a null measurement; the posted data is not passed back to the
        /// caller.
        /// </summary>
        private void OnSuccess()
        {
            Callback?.OnMeasurementSuccess(null);
        }

        public class Parameter : Sensors.Contracts.Jobs.AdvancedMeasurement.Parameter
        {
        }

        public interface ICallback
        {
            void OnMeasurementStateChanged(ShowOffState state);
            void OnMeasurementErrorState(ErrorState error);
            void OnMeasurementWarningState(WarningCode warning);
            void OnMeasurementTemperatureRead(ObjectTemperature temperature);
            void OnMeasurementBatteryPercentageRead(byte batteryPercentage);
            void OnMeasurementSuccess(HandHeldMeasurement measurement);
            void OnMeasurementFail(string message);
        }
    }
}
