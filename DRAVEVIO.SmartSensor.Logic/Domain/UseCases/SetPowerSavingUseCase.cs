/*
 * Writes a power-saving schedule to a sensor through an SDK job. The user can first edit the
 * asset's current configuration in a popup that ValidateTimeIntervals checks. After the job
 * succeeds, the configuration becomes a feature request. With an asset, that request is stored
 * through AddFeatureUseCase, whose callbacks finish the operation; without an asset, success is
 * reported directly. DispatchSuccess and DispatchFail show popups when ShowPopups is set and then
 * notify the caller. The config, popup and feature fields carry state from execution into the
 * job's end callback.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Localization;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.PowerSaving;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class SetPowerSavingUseCase : SdkBaseUseCase<ISdkJob, SetPowerSavingUseCase.Parameter, SetPowerSavingUseCase.ICallback>, ICallback, AddFeatureUseCase.ICallback
    {
        #region Members

		/// <summary>
		/// Minimum gap in hours, between one day's end time and the next day's start, that makes a
		/// weekly schedule valid.
		/// </summary>
		private const int MinWeeklyContinuousDuration = 4;
		private readonly AddFeatureUseCase _addFeatureUseCase;
		private readonly FeatureFactorySmartSensor _featureFactory;
        private PowerSavingConfig _powerSavingConfig;
        private IPopup _powerSavingPopup;
        private SensorFeatureRequest _powerSavingFeature;

        #endregion

        public SetPowerSavingUseCase(AddFeatureUseCase addFeatureUseCase, FeatureFactorySmartSensor featureFactory)
        {
            _addFeatureUseCase = addFeatureUseCase;
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            if (Parameters.RequestValuesFromUser)
            {
                // The interactive path reads the starting configuration from the asset, so it
                // cannot run without one.
                if (Parameters.Asset == null)
                    throw new NotSupportedException("Asset must be set if RequestValuesFromUser is true");

                _powerSavingConfig = Parameters.Asset.GetPowerSavingConfiguration();

                // The popup stays open while the job runs and is hidden in OnJobEnd only on
                // success. Any dialog result other than Ok fails without a message, so no message
                // popup is shown.
                _powerSavingPopup = await Popup.ShowPowerSavingConfigPopupAsync(_powerSavingConfig, ValidateTimeIntervals, (dialogResult, powerSavingConfig) =>
                {
                    if (dialogResult == DialogResult.Ok)
                    {
                        _powerSavingConfig = powerSavingConfig;

                        Parameters.PowerSavingConfig = powerSavingConfig; // Same instance, but just for clarity
                        // The offset in seconds is taken at confirmation time, for example 7200
                        // for UTC+2. The non-interactive path uses whatever UtcOffset the caller
                        // set.
                        Parameters.UtcOffset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds;

                        ExecuteJob();
                    }
                    else
                    {
                        DispatchFail();
                    }
                });
            }
            else
            {
                _powerSavingConfig = Parameters.PowerSavingConfig;
                ExecuteJob();
            }
        }

        protected override void OnFail(string error)
        {
            DispatchFail(error);
        }

        /// <summary>
        /// async void, so in the non-interactive path ExecuteUseCaseAsync returns without waiting
        /// for the job.
        /// </summary>
        private async void ExecuteJob()
        {
            if (Parameters.ShowPopups)
                await Popup.ShowProgressAsync();

            await ExecuteSdkJobAsync();
        }

        async void Sensors.Contracts.Jobs.PowerSaving.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
            {
                if (_powerSavingPopup != null)
                    await Popup.HidePopupAsync(_powerSavingPopup);

                // Built even when Parameters.Asset is null. The feature is passed to
                // OnPowerSavingSuccess in both cases.
                _powerSavingFeature = _featureFactory.BuildPowerSavingFeature(Parameters.Asset, _powerSavingConfig);

                // If Asset is provided, let's save the current settings on the latest version of the Asset
				if (Parameters.Asset != null)
				{
	                // Passing this makes the save's outcome arrive through
	                // OnAddSensorFeatureSuccess or OnAddSensorFeatureError, which dispatch the
	                // final result.
	                await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
	                                                      {
		                                                      Asset = Parameters.Asset, FeatureRequest = _powerSavingFeature
	                                                      }, this);
				}
                else
				{
	                DispatchSuccess();
				}
            }
            else
            {
                // The job's message is not forwarded, so failing jobs show no message popup.
                DispatchFail();
            }

            // Hidden once the steps above have returned. DispatchSuccess and DispatchFail are
            // async void, so their popups may still be pending.
            if (Parameters.ShowPopups)
                await Popup.HideProgressAsync();
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(System.Collections.Generic.List<SensorFeatureValueRequest> features)
        {
            DispatchSuccess();
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            DispatchFail(error?.Message);
        }

        /// <summary>
        /// Only weekly schedules are checked. Example: Monday ends at 22:00 (22) and Tuesday starts
        /// at 06:00 (6 + 24 = 30), giving a gap of 8 ≥ 4, which is valid. If every day ends at
        /// 23:00 and the next starts at 02:00, each gap is 26 − 23 = 3, so the check fails.
        /// </summary>
        private bool ValidateTimeIntervals(PowerSavingConfig config, out string errorMessage)
        {
            errorMessage = null;

            if (config.IsWeeklyPowerSavingEnabled)
            {
                // None set
                if (config.WeekConfig.Values.All(p => p.Duration == TimeSpan.Zero))
                {
                    errorMessage = this.Localization.GetString("PowerSaving_AllDurationsAreZero");
                    return false;
                }

                // Valid if at least one gap between a day's end and the next day's start lasts MinWeeklyContinuousDuration hours or more
                foreach (var day in config.WeekConfig.Keys)
                {
                    var actualEndTime = config.WeekConfig[day].EndTime.TotalHours;
                    // Adding 24 places the next day's start on the same hour scale as the current
                    // day's end.
                    var nextDayStartTime = config.WeekConfig[DateUtils.NextDay(day)].StartTime.TotalHours + 24;

                    if (nextDayStartTime - actualEndTime >= MinWeeklyContinuousDuration)
                        return true;
                }

                errorMessage = this.Localization.GetString("PowerSaving_IntervalWarning");
                return false;
            }

            return true;
        }

        private async void DispatchSuccess()
        {
            if (Parameters.ShowPopups)
            {
                // A disabled configuration gets a plain success message. An enabled one shows its
                // weekly schedule.
                if (!_powerSavingConfig.IsEnabled)
                {
                    var description = this.Localization.GetString("Text_PowerSavingDisabled");
                    await Popup.ShowMessageAsync(this.Localization.GetString("Title_OperationSuccessful"), description);
                }
                else
                {
					await Popup.ShowPowerSavingWeekDetailsAsync(_powerSavingConfig.WeeklySchedule, popupCloseAction: null);
                }
            }

            Callback?.OnPowerSavingSuccess(_powerSavingFeature);
        }

        private async void DispatchFail(string message = null)
        {
            // A message popup appears only when there is non-empty text to show, but the caller is
            // always notified.
            if (Parameters.ShowPopups && !string.IsNullOrEmpty(message))
                await Popup.ShowMessageAsync(message);

            Callback?.OnPowerSavingFail();
        }

        #region Classes

        public class Parameter : Sensors.Contracts.Jobs.PowerSaving.Parameter
        {
            /// <summary>
            /// Defaults to true, so callers supplying PowerSavingConfig directly must set this to
            /// false.
            /// </summary>
            public bool RequestValuesFromUser  { get; set; } = true;

            public Parameter() {}
        }

        public interface ICallback
        {
            void OnPowerSavingSuccess(SensorFeatureRequest powerSavingFeature);
            void OnPowerSavingFail();
        }

        #endregion
    }
}
