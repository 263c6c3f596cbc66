/*
 * Shows trend charts for up to two measurement types of an asset over a chosen date range.
 * OnCreate receives the asset, initialises unit conversion, builds the type menu with default
 * selections and downloads data. Changing a selection or the dates downloads again, and the date
 * span is capped at 90 days. One API call fetches both selected types. Each response is turned
 * into chart points by adding calibration, converting units and rounding to the type's precision.
 * Readings that are invalid or have no value become NaN points.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Services;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Options;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class TrendDataViewModel : PageBaseViewModel
    {
        /// <summary>
        /// Supplies unit symbols and value conversion per unit group; InitializeAsync must finish
        /// before either is used.
        /// </summary>
        private readonly MeasurementUnitUtils _measurementUnitUtils;
        /// <summary>
        /// Spans whose whole-day count is larger than this are rejected before any download.
        /// </summary>
        private const int MaximumTimePeriodInDays = 90;
        private const int InitialDayRange = 7;
        /// <summary>
        /// Navigation data of this page; its Measurements list drives the menu, visibility and unit
        /// group lookups.
        /// </summary>
        private AssetExtendedResponse _asset;

        /// <summary>
        /// The first entry, when present, is the "NoTrend" placeholder with ID -1, followed by the
        /// asset's visible measurement types.
        /// </summary>
        public ObservableCollection<IMenuItemModel> MeasurementTypes
        {
            get { return Get<ObservableCollection<IMenuItemModel>>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Chart series for SelectedTypeFirst; replaced wholesale after each successful download.
        /// </summary>
        public IEnumerable<DataPoint> HistoricalDataFirst
        {
            get { return Get<IEnumerable<DataPoint>>(); }
            set { Set(value); }
        }

        public IEnumerable<DataPoint> HistoricalDataSecond
        {
            get { return Get<IEnumerable<DataPoint>>(); }
            set { Set(value); }
        }

        public IMenuItemModel SelectedTypeFirst
        {
            get { return Get<IMenuItemModel>(); }
            set { Set(value); }
        }

        public IMenuItemModel SelectedTypeSecond
        {
            get { return Get<IMenuItemModel>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Unit symbol shown with the first series, derived from the selected type's unit group.
        /// </summary>
        public string SelectedUnitFirst
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string SelectedUnitSecond
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public DateTime StartDate
        {
            get { return Get<DateTime>(); }
            set { Set(value); }
        }

        public DateTime EndDate
        {
            get { return Get<DateTime>(); }
            set { Set(value); }
        }

        public TrendDataViewModel(MeasurementUnitUtils measurementUnitUtils) : base(false)
        {
            _measurementUnitUtils = measurementUnitUtils;
            // The start is midnight seven days back and the end is tomorrow's midnight, so the
            // default window covers today plus the seven days before it.
            StartDate = DateTime.Today.AddDays(-InitialDayRange);
            EndDate = DateTime.Today.AddDays(1);
            CreateCommand(CmdUpdateTrendDataAsync);
            CreateCommand(CmdSelectMeasurementTypeAsync);
        }

        /// <summary>
        /// Order matters: units are initialised before the menu reads unit symbols, and the menu
        /// sets the selections whose IDs the download sends. A navigation payload of another type
        /// leaves _asset null.
        /// </summary>
        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            _asset = navigationData as AssetExtendedResponse;
            await _measurementUnitUtils.InitializeAsync();
            InitializeMeasurmentsMenu();
            await DownloadDataAsync();
        }

        /// <summary>
        /// Refreshes menu visibility and unit labels for the new selections before fetching data
        /// for them.
        /// </summary>
        private async Task CmdSelectMeasurementTypeAsync()
        {
            UpdateMeasurmentMenu();
            await DownloadDataAsync();
        }

        private async Task CmdUpdateTrendDataAsync()
        {
            // Only whole days count. A span of 90 days and 23 hours has Days = 90 and is allowed,
            // while 91 days shows the limit message.
            var timeDiff = EndDate - StartDate;
            if (timeDiff.Days > MaximumTimePeriodInDays)
            {
                await Popup.ShowMessageAsync(string.Format(Localization.GetString("Error_MaximumDaysForHistoricalData"), MaximumTimePeriodInDays));
            }
            else
            {
                await DownloadDataAsync();
            }
        }

        /// <summary>
        /// The progress popup is hidden after the call completes, on success or failure.
        /// </summary>
        private async Task DownloadDataAsync()
        {
            await Popup.ShowProgressAsync(null);

            // The request carries the asset ID, the comma-joined selected type IDs and the current
            // StartDate and EndDate.
            await ApiInvoker
                .InvokeAsync(MeasurementApi.GetMeasurementsValue(_asset.AssetID, GetMeasurementIdsForApi(), StartDate,
                                                                 EndDate).OnSuccess(response =>
                                                                 {
                                                                     OnDownloadTrendDataSuccess(response);
                                                                 }).OnFailure(apiError =>
                                                                 {
                                                                     OnDownloadTrendDataFail(apiError);
                                                                 }));

            await Popup.HideProgressAsync();
        }

        /// <summary>
        /// Both series are picked out of the same response list by their type IDs.
        /// </summary>
        private void OnDownloadTrendDataSuccess(List<MeasurementsResponse> measurementsResponses)
        {
            HistoricalDataFirst = CreateDataPoints(measurementsResponses, SelectedTypeFirst);
            HistoricalDataSecond = CreateDataPoints(measurementsResponses, SelectedTypeSecond);
        }

        private void OnDownloadTrendDataFail(DRAVEVIO.SmartSensor.Common.Network.Error.ApiError error)
        {
            // The numeric error code is read as an HTTP status. A 405 shows the
            // invalid-subscription message and navigates back once the dialog closes. Every other
            // error shows the generic download message.
            if ((System.Net.HttpStatusCode)error.ErrorCode == System.Net.HttpStatusCode.MethodNotAllowed)
            {
                Popup.ShowMessageAsync(Localization.GetString("Title_TrendData"), Localization.GetString("Text_InvalidSubscription"), confirmText: Localization.GetString("Button_OK"), dialogClosedCallback: r => Navigation.GoBackAsync(), dismissable: true);
            }
            else
            {
                Popup.ShowMessageAsync(Localization.GetString("Error_MeasurementsDownload"));
            }
        }

        /// <summary>
        /// A null selection or ID gives an empty sequence. If no response has the ID, the
        /// null-conditional chain yields null. The Select is lazy, so conversion runs when the
        /// chart enumerates the result.
        /// </summary>
        private IEnumerable<DataPoint> CreateDataPoints(List<MeasurementsResponse> measurementsResponses,
                                                         IMenuItemModel measurementItem)
        {
            var id = measurementItem?.Id;
            if (id != null)
            {
                var item        = measurementsResponses?.FirstOrDefault(p => p.MeasurementTypeID == id);
                // Points are ordered oldest first by creation time.
                var measurements = item?.Measurements?.OrderBy(o => o.MeasurementCreated);
                var precision = item?.MeasurementTypePrecision;
                var unitgroupId = GetMeasurementUnitGroupID(measurementItem);

                // Readings without a timestamp are dropped rather than plotted.
                return measurements?.Where(item => item.MeasurementCreated.HasValue)
                    .Select(item =>
                    {
                        var format = StringUtils.CreateFormatForPrecision(precision.Value);
                        // Only readings with a value and the Valid quality flag get a number; all
                        // others become NaN at their timestamp.
                        if (item.MeasurementValue != null && item.QualityFlag == (int)DRAVEVIO.SmartSensor.Common.DataModels.Enums.QualityIndex.Valid)
                        {
                            var measurementValue = item.MeasurementValue?.ToString();

                            if (ParseUtils.TryParseDouble(measurementValue, out double value))
                            {
                                // Calibration is added before unit conversion: 20.0 with
                                // calibration 0.5 becomes 20.5, and a missing calibration adds 0.
                                double compensatedValue = value + (item.MeasurementCalibration ?? 0);
                                measurementValue = compensatedValue.ToString();
                            }

                            var convertedMeasurementValue = ParseUtils.ParseDouble(_measurementUnitUtils.GetConvertedValue(measurementValue, unitgroupId));
                            // Midpoints round away from zero: 2.5 at precision 0 gives 3, and -2.5
                            // gives -3.
                            var roundedValue = Math.Round(convertedMeasurementValue, precision.Value, MidpointRounding.AwayFromZero);

                            // Timestamps are shown in local time.
                            return new DataPoint(roundedValue, item.MeasurementCreated.Value.ToLocalTime(), format);
                        }

                        return new DataPoint(double.NaN, item.MeasurementCreated.Value.ToLocalTime(), format);
                    });
            }

            return Enumerable.Empty<DataPoint>();
        }

        private void InitializeMeasurmentsMenu()
        {
            CreateMeasurementsMenu();
            // Index 0 is the NoTrend placeholder, so the second chart starts empty and the first
            // shows the first visible measurement type. With no measurements, both selections are
            // null.
            SelectedTypeSecond = MeasurementTypes.ElementAtOrDefault(0);
            SelectedTypeFirst = MeasurementTypes.ElementAtOrDefault(1);
            UpdateMeasurmentMenu();
        }

        private void CreateMeasurementsMenu()
        {
            MeasurementTypes = new ObservableCollection<IMenuItemModel>();
            // Create menu items
            if (_asset.Measurements != null)
            {
                // Placeholder entry with ID -1 for leaving a chart slot unused. It is added only
                // when the asset has a measurement list.
                MeasurementTypes.Add(new MenuItemModel(Localization.GetString("NoTrend"), -1, MenuItemType.Selectable, isSelectable: true, isVisible: true));

                foreach (var measurementType in _asset.Measurements)
                {
                    if (measurementType.IsVisible)
                    {
                        // Uses the localised text for the type code and falls back to the type
                        // name when the lookup returns null.
                        MeasurementTypes.Add(new MenuItemModel(Localization.GetString(measurementType.MeasurementTypeCode) ?? measurementType.MeasurementTypeName, measurementType.MeasurementTypeID, MenuItemType.Selectable, isSelectable: true, isVisible: true));
                    }
                }
            }
        }

        private void UpdateMeasurmentMenu()
        {
            // Both selected items are hidden from the menu, and every other item is made visible
            // again.
            MeasurementTypes.Foreach(p => p.IsVisible = p != SelectedTypeFirst && p != SelectedTypeSecond);

            SelectedUnitFirst = GetMeasurementUnit(SelectedTypeFirst);
            SelectedUnitSecond = GetMeasurementUnit(SelectedTypeSecond);
        }

        /// <summary>
        /// Returns null for the NoTrend placeholder or any ID missing from the asset's measurement
        /// list.
        /// </summary>
        private int? GetMeasurementUnitGroupID(IMenuItemModel measurementItem)
        {
            return _asset.Measurements?.FirstOrDefault(p => p.MeasurementTypeID == measurementItem?.Id)?.MeasurementTypeUnitGroupID;
        }

        private string GetMeasurementUnit(IMenuItemModel measurementItem)
        {
            var unitgroupId = GetMeasurementUnitGroupID(measurementItem);
            return _measurementUnitUtils.GetUnitSymbol(unitgroupId);
        }

        private string GetMeasurementIdsForApi()
        {
            // IDs follow menu order. Selecting NoTrend and type 12 sends "-1,12"; two nulls send
            // an empty string.
            var measurementIds = MeasurementTypes.Where(p => p == SelectedTypeFirst || p == SelectedTypeSecond).Select(p => p.Id.ToString());
            return string.Join(",", measurementIds);
        }
    }

    /// <summary>
    /// Immutable chart point; Value may be NaN, and Format is the display format built from the
    /// type's precision.
    /// </summary>
    public class DataPoint
    {
        public DataPoint(double value, DateTime date, string format)
        {
            Value = value;
            CreatedOn = date;
            Format = format;
        }

        public double Value { get; }
        public DateTime CreatedOn { get; }
        public string Format { get; }
    }
}
