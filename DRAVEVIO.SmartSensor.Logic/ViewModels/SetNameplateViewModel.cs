/*
 * Runs a nameplate editor for a sensor's asset, with a pager of value items and a summary view.
 * Its behaviour depends on a CommissioningScenario key in the navigation data. OnCreate picks the
 * scenario and resolves a nameplate builder and validator keyed by sensor type. It merges server
 * asset properties into the nameplate data, then asks the scenario for the list of NameplateModel
 * items. Each value change goes through the validator, which may push recalculated related values
 * back into _parameters.Nameplate through OnRelevantNameplateValueHandler. From the summary,
 * confirmation either edits the existing asset through EditAssetUseCase or, for AddAsset, may
 * first append optional fields and then creates the asset. The nested scenarios read _parameters
 * and _nameplateBuilder through VM, so OnCreate must set both before any scenario method that uses
 * them runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Exceptions;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.DataProviders.Exceptions;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using ComoMotorEnums = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Each nested ISetNameplateScenario is registered under a CommissioningScenario key, and
    /// SetCurrentScenario picks one in OnCreate. The scenarios call back into this view model
    /// through VM to reach its private fields and methods.
    /// </summary>
    public class SetNameplateViewModel : CompositePageBaseViewModel<CommissioningScenario, ISetNameplateScenario>
    {
        /// <summary>
        /// Converts suggested values to metric in UpdateSuggestedValue. OnCreate awaits
        /// InitializeAsync on it before any suggested value is computed.
        /// </summary>
        private readonly MeasurementUnitUtils _measurementUnitUtils;
        /// <summary>
        /// Navigation data cast in OnCreate. It carries the nameplate data, asset, firmware version
        /// and sensor type key, and it also collects results such as AddPictureRequests and
        /// IsAssetUpdatedResult.
        /// </summary>
        private CommissioningParameters _parameters;
        /// <summary>
        /// Built on the first picture command and reused on every later call, so the picture page
        /// always receives the same parameter object.
        /// </summary>
        private AssetPictureParameters _pictureParameters;

        /// <summary>
        /// Both fields stay null until OnCreate runs BuildSensorDependencies, which resolves them
        /// for _parameters.SensorTypeKey.
        /// </summary>
        private INameplateModelBuilder _nameplateBuilder;
        private INameplateValidator _nameplateValidator;

        #region Properties

        /// <summary>
        ///     gets or sets a list with nameplate value items
        /// </summary>
        public ObservableCollection<NameplateModel> NameplateList
        {
            get { return Get<ObservableCollection<NameplateModel>>(); }
            set { Set(value); }
        }
        /// <summary>
        ///     gets or sets whether one should show the summary
        /// </summary>
        public bool ShowNameplateSummary { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>
        ///     gets or sets whether one should show the edit page
        /// </summary>
        public bool ShowNameplateEdit { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>
        ///     gets or sets the selected index of the item currently shown
        /// </summary>
        public int SelectedIndex { get { return Get<int>(); } set { Set(value); } }

        /// <summary>
        /// Assigned once in LoadImage from the asset, the passed image set or a new empty set. It
        /// is handed to the picture page in CmdAddNameplatePictureAsync.
        /// </summary>
        public IAssetImageSet AssetImageSet { get { return Get<IAssetImageSet>(); } set { Set(value); } }
        /// <summary>
        /// Supplied by the scenario. When it is false, OnCreate skips LoadImage and the view relies
        /// on StaticImage, which is null for the scenarios that allow image editing.
        /// </summary>
        public bool EditImageAllowed { get { return Get<bool>(); } set { Set(value); } }
        public string StaticImage { get { return Get<string>(); } set { Set(value); } }

        /// <summary>
        /// Both strings come from the scenario in OnCreate. Regreasing uses the same text for both.
        /// </summary>
        public string NameplateTitle { get { return Get<string>(); } set { Set(value); } }
        public string NameplateSummary { get { return Get<string>(); } set { Set(value); } }

        #endregion


        #region Construction and initialization

        /// <summary>
        /// Commands are registered by method. CmdGoValueSelectionWizardAsync is gated by
        /// CanGoValueSelectionWizardExecute, so it is enabled only for bearing-number properties.
        /// </summary>
        public SetNameplateViewModel(MeasurementUnitUtils measurementUnitUtils, IEnumerable<ISetNameplateScenario> scenarios) : base(scenarios)
        {
            _measurementUnitUtils = measurementUnitUtils;

            // The page opens on the pager at its first item, not on the summary.
            ShowNameplateSummary = false;
            ShowNameplateEdit = true;
            SelectedIndex = 0;

            EditImageAllowed = true;
            StaticImage = null;

            CreateCommand(CmdShowNameplateSummary);
            CreateCommand(CmdDoneAsync);
            CreateCommand(CmdAddNameplatePictureAsync);
            CreateCommand<int>(CmdChangePage, null, true);
            CreateCommand<NameplateModel>(CmdGoNameplateItem);
            CreateCommand<NameplateValueChangedArgs>(CmdValidateNameplateValueAsync);
            CreateCommand<string>(CmdConvertSuggestedValues);
            CreateCommand<string>(CmdGoValueSelectionWizardAsync, CanGoValueSelectionWizardExecute);
            CreateCommand<string>(CmdGoToQRPageAsync);
        }
        #endregion

        #region Overrides

        /// <summary>
        /// The order of these steps matters. The scenario is set before any GetScenario call. Units
        /// are initialized before suggested values are converted. The builder is resolved before
        /// GetNameplateListAsync, because every scenario's list method reads VM._nameplateBuilder.
        /// </summary>
        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // The navigation data must be a CommissioningParameters. The cast gives null for any
            // other type, and the following lines dereference the result.
            _parameters = navigationData as CommissioningParameters;

            SetCurrentScenario(_parameters.Scenario);

            StaticImage = GetScenario().GetStaticImage();
            EditImageAllowed = GetScenario().GetEditImageAllowed();
            NameplateTitle = GetScenario().GetTitle();
            NameplateSummary = GetScenario().GetSummary();

            await _measurementUnitUtils.InitializeAsync();

            // Throws NotSupportedException when either the builder or the validator is not
            // registered for the sensor type, so nothing after this line runs.
            BuildSensorDependencies();

            // LoadImage is async void and is not awaited, so the nameplate image may arrive after
            // the list has been built.
            if (EditImageAllowed)
            {
                LoadImage();
            }

            // The scenarios' list builders and SaveNameplateChangesInParameters read
            // _parameters.Nameplate, so an empty NameplateData is created when none was passed.
            if (_parameters.Nameplate == null) _parameters.Nameplate = new NameplateData();

            // A non-null Asset must be an AssetSensorResponse, because the direct cast throws
            // InvalidCastException for any other type. Its AssetProperties are merged into the
            // nameplate data before the list is built from it.
            if (_parameters.Asset != null) _parameters.Nameplate.MergeWith(new NameplateData(((AssetSensorResponse)_parameters.Asset).AssetProperties));

            var nameplateList = await GetScenario().GetNameplateListAsync();
            NameplateList = new ObservableCollection<NameplateModel>(nameplateList);
            // Computes suggested values for every item once the list is in place, because the
            // related-property checks read other items' primary values.
            OnNameplateListUpdated();
        }

        /// <summary>
        /// On the summary, back only returns to the pager and stays on this page. On the pager, the
        /// scenario hook runs first, so AddAsset and EditNameplateInfo can copy edited values into
        /// _parameters before base navigation leaves.
        /// </summary>
        public override void OnBackRequested()
        {
            if (ShowNameplateSummary)
            {
                ShowNameplateEdit = true;
                ShowNameplateSummary = false;
            }
            else
            {
                GetScenario().OnBackRequested();
                base.OnBackRequested();
            }
        }

        #endregion

        #region Commands

        private void CmdShowNameplateSummary()
        {
            ShowNameplateSummary = true;
            ShowNameplateEdit = false;
        }

        /// <summary>
        /// Jumps from a summary entry to its page in the pager. IndexOf gives -1 for an item that
        /// is not in the list.
        /// </summary>
        private void CmdGoNameplateItem(NameplateModel selectedItem)
        {
            ShowNameplateSummary = false;
            ShowNameplateEdit = true;
            SelectedIndex = NameplateList.IndexOf(selectedItem);
        }

        /// <summary>
        /// The first Done press on the pager only opens the summary. Pressing Done on the summary
        /// validates the whole list and may confirm it.
        /// </summary>
        private async Task CmdDoneAsync()
        {
            if (ShowNameplateSummary) await ValidateAllNameplatesAsync();
            else CmdShowNameplateSummary();
        }

        private async Task CmdAddNameplatePictureAsync()
        {
            // Created once. Later calls reuse the same object, so any state the picture page keeps
            // in it survives between visits.
            if (_pictureParameters == null)
            {
                _pictureParameters = new AssetPictureParameters
                {
                    Asset = _parameters.Asset,
                    AssetImageSet = AssetImageSet,
                    RequestedPictureTypes = RequestedPictureTypes.Nameplate,
                    SavePictures = GetScenario().GetSavePictures(),
                    UnsavedPicturesResult = _parameters.AddPictureRequests
                };
            }
            await Navigation.GoPageAsync<IPictureListPage>(_pictureParameters);
        }

        private void CmdChangePage(int index)
        {
            // Only the page that was just shown gets fresh suggestions, because related values
            // entered on other pages may have changed what is valid for it.
            UpdateSuggestedValues(index);
        }

		private async Task CmdValidateNameplateValueAsync(NameplateValueChangedArgs args)
		{
			// The pager advances only when ValidateNameplatePropertyAsync returns true and the
			// caller asked to go on. After the last item it opens the summary. For example, with 5
			// items and SelectedIndex 4, 4 + 1 < 5 is false, so the summary is shown.
			var canGoNext = await ValidateNameplatePropertyAsync(args.PropertyType);
			if (canGoNext && args.GoNext)
			{
                if (SelectedIndex + 1 < NameplateList.Count) SelectedIndex++;
				else CmdShowNameplateSummary();
			}
		}

        private void CmdConvertSuggestedValues(string propertyType)
        {
            // An unknown property type gives null, which UpdateSuggestedValue ignores.
            var nameplate = NameplateList.FirstOrDefault(x => x.PropertyType.Equals(propertyType));
            UpdateSuggestedValue(nameplate);
        }

        private async Task CmdGoValueSelectionWizardAsync(string propertyType)
        {
            // Only bearing-number properties open the designation page. Any other property type
            // does nothing, which matches the command's can-execute check.
            if (AssetPropertyConstants.IsThisBearingNumberProperty(propertyType))
            {
                var nameplate = NameplateList.FirstOrDefault(p => p.PropertyType == propertyType);
                await Navigation.GoPageAsync<IBearingDesignationPage>(
                    new BearingDesignationParameters { NameplateTitle = nameplate.PropertyName, BearingNameplateItem = nameplate }
                );
            }
        }

        private async Task CmdGoToQRPageAsync(string propertyType)
        {
            await ReadQRCodeAsync(propertyType);
        }

        #endregion

        #region Private methods

        private void UpdateSuggestedValues(int? index = null)
        {
            // A null index selects every item. An index of 2 selects only the third item, through
            // the indexed Where overload. A null NameplateList does nothing.
            NameplateList?
                .Where((nameplate, i) => index == null || index == i)
                .Foreach(nameplate => UpdateSuggestedValue(nameplate));
        }

        /// <summary>
        /// Rebuilds one item's SuggestedPrimaryValues from the builder's suggestions for its
        /// property type. Suggestions that fail CheckSuggestedValueValidity are dropped, the rest
        /// are converted to metric when the item has a unit group, and each is formatted to the
        /// property's precision.
        /// </summary>
        private void UpdateSuggestedValue(NameplateModel nameplate)
        {
            if (nameplate == null) return;

            // Every item's PropertyType must appear in the builder's AssetTypeProperties, because
            // the next line dereferences the match.
            var assetTypeProperty = _nameplateBuilder.AssetTypeProperties.FirstOrDefault(x => x.AssetPropertyType.Equals(nameplate.PropertyType));

            // With no suggestions, the item's existing SuggestedPrimaryValues are left unchanged.
            if (!assetTypeProperty.SuggestedValues.Any()) return;

            var format = StringUtils.CreateFormatForPrecision(assetTypeProperty.AssetPropertyPrecision);
            var suggestedValues = new ObservableCollection<string>();

            foreach (var suggestedValue in assetTypeProperty.SuggestedValues)
            {
                if (CheckSuggestedValueValidity(suggestedValue))
                {
                    var value = suggestedValue.AssetPropertyValue?.ToString();

                    // A unit group ID above zero marks the item as unit-bearing. The item's
                    // SecondaryValue selects the unit standard that the stored suggestion is read
                    // in.
                    if (_measurementUnitUtils != null && nameplate.UnitGroup?.MeasurementUnitGroupID > 0)
                    {
                        // take current unit standard ...
                        MeasurementUnitStandard? currentStandard = _measurementUnitUtils.GetUnitStandard(nameplate.UnitGroup.MeasurementUnitGroupID, nameplate.SecondaryValue);
                        // ... and convert always to Metric
                        value = _measurementUnitUtils.GetConvertedValue(value, nameplate.UnitGroup.MeasurementUnitGroupID, currentStandard, MeasurementUnitStandard.Metric); 
                    }

                    var formattedValue = GetFormattedSuggestedValue(value, format);

                    suggestedValues.Add(formattedValue);
                }
            }
            // A new collection replaces the previous one rather than being merged into it.
            nameplate.SuggestedPrimaryValues = suggestedValues;
        }

        /// <summary>
        /// A suggestion with no related properties is valid. Otherwise related properties are
        /// grouped by type, and every group needs at least one value equal to the current
        /// PrimaryValue of the list item of that type. So the check is AND across types and OR
        /// within a type. For example, {Poles 2, Poles 4, Frequency 50} with current Poles "4" and
        /// Frequency "60" fails on Frequency.
        /// </summary>
        private bool CheckSuggestedValueValidity(AssetPropertySuggestedValue suggestedValue)
        {
            var isValid = true;

            // The != true test treats a null suggestion, null RelatedProperties and an empty list
            // alike as valid.
            if (suggestedValue?.RelatedProperties?.Any() != true) return true;

            // get all distinct related properties and group them by AssetPropertyType
            var groupedPropertiesByType = suggestedValue.RelatedProperties.GroupBy(p => p.AssetPropertyType);

            foreach (var relatedPropertyGroup in groupedPropertiesByType)
            {
                // Each group starts as failed and passes only on a match, so a group whose item is
                // missing or empty fails.
                isValid = false;

                // find the nameplate for the property type
                var propertyValueToCheck = NameplateList.FirstOrDefault(x => x.PropertyType.Equals(relatedPropertyGroup.Key))?.PrimaryValue;

                // check from properties of the same type if at least one matches
                foreach (var relatedProperty in relatedPropertyGroup)
                {
                    if (!string.IsNullOrEmpty(propertyValueToCheck))
                    {
                        // The comparison is an exact string match, so "4" and "4.0" do not match.
                        if (propertyValueToCheck.Equals(relatedProperty.AssetPropertyValue?.ToString()))
                        {
                            isValid = true;
                            break;
                        }
                    }
                }

                // The first failing group ends the check, and the method returns false.
                if (!isValid) break;
            }

            return isValid;
        }

        private string GetFormattedSuggestedValue(string value, string format)
        {
            // Numeric text is reformatted with the precision format through LocalizeUtils.
            // Non-numeric text is returned unchanged.
            if (value.TryParseDouble(out double doubleResult))
            {
                return LocalizeUtils.ToString(doubleResult, format);
            }

            return value;
        }

        private async Task ValidateAllNameplatesAsync()
        {
            // The validator returns a flag and an optional message for the whole list and firmware
            // version.
            var (isValid, message) = await _nameplateValidator.ValidateAllAsync(NameplateList, _parameters.FirmwareVersion);

            // Valid with a message shows a Cancel/Proceed dialog, and only Ok confirms. Valid
            // without a message confirms at once. Invalid shows the message and stays on the
            // summary.
            if (isValid)
            {
                if (!string.IsNullOrEmpty(message))
                {
                    await Popup.ShowMessageAsync(Localization.GetString("Title_CheckConfiguration"), message,
                                                 Localization.GetString("Button_Cancel").ToUpper(), Localization.GetString("Text_Proceed").ToUpper(),
                                                 result => { if (result == DialogResult.Ok) GetScenario().OnNameplateConfirmed(); });
                }
                else
                {
                    GetScenario().OnNameplateConfirmed();
                }
            }
            else
            {
                await Popup.ShowMessageAsync(message);
            }
        }

        /// <summary>
        /// Returns false when no item has the property type. A value that fails validation without
        /// a message also returns false, but shows no popup and leaves the value unchanged.
        /// </summary>
        private async Task<bool> ValidateNameplatePropertyAsync(string propertyType)
        {
            var canGoNext = false;

            var nameplate = NameplateList.FirstOrDefault(x => x.PropertyType.Equals(propertyType));

            if (nameplate != null)
            {
                var (isValid, message) = await _nameplateValidator.ValidateValueAsync(nameplate);
                var hasMessage = !string.IsNullOrEmpty(message);

                // Computed before any popup. A valid value that comes with a message still returns
                // false, so the pager stays on that item after the message is shown.
                canGoNext = CanGoNext(nameplate, isValid, hasMessage);

                if (isValid)
				{
					if (hasMessage) 
                        await Popup.ShowMessageAsync(null, message, null, null, null);

                    // Lets the validator recompute dependent values across the list. It reports
                    // each one through OnRelevantNameplateValueHandler.
                    await _nameplateValidator.CalculateRelevantValuesAsync(nameplate, NameplateList, _parameters.FirmwareVersion, OnRelevantNameplateValueHandler);
				} 
				else if (hasMessage)
                {
                    await Popup.ShowMessageAsync(null, message, null, null, null);
                    //if value is invalid, we have to reset it
                    var assetProp = _parameters.Nameplate?.FirstOrDefault(p => p.AssetPropertyType == nameplate.PropertyType);
                    _nameplateBuilder.ResetNameplateItemValue(nameplate, assetProp);
				}
            }

            return canGoNext;
        }

        /// <summary>
        /// Writes recalculated values into _parameters.Nameplate, not into NameplateList. Property
        /// types with no entry there are ignored.
        /// </summary>
        private void OnRelevantNameplateValueHandler(string propertyType, string propertyValue)
        {
            var nameplate = _parameters.Nameplate.FirstOrDefault(p => p.AssetPropertyType == propertyType);
            if (nameplate != null)
            {
                switch (propertyType)
                {
                    // The shaft rotation type is routed to the motor-type logic instead of being
                    // copied straight in.
                    case "ShaftRotationType":
                        HandleMotorTypeChange(nameplate, propertyValue);
                        break;
                    default:
                        nameplate.AssetPropertyValue = propertyValue;
                        break;
                }
            }
        }

        /// <summary>
        /// Advancing needs all of these: the model's own CanGoNext, a valid value, a non-empty
        /// primary value, no message, and a chosen secondary value whenever secondary values are
        /// offered. For example, primary "50" with secondaries available but none chosen returns
        /// false.
        /// </summary>
        private bool CanGoNext(NameplateModel nameplate, bool isValid, bool hasMessage)
        {
            var primaryNotNull = !string.IsNullOrEmpty(nameplate.PrimaryValue);
            var anySecondaryAvailable = nameplate.AvailableSecondaryValues?.Any() == true;
            var secondaryIsNull = string.IsNullOrEmpty(nameplate.SecondaryValue);
            var containsSecondary = anySecondaryAvailable && secondaryIsNull;

            return nameplate.CanGoNext && isValid && primaryNotNull && !hasMessage && !containsSecondary;
        }

        private void HandleMotorTypeChange(AssetPropertyResponse motorTypeNameplate, string propertyValue)
        {
            // An Induction value is applied directly. Any other value, while the stored value is
            // not already Synchronous, asks the user. If the stored value is already Synchronous,
            // nothing changes.
            if (propertyValue == ComoMotorEnums.MotorType.Induction.ToString())
            {
                motorTypeNameplate.AssetPropertyValue = ComoMotorEnums.MotorType.Induction.ToString();
            }
            else if (motorTypeNameplate.AssetPropertyValue != ComoMotorEnums.MotorType.Synchronous.ToString())
            {
                ShowSynchronousMotorPopup(motorTypeNameplate);
            }
        }

        /// <summary>
        /// The left (cancel) button is labelled Induction and the right (confirm) button
        /// Synchronous. So DialogResult.Ok sets Synchronous, and any other result sets Induction
        /// and then shows a warning.
        /// </summary>
        private async void ShowSynchronousMotorPopup(AssetPropertyResponse motorTypeNameplate)
        {
            var popupManager = Popup;
            var title = Localization.GetString("Title_SynchronousMotorSettings");
            var message = Localization.GetString("Text_SynchronousMotorSettings");
            var buttonLeft = Localization.GetString("Text_Induction");
            var buttonRight = Localization.GetString("Text_Synchronous");
            var action = new DialogClosedEventHandler(async result =>
            {
                if (result == DialogResult.Ok)
                {
                    motorTypeNameplate.AssetPropertyValue = ComoMotorEnums.MotorType.Synchronous.ToString();
                }
                else
                {
                    motorTypeNameplate.AssetPropertyValue = ComoMotorEnums.MotorType.Induction.ToString();
                    await Popup.ShowMessageAsync(
                        Localization.GetString("Text_Warning"),
                        Localization.GetString("Text_SynchronousMotorWarning"),
                        null,
                        Localization.GetString("Button_OK"));
                }
            });

            await popupManager.ShowMessageAsync(title, message, buttonLeft, buttonRight, action);
        }

        /// <summary>
        /// The progress indicator is hidden after the navigation call returns. When camera
        /// permission is refused, it is only hidden, with no message and no navigation.
        /// </summary>
        private async Task ReadQRCodeAsync(string propertyType)
        {
            await Popup.ShowProgressAsync();

            var result = await PermissionUtils.CheckPermissionAsync(PermissionType.Camera);

            if (result)
            {
                await Navigation.GoPageAsync<IBarcodeScanPage>(new BarcodeScanParameters
                {
                    ScanEndAction = qrCode => OnReturnFromBarcodScanPage(qrCode, propertyType)
                });
            }

            await Popup.HideProgressAsync();
        }

        /// <summary>
        /// Runs when the scanner finishes. The scanner page is closed first, and then the builder
        /// applies the code to the item, with the whole list passed along. When the builder rejects
        /// the code, the Retry (Ok) button restarts the whole read, including the permission check.
        /// </summary>
        private async void OnReturnFromBarcodScanPage(string qrCode, string propertyType)
        {
            await Navigation.GoBackAsync();

            var nameplateModel = NameplateList.FirstOrDefault(p => p.PropertyType == propertyType);
            var valid = _nameplateBuilder.SetNameplateQRValue(nameplateModel, qrCode, NameplateList);

            if (!valid)
            {
                await Popup.ShowMessageAsync(
                    Localization.GetString("Title_QRCodeScanError"),
                    Localization.GetString("Text_QRCodeScanError"),
                    Localization.GetString("Button_Cancel"),
                    Localization.GetString("Button_Retry"),
                    async dialogResult => { if (dialogResult == DialogResult.Ok) await ReadQRCodeAsync(propertyType); });
            }
        }


        private void BuildSensorDependencies()
        {
            // Checks support first, so a missing registration surfaces as a NotSupportedException
            // naming the sensor type instead of a container resolve failure.
            if(!IsSupported(_parameters.SensorTypeKey))
            {
                throw new NotSupportedException(
                    $"{nameof(INameplateModelBuilder)} and {nameof(INameplateValidator)} should be implemented for {_parameters.SensorTypeKey}");
            }

            _nameplateBuilder = DependencyManager.ResolveKeyed<INameplateModelBuilder>(_parameters.SensorTypeKey);
            _nameplateValidator = DependencyManager.ResolveKeyed<INameplateValidator>(_parameters.SensorTypeKey);
        }

		private async void LoadImage()
		{
			// Runs only while no image set is assigned. The asset takes precedence, then the image
			// set passed in, then a new empty set.
			if (AssetImageSet == null)
			{
				AssetImageSet = _parameters.Asset ?? _parameters.AssetImageSet ?? new AssetImageSet();

				// The nameplate image is downloaded only when the set has none yet and the asset
				// is an AssetSensorResponse with a UniqueID.
				if (AssetImageSet.NameplateImageSource == null && (_parameters.Asset as AssetSensorResponse)?.UniqueID != null)
				{
					var imageData = await PictureUtils.GetNameplateImageAsync(_parameters.Asset);
					AssetImageSet.NameplateImageSource = imageData;
				}
			}
		}

        /// <summary>
        /// Both OnCreate and the AddAsset optional-fields step call this after the list changes, so
        /// suggestions are recomputed for every item.
        /// </summary>
        private void OnNameplateListUpdated()
        {
            UpdateSuggestedValues();
        }

        /// <summary>
        /// Copies each item's PrimaryValue back into the matching _parameters.Nameplate entry, so
        /// the edits are kept when the user leaves by back. Items with no matching entry are
        /// skipped.
        /// </summary>
        private void SaveNameplateChangesInParameters()
        {
            if (NameplateList != null)
            {
                foreach (var item in NameplateList)
                {
                    var nameplate = _parameters.Nameplate.FirstOrDefault(p => p.AssetPropertyType.Equals(item.PropertyType));
                    if (nameplate != null) nameplate.AssetPropertyValue = item.PrimaryValue;
                }
            }
        }

        private bool CanGoValueSelectionWizardExecute(string propertyType)
        {
            return AssetPropertyConstants.IsThisBearingNumberProperty(propertyType);
        }

        /// <summary>
        /// Static, so callers can test a sensor type before navigating here. Both the builder and
        /// the validator must be registered for the key.
        /// </summary>
        public static bool IsSupported(SensorTypeKey sensorTypeKey)
        {
            return DependencyManager.IsSupported<INameplateModelBuilder>(sensorTypeKey) && DependencyManager.IsSupported<INameplateValidator>(sensorTypeKey);
        }

        #endregion


        #region Sensor Commissioning scenarios


        /// <summary>
        /// Edits the main nameplate of an existing asset. It saves edits on back, sends the list
        /// plus any UpdatedNameplateItems to the server, and also builds nameplate data for the
        /// sensor.
        /// </summary>
        class EditNameplateInfoScenario : EditBaseScenario, ISetNameplateScenario
        {
            public CommissioningScenario Key => CommissioningScenario.EditNameplateInfo;

            public EditNameplateInfoScenario(EditAssetUseCase editAssetUseCase) : base(editAssetUseCase) { }


            string ISetNameplateScenario.GetTitle()
            {
                return VM.Localization.GetString("Title_Nameplate");
            }

            string ISetNameplateScenario.GetSummary()
            {
                return VM.Localization.GetString("Title_Summary");
            }

            bool ISetNameplateScenario.GetEditImageAllowed()
            {
                return true;
            }

            string ISetNameplateScenario.GetStaticImage()
            {
                return null;
            }

            bool ISetNameplateScenario.GetSavePictures()
            {
                return true;
            }

            async Task<IEnumerable<NameplateModel>> ISetNameplateScenario.GetNameplateListAsync()
            {
                return await VM._nameplateBuilder.BuildSensorNameplateParametersAsync(VM._parameters.Nameplate, VM._parameters.FirmwareVersion);
            }

            void ISetNameplateScenario.OnBackRequested()
            {
                VM.SaveNameplateChangesInParameters();
            }

            void ISetNameplateScenario.OnNameplateConfirmed()
            {
                EditAsset();
            }

            protected override IEnumerable<AssetPropertyResponse> GetUpdatedAssetProperties()
            {
                // Adds the items already collected in _parameters.UpdatedNameplateItems to the
                // visible list before the server data is built, and passes true as the last
                // argument.
                var allNameplates = new List<NameplateModel>(VM.NameplateList);
                if (VM._parameters.UpdatedNameplateItems != null)
                    allNameplates.AddAll(VM._parameters.UpdatedNameplateItems);
                return VM._nameplateBuilder.BuildUpdatedNameplateDataForServer(allNameplates, VM._parameters.Nameplate, true);
            }

            protected override NameplateData GetNameplateForSensor()
            {
                return VM._nameplateBuilder.BuildUpdatedNameplateDataForSensor(VM._parameters.Nameplate, VM.NameplateList);
            }

            protected override string GetSuccessMessage()
            {
                return VM.Localization.GetString("Text_EditNameplateInfoSuccess");
            }
        }


        /// <summary>
        /// Edits additional asset information. Back does not save edits, and GetNameplateForSensor
        /// returns null, so nothing is built for the sensor.
        /// </summary>
        class EditAdditionalInfoScenario : EditBaseScenario, ISetNameplateScenario
        {
            public CommissioningScenario Key => CommissioningScenario.EditAdditionalInfo;

            public EditAdditionalInfoScenario(EditAssetUseCase editAssetUseCase) : base(editAssetUseCase) { }


            string ISetNameplateScenario.GetTitle()
            {
                return VM.Localization.GetString("Title_Additional_Information");
            }

            string ISetNameplateScenario.GetSummary()
            {
                return VM.Localization.GetString("Title_Summary");
            }

            bool ISetNameplateScenario.GetEditImageAllowed()
            {
                return true;
            }

            string ISetNameplateScenario.GetStaticImage()
            {
                return null;
            }

            bool ISetNameplateScenario.GetSavePictures()
            {
                return true;
            }

            async Task<IEnumerable<NameplateModel>> ISetNameplateScenario.GetNameplateListAsync()
            {
                // Passes null as the list of existing items, whereas the AddAsset optional step
                // passes the current NameplateList.
                return await VM._nameplateBuilder.BuildAdditionalParametersAsync(VM._parameters.Nameplate, VM._parameters.FirmwareVersion, null);
            }

            void ISetNameplateScenario.OnBackRequested()
            {
                // NO-OP
            }

            void ISetNameplateScenario.OnNameplateConfirmed()
            {
                EditAsset();
            }

            protected override IEnumerable<AssetPropertyResponse> GetUpdatedAssetProperties()
            {
                return VM._nameplateBuilder.BuildUpdatedNameplateDataForServer(VM.NameplateList, VM._parameters.Nameplate, false);
            }

            protected override NameplateData GetNameplateForSensor()
            {
                return null;
            }

            protected override string GetSuccessMessage()
            {
                return VM.Localization.GetString("Text_EditAdditionalInfoSuccess");
            }
        }


        /// <summary>
        /// Regreasing edit without image editing, showing a fixed static image. Only the server
        /// properties are updated, because no nameplate is built for the sensor.
        /// </summary>
        class EditRegreasingScenario : EditBaseScenario, ISetNameplateScenario
        {
            public CommissioningScenario Key => CommissioningScenario.EditRegreasing;

            public EditRegreasingScenario(EditAssetUseCase editAssetUseCase) : base(editAssetUseCase) { }


            string ISetNameplateScenario.GetTitle()
            {
                return VM.Localization.GetString("Title_Regreasing");
            }

            string ISetNameplateScenario.GetSummary()
            {
                return VM.Localization.GetString("Title_Regreasing");
            }

            bool ISetNameplateScenario.GetEditImageAllowed()
            {
                return false;
            }

            string ISetNameplateScenario.GetStaticImage()
            {
                return "regreasing_gear.png";
            }

            bool ISetNameplateScenario.GetSavePictures()
            {
                return true;
            }

            async Task<IEnumerable<NameplateModel>> ISetNameplateScenario.GetNameplateListAsync()
            {
                return await VM._nameplateBuilder.BuildRegreasingParametersAsync(VM._parameters.Nameplate, VM._parameters.FirmwareVersion);
            }

            void ISetNameplateScenario.OnBackRequested()
            {
                // NO-OP
            }

            void ISetNameplateScenario.OnNameplateConfirmed()
            {
                EditAsset();
            }

            protected override IEnumerable<AssetPropertyResponse> GetUpdatedAssetProperties()
            {
                return VM._nameplateBuilder.BuildUpdatedNameplateDataForServer(VM.NameplateList, VM._parameters.Nameplate, false);
            }

            protected override NameplateData GetNameplateForSensor()
            {
                return null;
            }

            protected override string GetSuccessMessage()
            {
                return VM.Localization.GetString("Text_EditRegreasingSuccess");
            }
        }


        /// <summary>
        /// Cartridge replacement without image editing or picture saving. Unlike regreasing, it
        /// also builds nameplate data for the sensor.
        /// </summary>
        class ReplaceCartridgeScenario : EditBaseScenario, ISetNameplateScenario
        {
            public CommissioningScenario Key => CommissioningScenario.ReplaceCartridge;

            public ReplaceCartridgeScenario(EditAssetUseCase editAssetUseCase) : base(editAssetUseCase) { }


            string ISetNameplateScenario.GetTitle()
            {
                return VM.Localization.GetString("Text_ReplaceCartridge");
            }

            string ISetNameplateScenario.GetSummary()
            {
                return VM.Localization.GetString("Title_Summary");
            }

            bool ISetNameplateScenario.GetEditImageAllowed()
            {
                return false;
            }

            string ISetNameplateScenario.GetStaticImage()
            {
                return "replace_cartridge_static.png";
            }

            bool ISetNameplateScenario.GetSavePictures()
            {
                return false;
            }

            async Task<IEnumerable<NameplateModel>> ISetNameplateScenario.GetNameplateListAsync()
            {
                return await VM._nameplateBuilder.BuildCartridgeParametersAsync(VM._parameters.Nameplate, VM._parameters.FirmwareVersion);
            }

            void ISetNameplateScenario.OnBackRequested()
            {
                // NO-OP
            }

            void ISetNameplateScenario.OnNameplateConfirmed()
            {
                EditAsset();
            }

            protected override IEnumerable<AssetPropertyResponse> GetUpdatedAssetProperties()
            {
                return VM._nameplateBuilder.BuildUpdatedNameplateDataForServer(VM.NameplateList, VM._parameters.Nameplate, false);
            }

            protected override NameplateData GetNameplateForSensor()
            {
                return VM._nameplateBuilder.BuildUpdatedNameplateDataForSensor(VM._parameters.Nameplate, VM.NameplateList);
            }

            protected override string GetSuccessMessage()
            {
                return VM.Localization.GetString("Text_ReplaceCartridgeSuccess");
            }
        }


        /// <summary>
        /// Creates a new asset instead of editing one. _showingOptionalNameplate makes sure the
        /// prompt about optional fields appears at most once.
        /// </summary>
        class AddAssetScenario : ViewModelScenarioBase<SetNameplateViewModel>, ISetNameplateScenario
        {
            private readonly AddAssetUseCase _addAssetUseCase;
            private readonly PackageDropRepository _packageDropRepo;
            private bool _showingOptionalNameplate;

            public CommissioningScenario Key => CommissioningScenario.AddAsset;

            public AddAssetScenario(AddAssetUseCase addAssetUseCase, PackageDropRepository packageDropRepository)
            {
                _addAssetUseCase = addAssetUseCase;
                _packageDropRepo = packageDropRepository;
                _showingOptionalNameplate = false;
            }


            string ISetNameplateScenario.GetTitle()
            {
                return VM.Localization.GetString("Title_Nameplate");
            }

            string ISetNameplateScenario.GetSummary()
            {
                return VM.Localization.GetString("Title_Summary");
            }

            bool ISetNameplateScenario.GetEditImageAllowed()
            {
                return true;
            }

            string ISetNameplateScenario.GetStaticImage()
            {
                return null;
            }

            bool ISetNameplateScenario.GetSavePictures()
            {
                return false;
            }

            async Task<IEnumerable<NameplateModel>> ISetNameplateScenario.GetNameplateListAsync()
            {
                return await VM._nameplateBuilder.BuildSensorNameplateParametersAsync(VM._parameters.Nameplate, VM._parameters.FirmwareVersion);
            }

            void ISetNameplateScenario.OnBackRequested()
            {
                VM.SaveNameplateChangesInParameters();
            }

            void ISetNameplateScenario.OnNameplateConfirmed()
            {
                // On the first confirmation, if the builder has optional fields, the user is asked
                // about them. Once they have been shown, or when there are none, the asset is
                // created.
                if (!_showingOptionalNameplate && VM._nameplateBuilder.HasOptionalFields()) AskIfWantToSetOptionalNameplateFields();
                else AddAsset();
            }


            private async void AskIfWantToSetOptionalNameplateFields()
            {
                // Not Now creates the asset at once. OK appends the optional items to the pager.
                await VM.Popup.ShowMessageAsync(
                    title: VM.Localization.GetString("Dialog_Title_Optional_Parameters"),
                    message: VM.Localization.GetString("Dialog_Description_Optional_Parameters"),
                    cancelText: VM.Localization.GetString("Button_Not_Now"),
                    confirmText: VM.Localization.GetString("Button_OK"),
                    dialogClosedCallback: r => { if (r == DialogResult.Ok) ShowOptionalNameplateParameters(); else AddAsset(); });
            }

            /// <summary>
            /// The flag is set before the await, so the next confirmation creates the asset. The
            /// index is the old count, which is where the first optional item lands. For example, 6
            /// mandatory items put the first optional item at index 6.
            /// </summary>
            private async void ShowOptionalNameplateParameters()
            {
                _showingOptionalNameplate = true;
                int index = VM.NameplateList.Count;
                IEnumerable<NameplateModel> optionals = await VM._nameplateBuilder.BuildAdditionalParametersAsync(VM._parameters.Nameplate, VM._parameters.FirmwareVersion, VM.NameplateList);
                VM.NameplateList.AddAll(optionals);
                VM.SelectedIndex = index;
                VM.OnNameplateListUpdated();
                VM.ShowNameplateSummary = false;
                VM.ShowNameplateEdit = true;
            }

            /// <summary>
            /// Builds the sensor nameplate and the server property list, looks up the asset type
            /// name from the package drop repository, and then runs the add use case. No progress
            /// popup is shown here, and this method does not navigate afterwards.
            /// </summary>
            private async void AddAsset()
            {
                // build an asset-specific data structure
                NameplateData nameplate = VM._nameplateBuilder.BuildUpdatedNameplateDataForSensor(VM._parameters.Nameplate, VM.NameplateList);

                // build the general asset property list
                var updatedAssetProperties = GetUpdatedAssetProperties();
                var newAsset = AssetUtils.BuildNewAsset(VM._parameters, VM.SessionStore, await _packageDropRepo.GetAssetTypeNameAsync(VM._parameters.SensorTypeKey.AssetType), updatedAssetProperties, VM._parameters.Asset);

                await _addAssetUseCase.ExecuteAsync(new AddAssetUseCase.Parameter
                {
                    AddAssetRequest = newAsset,
                    UnmonitoredAsset = VM._parameters.Asset,
                    PictureRequests = VM._parameters.AddPictureRequests,
                    FeatureRequests = VM._parameters.SensorFeatureRequests,
                    ResetSensor = VM._parameters.ResetSensor,
                    NameplateForSensor = nameplate,
                    SensorResponse = VM._parameters.SensorResponse
                });
            }

            /// <summary>
            /// Works the same way as EditNameplateInfoScenario: the visible list plus
            /// UpdatedNameplateItems, with true as the last argument.
            /// </summary>
            private List<AssetPropertyResponse> GetUpdatedAssetProperties()
            {
                var allNameplates = new List<NameplateModel>(VM.NameplateList);
                if (VM._parameters.UpdatedNameplateItems != null)
                    allNameplates.AddAll(VM._parameters.UpdatedNameplateItems);
                return VM._nameplateBuilder.BuildUpdatedNameplateDataForServer(allNameplates, VM._parameters.Nameplate, true);
            }
        }


        /// <summary>
        /// Shared base for the edit scenarios. EditAsset asks the subclass for the server
        /// properties and the sensor nameplate and runs EditAssetUseCase with this object as the
        /// callback. Both callbacks hide the progress popup and return to the asset dashboard.
        /// </summary>
        private abstract class EditBaseScenario : ViewModelScenarioBase<SetNameplateViewModel>, EditAssetUseCase.ICallback
        {
            private readonly EditAssetUseCase _editAssetUseCase;

            public EditBaseScenario(EditAssetUseCase editAssetUseCase)
            {
                _editAssetUseCase = editAssetUseCase;
            }

            #region scenario-specific code

            protected abstract IEnumerable<AssetPropertyResponse> GetUpdatedAssetProperties();
            protected abstract NameplateData GetNameplateForSensor();
            protected abstract string GetSuccessMessage();

            #endregion

            /// <summary>
            /// The progress popup shown here is hidden in whichever callback the use case calls.
            /// </summary>
            protected async void EditAsset()
            {
                await VM.Popup.ShowProgressAsync();
                // Built before the request object so it can be passed to EditAssetRequest.
                // GetNameplateForSensor may return null for scenarios that do not write to the
                // sensor.
                var updatedAssetProperties = GetUpdatedAssetProperties();

                await _editAssetUseCase.ExecuteAsync(new EditAssetUseCase.Parameters
                {
                    Asset = VM._parameters.Asset,
                    EditRequest = new EditAssetRequest(VM._parameters.Asset, updatedAssetProperties) { FirmwareVersion = VM._parameters.FirmwareVersion },
                    NameplateForSensor = GetNameplateForSensor(),
                }, this);
            }

            #region IEditAssetCallback

            /// <summary>
            /// The success message hides on its own. Its callback marks the asset as updated in
            /// _parameters and then returns to the dashboard.
            /// </summary>
            async void EditAssetUseCase.ICallback.OnEditAssetSuccess(AssetExtendedResponse response)
            {
                await VM.Popup.HideProgressAsync();
                await VM.Popup.ShowMessageAndAutoHideAsync(null, GetSuccessMessage(), r => { VM._parameters.IsAssetUpdatedResult = true; ReturnToAssetPage(); });
            }

            /// <summary>
            /// After an error, OK also returns to the dashboard, but IsAssetUpdatedResult is not
            /// set.
            /// </summary>
            async void EditAssetUseCase.ICallback.OnEditAssetError(string error)
            {
                await VM.Popup.HideProgressAsync();
                await VM.Popup.ShowMessageAsync(VM.Localization.GetString("Text_Error"), error, null, VM.Localization.GetString("Button_OK"), r => ReturnToAssetPage());
            }

            private async void ReturnToAssetPage()
            {
                await VM.Navigation.ReturnPageAsync<IAssetDashboardPage>(true);
            }

            #endregion
        }


        #endregion
    }
}
