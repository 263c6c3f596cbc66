/*
 * Guides the user through a paged list of asset mounting properties, one nameplate item per page,
 * and completes through a scenario chosen by the navigation parameters. OnCreate must run first:
 * it stores the commissioning parameters, resolves a nameplate builder keyed by sensor type,
 * merges the asset's properties into the nameplate, builds the items, seeds their suggested values
 * and sets the first image. Paging and value commands keep the selected page and property type in
 * step. After each value change they re-apply the rule that hides the Bottom terminal box position
 * for foot mountings, then rebuild the image name. On completion the add-asset scenario moves on
 * to the nameplate page, while the edit scenario sends the updated properties to the server
 * through a use case.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.SensorProperties;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms.Internals;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class SetAssetMountingViewModel : CompositePageBaseViewModel<CommissioningScenario, ISetAssetMountingScenario>
    {
        /// <summary>
        /// Set in OnCreate and shared with the nested scenarios through VM; Nameplate,
        /// UpdatedNameplateItems and IsAssetUpdatedResult are written back into it.
        /// </summary>
        private CommissioningParameters _parameters;
        private INameplateModelBuilder _nameplateBuilder;
        /// <summary>
        /// Must always name the property type of the item at _selectedPageNumber; both start at the
        /// first item (page 0) and are changed together only in CmdChangePage.
        /// </summary>
        private string _selectedMountingPropertyType;
        private int _selectedPageNumber;

        public IEnumerable<NameplateModel> MountingNameplateItems { get => Get<IEnumerable<NameplateModel>>(nameof(MountingNameplateItems)); set => Set(value, nameof(MountingNameplateItems)); }
        public string MountingImage { get => Get<string>(nameof(MountingImage)); set => Set(value, nameof(MountingImage)); }

        public SetAssetMountingViewModel(IEnumerable<ISetAssetMountingScenario> scenarios)
            : base(scenarios)
        {
            // The can-execute predicates also show warning popups when they refuse, so evaluating
            // them has a visible side effect.
            CreateCommand(CmdDone, CanComplete);
            CreateCommand<int>(CmdChangePage, CanChangePage);
            CreateCommand<string>(CmdSetMountingValue);
        }

        /// <summary>
        /// Async void, so until the builder call finishes MountingNameplateItems is null;
        /// CanComplete and CanChangePage return false in that window.
        /// </summary>
        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            _parameters = (CommissioningParameters)navigationData;
            _nameplateBuilder = Contracts.DependencyManager.ResolveKeyed<INameplateModelBuilder>(_parameters.SensorTypeKey);

            SetCurrentScenario(_parameters.Scenario);

            // Guarantees a non-null nameplate for MergeWith here and for
            // SaveMountingNameplateItems on back navigation.
            if (_parameters.Nameplate == null) _parameters.Nameplate = new NameplateData();

            if (_parameters.Asset != null)
                _parameters.Nameplate.MergeWith(new NameplateData(_parameters.Asset.AssetProperties));

            MountingNameplateItems = await _nameplateBuilder.BuildMountingParametersAsync(_parameters.Nameplate, _parameters.FirmwareVersion);

            // First throws if the builder returns no items, so at least one mounting item is
            // required.
            _selectedMountingPropertyType = MountingNameplateItems.First().PropertyType;

            // Suggestions are set before the image so the image reflects any value cleared by the
            // suggestion rule.
            InitializeSuggestedValues();
            UpdateMountingImage();
        }

        public override void OnBackRequested()
        {
            base.OnBackRequested();

            // Copies each item's value into the nameplate property with the same
            // AssetPropertyType; items with no matching property are skipped.
            SaveMountingNameplateItems();
        }

        /// <summary>
        /// False when no commissioning is registered for the sensor type, as well as when mounting
        /// settings are disabled.
        /// </summary>
        internal static bool IsSupported(SensorTypeKey sensorTypeKey)
        {
            var commissioning = DependencyManager.ResolveKeyedOrDefault<ISensorCommissioning>(sensorTypeKey);

            return commissioning != null && commissioning.IsMountingSettingsEnabled;
        }

        private void CmdDone()
        {
            // Stored before Complete because the edit scenario reads UpdatedNameplateItems when
            // building the server request.
            _parameters.UpdatedNameplateItems = MountingNameplateItems;
            GetScenario().Complete();
        }

        private void CmdChangePage(int pageNumber)
        {
            // ElementAt throws when pageNumber is outside the item list.
            _selectedMountingPropertyType = MountingNameplateItems.ElementAt(pageNumber).PropertyType;
            _selectedPageNumber = pageNumber;

            UpdateMountingImage();
        }

        private void CmdSetMountingValue(string value)
        {
            // The suggestion rule runs before the image update because it may clear the terminal
            // box value, which shortens the image name.
            MountingNameplateItems.ElementAt(_selectedPageNumber).PrimaryValue = value;

            UpdateSuggestedValues();

            UpdateMountingImage();
        }

        private void InitializeSuggestedValues()
        {
            InitializeSuggestedValues<AssetMountingType>();
            InitializeSuggestedValues<TerminalBoxPosition>();
            InitializeSuggestedValues<SensorMountingOrientation>();
            UpdateSuggestedValues();
        }

        /// <summary>
        /// Replaces the item's suggestions with every name of enum T as a string; Enum.GetValues
        /// throws if T is a struct that is not an enum.
        /// </summary>
        private void InitializeSuggestedValues<T>() where T : struct
        {
            var propertyType = AssetMountingUtils.GetMountingPropertyType<T>();

            MountingNameplateItems.First(p => p.PropertyType == propertyType).SuggestedPrimaryValues
                = new ObservableCollection<string>(Enum.GetValues(typeof(T)).Cast<T>().Select(p => p.ToString()));
        }

        private bool CanChangePage(int destinationPage)
        {
            // Moving back or staying on the same page is always allowed; moving forward requires
            // the current page's value, otherwise a warning is shown.
            return destinationPage > _selectedPageNumber ? CheckSelectedMountingNameplateItemValue() : true;
        }

        private bool CanComplete()
        {
            return CheckMountingNameplateItemValues();
        }

        /// <summary>
        /// Zero empty values passes; exactly one shows a warning naming that property; two or more
        /// show the generic empty-fields warning. Any empty value returns false.
        /// </summary>
        private bool CheckMountingNameplateItemValues()
        {
            if (MountingNameplateItems == null) return false;

            var numberOfEmptyValues = MountingNameplateItems.Count(p => string.IsNullOrEmpty(p.PrimaryValue));

            if (numberOfEmptyValues == 0) return true;

            if (numberOfEmptyValues == 1)
            {
                var mountingPropertyType = MountingNameplateItems.First(p => string.IsNullOrEmpty(p.PrimaryValue)).PropertyType;
                ShowEmptyMountingWarningPopUp(mountingPropertyType);
            }
            else
            {
                ShowEmptyMountingWarningPopUp();
            }

            return false;
        }

        private bool CheckSelectedMountingNameplateItemValue()
        {
            if (MountingNameplateItems == null) return false;

            var isEmpty = string.IsNullOrEmpty(GetMountingNameplateItemValue(_selectedMountingPropertyType));

            if (isEmpty) ShowEmptyMountingWarningPopUp(_selectedMountingPropertyType);

            return !isEmpty;
        }

        private void ShowEmptyMountingWarningPopUp(string mountingPropertyType = null)
        {
            // For example, an empty TerminalBoxPosition item uses the key
            // "MountingWarning_TerminalBoxPosition"; with no property type the generic key is
            // used.
            var resourceKey = mountingPropertyType != null ? "MountingWarning_" + mountingPropertyType : "MountingWarning_EmptyFields";

            // Not awaited, so the predicate returns while the message is still showing.
            Popup.ShowMessageAsync(Localization.GetString(resourceKey), true);
        }
        
        /// <summary>
        /// Appends one image name per page from page 0 up to the selected page, stopping at the
        /// first empty value. With page 1 selected, a value on page 0 and none on page 1, the
        /// result is "mounting_" plus page 0's image name plus ".png".
        /// </summary>
        private void UpdateMountingImage()
        {
            var filename = "mounting";

            for (int i = 0; i <= _selectedPageNumber; i++)
            {
                var propertyType = MountingNameplateItems.ElementAt(i).PropertyType;
                var propertyValue = GetMountingNameplateItemValue(propertyType);

                if (string.IsNullOrEmpty(propertyValue))
                {
                    break;
                }

                filename += "_" + AssetMountingUtils.GetMountingImageName(propertyValue);
            }

            filename += ".png";

            MountingImage = filename;
        }

        /// <summary>
        /// footMounted is true when Bottom is currently among the terminal box suggestions. For
        /// foot mountings, Bottom is removed and a chosen Bottom value is cleared. Otherwise Bottom
        /// is put back as the second suggestion if it is missing.
        /// </summary>
        private void UpdateSuggestedValues()
        {
            var terminalBoxPosition = MountingNameplateItems.First(p => p.PropertyType == "TerminalBoxPosition");
            // First throws unless an item with the property type "TerminalBoxPosition" exists.
            var footMounted = terminalBoxPosition.SuggestedPrimaryValues.Any(p => p == TerminalBoxPosition.Bottom.ToString());

            if (IsFootSideMounted())
            {
                if (footMounted)
                {
                    var position = GetMountingNameplateItemValue<TerminalBoxPosition>();

                    // Cleared before removal so the selected value never names a suggestion that
                    // is no longer offered.
                    if (position == TerminalBoxPosition.Bottom) SetMountingNameplateItemValue<TerminalBoxPosition>(null);

                    terminalBoxPosition.SuggestedPrimaryValues.Remove(TerminalBoxPosition.Bottom.ToString());
                }
            }
            else
            {
                if (!footMounted)
                    terminalBoxPosition.SuggestedPrimaryValues.Insert(1, TerminalBoxPosition.Bottom.ToString());
            }
        }

        /// <summary>
        /// An empty or unparseable mounting type gives null, which counts as not foot mounted.
        /// </summary>
        private bool IsFootSideMounted()
        {
            var assetMountingType = GetMountingNameplateItemValue<AssetMountingType>();
            return assetMountingType == AssetMountingType.FootMount ||
                   assetMountingType == AssetMountingType.FootMountFlangeMount ||
                   assetMountingType == AssetMountingType.FootMountFaceMount;
        }

        private void SaveMountingNameplateItems()
        {
            MountingNameplateItems?.ForEach(item =>
            {
                var prop = _parameters.Nameplate.FirstOrDefault(p => item.PropertyType == p.AssetPropertyType);
                if (prop != null) prop.AssetPropertyValue = item.PrimaryValue;
            });
        }

        /// <summary>
        /// Returns null when the stored string does not parse as T, including when it is null or
        /// empty.
        /// </summary>
        private T? GetMountingNameplateItemValue<T>() where T : struct
        {
            var mountingPropertyType = AssetMountingUtils.GetMountingPropertyType<T>();
            var itemValue = GetMountingNameplateItemValue(mountingPropertyType);
            if (Enum.TryParse(itemValue, out T enumValue)) return enumValue;

            return null;
        }

        private string GetMountingNameplateItemValue(string mountingPropertyType)
        {
            return MountingNameplateItems.First(p => p.PropertyType == mountingPropertyType).PrimaryValue;
        }

        /// <summary>
        /// A null argument stores null, which leaves the item empty for the completion checks.
        /// </summary>
        private void SetMountingNameplateItemValue<T>(T? itemValue) where T : struct
        {
            var mountingPropertyType = AssetMountingUtils.GetMountingPropertyType<T>();
            SetMountingNameplateItemValue(mountingPropertyType, itemValue.HasValue ? itemValue.Value.ToString() : null);
        }

        private void SetMountingNameplateItemValue(string mountingPropertyType, string itemValue)
        {
            MountingNameplateItems.First(p => p.PropertyType == mountingPropertyType).PrimaryValue = itemValue;
        }

        /// <summary>
        /// Forwards the same parameter object, now including UpdatedNameplateItems, to the
        /// nameplate page.
        /// </summary>
        private class AddAssetScenario : ViewModelScenarioBase<SetAssetMountingViewModel>, ISetAssetMountingScenario
        {
            public CommissioningScenario Key => CommissioningScenario.AddAsset;

            public void Complete()
            {
                VM.Navigation.GoPageAsync<ISetNameplatePage>(VM._parameters);
            }
        }

        /// <summary>
        /// Implements the use case callback itself, so the success and error handlers below end the
        /// progress display that EditAsset starts.
        /// </summary>
        private class EditMountingInfoScenario : ViewModelScenarioBase<SetAssetMountingViewModel>, ISetAssetMountingScenario,
            EditAssetUseCase.ICallback
        {
            private readonly EditAssetUseCase _editAssetUseCase;

            public CommissioningScenario Key => CommissioningScenario.EditMountingInfo;

            public EditMountingInfoScenario(EditAssetUseCase editAssetUseCase)
            {
                _editAssetUseCase = editAssetUseCase;
            }

            public void Complete()
            {
                EditAsset();
            }

            /// <summary>
            /// Async void; failures outside the use case callbacks are not reported to Complete's
            /// caller.
            /// </summary>
            private async void EditAsset()
            {
                await VM.Popup.ShowProgressAsync();

                // Combines the edited items with the current nameplate into the property set sent
                // in the edit request.
                var updatedAssetProperties = VM._nameplateBuilder.BuildUpdatedNameplateDataForServer(VM._parameters.UpdatedNameplateItems, VM._parameters.Nameplate, false);

                await _editAssetUseCase.ExecuteAsync(new EditAssetUseCase.Parameters
                {
                    Asset = VM._parameters.Asset,
                    EditRequest = new Common.DataModels.Requests.EditAssetRequest(VM._parameters.Asset, updatedAssetProperties)
                }, this);
            }

            /// <summary>
            /// The result flag is set before any await, so it is already true when the page returns
            /// after the message auto-hides.
            /// </summary>
            async void EditAssetUseCase.ICallback.OnEditAssetSuccess(AssetExtendedResponse response)
            {
                VM._parameters.IsAssetUpdatedResult = true;
                await VM.Popup.HideProgressAsync();
                await VM.Popup.ShowMessageAndAutoHideAsync(null, VM.Localization.GetString("Text_EditAssetSuccess"), r => ReturnToAssetPage());
            }

            /// <summary>
            /// The error text from the use case is shown as is; the page returns to the dashboard
            /// after dismissal, as it does on success.
            /// </summary>
            async void EditAssetUseCase.ICallback.OnEditAssetError(string error)
            {
                await VM.Popup.HideProgressAsync();
                await VM.Popup.ShowMessageAsync(VM.Localization.GetString("Text_Error"), error, null, VM.Localization.GetString("Button_OK"), r => ReturnToAssetPage());
            }

            /// <summary>
            /// Not awaited; the returned task is discarded.
            /// </summary>
            private void ReturnToAssetPage()
            {
                VM.Navigation.ReturnPageAsync<IAssetDashboardPage>(true);
            }
        }
    }
}
