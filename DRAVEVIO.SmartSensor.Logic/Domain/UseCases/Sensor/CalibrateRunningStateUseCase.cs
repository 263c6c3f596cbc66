/*
 * Guides the user through calibrating an asset's running-state threshold and saves the result as a
 * sensor feature. ExecuteAsync builds a Flow of popup and loading steps, and the ExecuteIf
 * conditions of those steps read the skip and auto flags that the popup callbacks set, so the
 * user's choices decide which branch runs. On the manual branch an on-demand measurement is read
 * while the machine is stopped and again while it is running. On the auto branch the value comes
 * from the historical RMS average, and on the skip branch it comes from the existing calibration
 * feature. Each step ends in _flow.Next or _flow.Fail, either directly or through a nested use
 * case callback, and _threshold carries the metric value from step to step until PostSensorFeature
 * sends it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadOnDemandMeasurement;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;
using static DRAVEVIO.SmartSensor.Logic.Domain.UseCases.AddFeatureUseCase;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    public class CalibrateRunningStateUseCase : IUseCase<CalibrateRunningStateUseCase.Parameters>, LoadOnDemandMeasurementUseCase.ICallback, AddFeatureUseCase.ICallback
    {
        /// <summary>
        /// A valid threshold lies in (MinThresholdValue, MaxThresholdValue], so 0 is rejected and 2
        /// is accepted. MinThresholdValue is also the starting sum for the manual branch.
        /// </summary>
        private const double MinThresholdValue = 0;
        private const double MaxThresholdValue = 2;

        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly IConnectivityManager _connectivity;
        private readonly LoadOnDemandMeasurementUseCase _loadOnDemandMeasurementUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly PackageDropRepository _packageDropRepository;
        private readonly MeasurementUnitUtils _measurementUnitUtils;
        private readonly FeatureFactoryEdwin _featureFactory;

        private Parameters _parameters;
        private Flow _flow;
        /// <summary>
        /// The threshold in metric units. Null means no usable value was found: the conclusion
        /// popup then shows no value, and PostSensorFeature fails the flow.
        /// </summary>
        private double? _threshold;
        /// <summary>
        /// Set while the conclusion popup is built and reused to convert the user's edited value
        /// back to metric.
        /// </summary>
        private int? _unitGroupId;
        private string _unitSymbol;

        /// <summary>
        /// The popup callbacks set these before they advance the flow, so that the ExecuteIf
        /// conditions of the later steps choose the branch.
        /// </summary>
        private bool _skipWasSelected = false;
        private bool _autoWasSelected = false;

        public CalibrateRunningStateUseCase(
            IApiInvoker apiInvoker,
            IPopupManager popup,
            ILocalization localization,
            IConnectivityManager connectivity,
            LoadOnDemandMeasurementUseCase loadOnDemandMeasurementUseCase,
            AddFeatureUseCase addFeatureUseCase,
            PackageDropRepository packageDropRepository,
            MeasurementUnitUtils measurementUnitUtils,
            FeatureFactoryEdwin featureFactory
        )
        {
            _apiInvoker = apiInvoker;

            _loadOnDemandMeasurementUseCase = loadOnDemandMeasurementUseCase;
            _addFeatureUseCase = addFeatureUseCase;
            _packageDropRepository = packageDropRepository;

            _popup = popup;
            _localization = localization;
            _connectivity = connectivity;
            _measurementUnitUtils = measurementUnitUtils;

            _featureFactory = featureFactory;
        }

        /// <summary>
        /// Resets the threshold and the branch flags so the same instance can run again, then
        /// starts the flow. The unit utilities are initialized first because the conclusion step
        /// converts units. On the manual branch LoadMeasurementOnDemand runs twice, once before and
        /// once after the running popup.
        /// </summary>
        public async Task ExecuteAsync(Parameters parameters)
        {
            _parameters = parameters;

            await _measurementUnitUtils.InitializeAsync();

            _threshold = MinThresholdValue;
            _skipWasSelected = false;
            _autoWasSelected = false;

            _flow = Flow.CreateFlow(
                FlowTask.New(ShowIntroductionPopup),
                FlowTask.New(ShowStoppedPopup).ExecuteIf(() => !SkipIsSelected()),
                FlowTask.New(LoadHistoricalMeasurement).ExecuteIf(AutoIsSelected),
                FlowTask.New(LoadMeasurementOnDemand).ExecuteIf(AutoAndSkipAreNotSelected),
                FlowTask.New(ShowRunningPopup).ExecuteIf(AutoAndSkipAreNotSelected),
                FlowTask.New(LoadMeasurementOnDemand).ExecuteIf(AutoAndSkipAreNotSelected),
                FlowTask.New(FetchCalibrationSensorFeature).ExecuteIf(SkipIsSelected),
                FlowTask.New(ShowConclusionPopup),
                FlowTask.New(PostSensorFeature)
                );

            _flow.Start();
        }

        /// <summary>
        /// Stops the nested measurement and feature use cases, which may still be working.
        /// </summary>
        public void Stop()
        {
            _loadOnDemandMeasurementUseCase.Stop();
            _addFeatureUseCase.Stop();
        }

        private void ShowIntroductionPopup()
        {
            _popup.ShowMessageAsync(
                _localization.GetString("CalibrateRunningState_Title1"),
                _localization.GetString("CalibrateRunningState_Description1"),
                _localization.GetString("Button_Cancel"),
                _localization.GetString("Button_Skip"),
                _localization.GetString("Text_Proceed"),
                OnIntroductionPopupResult);
        }

        /// <summary>
        /// Ok continues to the manual or auto choice. Neutral sets the skip flag, so later steps
        /// use the saved calibration. Any other result fails the flow.
        /// </summary>
        private void OnIntroductionPopupResult(DialogResult dialogResult)
        {
            switch (dialogResult)
            {
                case DialogResult.Ok:
                    _flow.Next();
                    break;
                case DialogResult.Neutral:
                    _skipWasSelected = true;
                    _flow.Next();
                    break;
                default:
                    _flow.Fail();
                    break;
            }
        }

        private void ShowStoppedPopup()
        {
            _popup.ShowMessageAsync(
                _localization.GetString("CalibrateRunningState_Title2"),
                _localization.GetString("CalibrateRunningState_Description2"),
                _localization.GetString("Button_Cancel"),
                _localization.GetString("Text_Auto"),
                _localization.GetString("Text_Read"),
                OnStoppedPopupResult);
        }

        /// <summary>
        /// Ok means a manual read. Neutral chooses auto, which needs the network to fetch the
        /// historical average; without the network an error popup is shown and the flow fails. Any
        /// other result fails the flow.
        /// </summary>
        private void OnStoppedPopupResult(DialogResult dialogResult)
        {
            switch (dialogResult)
            {
                case DialogResult.Ok:
                    _flow.Next();
                    break;
                case DialogResult.Neutral:
                    if (!_connectivity.IsNetworkAvailable())
                    {
                        ShowNetworkNotAvailablePopup();
                        _flow.Fail();
                    }
                    else
                    {
                        _autoWasSelected = true;
                        _flow.Next();
                    }
                    break;

                default:
                    _flow.Fail();
                    break;
            }
        }

        /// <summary>
        /// The caller does not await this, so the flow fails while the error message is still on
        /// screen.
        /// </summary>
        private async void ShowNetworkNotAvailablePopup()
        {
            await _popup.ShowMessageAsync(
                _localization.GetString("Text_Error"),
                _localization.GetString("Error_NetworkNotAvailable"));
        }

        /// <summary>
        /// Sets the threshold to half the historical RMS average, or to null when that half is
        /// outside the valid range. For example, an average of 1.6 gives 0.8, while an average of 5
        /// gives 2.5, which is above 2, so the result is null and the conclusion shows the auto
        /// error text. The progress popup is hidden once the call returns, whichever way it ends.
        /// </summary>
        private async void LoadHistoricalMeasurement()
        {
            await _popup.ShowProgressAsync();

            await _apiInvoker.InvokeAsync(
                MeasurementApi.GetMeasurementAverage(_parameters.Asset.AssetID, _parameters.Asset.AssetType, CommonMeasurementTypeCode.RMS, null, null)
                              .OnSuccess((double response) => {
                                  _threshold = IsThresholdValid(response / 2) ? (double?)(response / 2) : null;
                                  _flow.Next();
                              })
                              .OnFailure(async (ApiError apiError) => {
                                  _flow.Fail();
                                  await _popup.ShowMessageAsync(
                                      _localization.GetString("CalibrateRunningState_Auto_Error"),
                                      isError: true
                                  );
                              })
            );

            await _popup.HideProgressAsync();
        }

        /// <summary>
        /// Runs one on-demand measurement with its own popups. The result arrives through
        /// OnMeasurementOnDemandSuccess or OnMeasurementOnDemandFail, and these advance or fail the
        /// flow.
        /// </summary>
        private async void LoadMeasurementOnDemand()
        {
            await _popup.ShowProgressAsync();
            await _loadOnDemandMeasurementUseCase.ExecuteAsync(new LoadOnDemandMeasurementUseCase.Parameter
            {
                Asset = _parameters.Asset,
                ShowPopups = true,
            }, this);
            await _popup.HideProgressAsync();
        }

        /// <summary>
        /// Adds half of this reading to the running sum, so after the stopped and running reads the
        /// threshold is their midpoint. For example, 0 + 0.2/2 + 1.0/2 = 0.6. The sum is not
        /// range-checked here; instead, IsThresholdValid is passed to the conclusion popup.
        /// </summary>
        public void OnMeasurementOnDemandSuccess(Result result)
        {
            _threshold = _threshold + (GetAccRmsValue(result) / 2);
            _flow.Next();
        }

        public void OnMeasurementOnDemandFail(string message)
        {
            _popup.ShowMessageAndAutoHideAsync(_localization.GetString("Text_Error"), message);
            _flow.Fail();
        }

        public void OnMeasurementOnDemanProgress(string message) { }

        private void ShowRunningPopup()
        {
            _popup.ShowMessageAsync(
                _localization.GetString("CalibrateRunningState_Title3"),
                _localization.GetString("CalibrateRunningState_Description3"),
                _localization.GetString("Button_Cancel"),
                _localization.GetString("Text_Read"),
                OnRunningPopupResult);
        }

        /// <summary>
        /// Only Ok moves on to the second reading; anything else fails the flow.
        /// </summary>
        private void OnRunningPopupResult(DialogResult dialogResult)
        {
            switch (dialogResult)
            {
                case DialogResult.Ok:
                    _flow.Next();
                    break;
                default:
                    _flow.Fail();
                    break;
            }
        }

        /// <summary>
        /// Reads the sensor's existing RunningStateCalibration feature. A missing feature,
        /// unparsable text or a value outside (0, 2] leaves the threshold null, and that later
        /// makes the post step fail.
        /// </summary>
        private void FetchCalibrationSensorFeature()
        {
            string calibrationValue = _parameters.Asset?.Sensor?.Features?.FirstOrDefault(p => p.FeatureKey == "RunningStateCalibration")?.FeatureValue?.ToString();

            if (ParseUtils.TryParseDouble(calibrationValue, out var threshold) && IsThresholdValid(threshold))
            {
                _threshold = threshold;
            }
            else
            {
                _threshold = null;
            }

            _flow.Next();
        }

        /// <summary>
        /// The description follows the branch: skip is checked first, then auto with or without a
        /// usable value, and otherwise the manual text is used.
        /// </summary>
        private async void ShowConclusionPopup()
        {
            string title = _localization.GetString("CalibrateRunningState_Title4");

            string description =
                _skipWasSelected ? _localization.GetString("CalibrateRunningState_Description4_skip") :
                (_autoWasSelected && _threshold.HasValue) ? _localization.GetString("CalibrateRunningState_Description4_auto") :
                (_autoWasSelected && !_threshold.HasValue) ? _localization.GetString("CalibrateRunningState_Description_AutoError") :
                                                             _localization.GetString("CalibrateRunningState_Description4");
            var threshold = await GetValueToBeDisplayedAsync();
            await _popup.ShowRunningStatePopupAsync(title, description, threshold,
                                                    _unitSymbol, IsThresholdValid, OnConclusionPopupResult);
        }

        /// <summary>
        /// Looks up the RMS measurement type for the asset's type in the sensor's configuration
        /// profiles to find the unit group. It stores that group and its symbol for the popup and
        /// for the reverse conversion. It then converts the metric threshold to that unit and
        /// rounds it to four decimals, so 0.123456 becomes 0.1235. When no matching measurement
        /// type is found, the metric value is returned unconverted and the unit fields keep their
        /// previous values.
        /// </summary>
        private async Task<double?> GetValueToBeDisplayedAsync()
        {
            SensorTypeResponse currentSensor = await _packageDropRepository.GetSensorTypeAsync(_parameters.Asset.SensorType);
            var runningStateMeasurementType = currentSensor
                            ?.ConfigurationProfiles?.FirstOrDefault(p => p.AssetTypeId == _parameters.Asset.AssetType)
                            ?.MeasurementTypes?.FirstOrDefault(p => p.MeasurementTypeCode == CommonMeasurementTypeCode.RMS);

            if (runningStateMeasurementType != null)
            {
                _unitGroupId = runningStateMeasurementType.MeasurementUnitGroup?.MeasurementUnitGroupID;
                _unitSymbol = _measurementUnitUtils.GetUnitSymbol(_unitGroupId);
                if (!_threshold.HasValue)
                {
                    return null;
                }
                var convertedThreshold = _measurementUnitUtils.GetConvertedValue(_threshold.ToString(),
                                                              _unitGroupId, null,
                                                              MeasurementUnitStandard.Metric);
                var threshold = ParseUtils.ParseDouble(convertedThreshold);

                return Math.Round(threshold, 4);
            }

            return _threshold;
        }

        /// <summary>
        /// On Ok, an entered value replaces the threshold after being converted back to metric with
        /// the stored unit group and symbol; an empty value keeps the current threshold. Cancel
        /// fails the flow, and other results neither advance nor fail it.
        /// </summary>
        private void OnConclusionPopupResult(DialogResult dialogResult, string meanValue)
        {
            switch (dialogResult)
            {
                case DialogResult.Ok:
                    if (!string.IsNullOrEmpty(meanValue))
                        _threshold = ParseUtils.ParseDouble(_measurementUnitUtils.GetMetricValue(meanValue, _unitGroupId, _unitSymbol));
                    _flow.Next();
                    break;
                case DialogResult.Cancel:
                    _flow.Fail();
                    break;
            }
        }

        /// <summary>
        /// Builds the calibration feature from the metric threshold and sends it. The outcome comes
        /// back through OnAddSensorFeatureSuccess or OnAddSensorFeatureError. A null threshold
        /// fails the flow without sending any request.
        /// </summary>
        private async void PostSensorFeature()
        {
            if (_threshold.HasValue)
            {
                await _popup.ShowProgressAsync();

                var request = _featureFactory.BuildRunningStateCalibrationFeature(_parameters.Asset, _threshold.Value);
                await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
                {
                    Asset = _parameters.Asset,
                    FeatureRequest = request
                }, this);
                await _popup.HideProgressAsync();
            }
            else
            {
                _flow.Fail();
            }
        }

        /// <summary>
        /// Shows a self-hiding success message and then advances past the last step.
        /// </summary>
        public void OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            _popup.ShowMessageAndAutoHideAsync(null, _localization.GetString("Text_CalibrationSuccess"));
            _flow.Next();
        }

        public void OnAddSensorFeatureError(ApiError error)
        {
            _popup.ShowMessageAndAutoHideAsync(_localization.GetString("Text_Error"), error.Message);
            _flow.Fail();
        }

        private bool SkipIsSelected()
        {
            return _skipWasSelected;
        }

        private bool AutoIsSelected()
        {
            return _autoWasSelected;
        }

        /// <summary>
        /// True only on the manual branch, where neither skip nor auto was chosen.
        /// </summary>
        private bool AutoAndSkipAreNotSelected()
        {
            return !(SkipIsSelected() || AutoIsSelected());
        }

        /// <summary>
        /// Takes the RMS value from the first trend entry of the measurement. If any link in the
        /// chain is missing, null is passed on to ParseDouble.
        /// </summary>
        private double GetAccRmsValue(Result result)
        {
            string value = result.MeasurementData
                                 ?.TrendData
                                 ?.FirstOrDefault()
                                 ?.TrendValues
                                 ?.FirstOrDefault(p => p.MeasurementTypeCode == CommonMeasurementTypeCode.RMS)
                                 ?.Value;

            return ParseUtils.ParseDouble(value);
        }

        private bool IsThresholdValid(double threshold)
        {
            return threshold > MinThresholdValue && threshold <= MaxThresholdValue;
        }

        /// <summary>
        /// The auto, display and post steps dereference Asset without null checks, so Asset must be
        /// set before the flow starts.
        /// </summary>
        public class Parameters
        {
            public AssetExtendedResponse Asset { get; set; }
        }
    }
}
