/*
 * Builds the editable nameplate models for one sensor's asset type out of a locally stored package
 * drop, and writes edited models back into nameplate data. Each async build method first runs
 * InitializeAsync, which caches the package drop, picks the asset type matching the sensor type
 * key, orders its properties and initializes the unit utilities. The method then keeps the
 * properties the firmware supports, filters them with a category predicate and maps each one
 * through BuildNameplateModel to CreateNameplateModel. Decimal values are converted from SI into a
 * display standard and formatted to the property's precision. On the way back,
 * GetConvertedItemValue converts from the selected unit's standard to SI. AssetTypeProperties and
 * PackageDrop are shared state, so members that read AssetTypeProperties directly need an earlier
 * async build call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils
{
    /// <summary>
    /// Derived builders customise behaviour by overriding the category predicates,
    /// BuildNameplateModel and SetNameplateQRValue, and they reuse the protected helpers for
    /// bearing, length and message tweaks.
    /// </summary>
    public abstract class NameplateModelBuilderBase : INameplateModelBuilder
    {
        /// <summary>
        /// Two parts of this key are used: AssetType selects the package drop asset type in
        /// InitializeAsync, and SensorType selects the firmware details in
        /// GetSupportedPropertiesByFwVersionAsync.
        /// </summary>
        private readonly DRAVEVIO.SmartSensor.Common.DataModels.Models.SensorTypeKey _sensorTypeKey;
        private readonly ILocalization _localization;
        private readonly PackageDropRepository _packageDropRepository;
        private readonly MeasurementUnitUtils _measurementUnitUtils;

        public NameplateModelBuilderBase(DRAVEVIO.SmartSensor.Common.DataModels.Models.SensorTypeKey sensorTypeKey,
            ILocalization localization,
            PackageDropRepository packageDropRepository,
            MeasurementUnitUtils measurementUnitUtils)
        {
            _sensorTypeKey = sensorTypeKey;
            _localization = localization;
            _packageDropRepository = packageDropRepository;
            _measurementUnitUtils = measurementUnitUtils;
        }

        /// <summary>
        /// Returns the properties that are both mandatory and enabled and that the firmware reports
        /// as supported, in sequence-number order.
        /// </summary>
        public virtual async Task<IEnumerable<NameplateModel>> BuildSensorNameplateParametersAsync(NameplateData nameplate, string firmwareVersion)
        {
            await InitializeAsync();
            var supportedProperties = await GetSupportedPropertiesByFwVersionAsync(firmwareVersion);
            // ToList materialises the result here, so the deferred firmware filter and the model
            // building run once, against the AssetTypeProperties just set by InitializeAsync.
            return supportedProperties.Where(p => IsSensorNameplateProperty(p)).Select(p => BuildNameplateModel(p, nameplate)).ToList();
        }

        /// <summary>
        /// Selects enabled properties that are not mandatory. The nameplateModels argument is
        /// passed on so that overrides of BuildNameplateModel can consult models already built; the
        /// base version looks only at nameplate.
        /// </summary>
        public virtual async Task<IEnumerable<NameplateModel>> BuildAdditionalParametersAsync(NameplateData nameplate, string firmwareVersion, IEnumerable<NameplateModel> nameplateModels = null)
        {
            await InitializeAsync();
            var supportedProperties = await GetSupportedPropertiesByFwVersionAsync(firmwareVersion);
            return supportedProperties.Where(p => IsAdditionalProperty(p)).Select(p => BuildNameplateModel(p, nameplate, nameplateModels)).ToList();
        }

        /// <summary>
        /// Takes every enabled property regardless of its template mandatory flag.
        /// </summary>
        public virtual async Task<IEnumerable<NameplateModel>> BuildRegreasingParametersAsync(NameplateData nameplate, string firmwareVersion)
        {
            await InitializeAsync();
            var supportedProperties = await GetSupportedPropertiesByFwVersionAsync(firmwareVersion);
            return supportedProperties.Where(p => IsRegreasingProperty(p)).Select(p =>
            {
                var model = BuildNameplateModel(p, nameplate);
                // Forces every regreasing model to mandatory, which overrides the template's
                // IsMandatory copied in CreateNameplateModel.
                model.IsMandatory = true;
                return model;

            }).ToList();
        }

        /// <summary>
        /// Keeps enabled properties that belong to the SALTCartridgeInformation group, checked
        /// through ContainsAnyGroups.
        /// </summary>
        public virtual async Task<IEnumerable<NameplateModel>> BuildCartridgeParametersAsync(NameplateData nameplate, string firmwareVersion)
        {
            await InitializeAsync();
            var supportedProperties = await GetSupportedPropertiesByFwVersionAsync(firmwareVersion);
            return supportedProperties.Where(p => IsCartridgeProperty(p)).Select(p => BuildNameplateModel(p, nameplate)).ToList();
        }

        /// <summary>
        /// The three mounting models are returned in a fixed order: mounting type, terminal box
        /// position, then sensor orientation.
        /// </summary>
        public virtual async Task<IEnumerable<NameplateModel>> BuildMountingParametersAsync(NameplateData nameplate, string firmwareVersion)
        {
            const string ASSET_MOUNTING_TYPE = "AssetMountingType";
            const string TERMINAL_BOX_POSITION = "TerminalBoxPosition";
            const string SENSOR_ORIENTATION = "SensorMountingOrientation";

            await InitializeAsync();
            var supportedProperties = await GetSupportedPropertiesByFwVersionAsync(firmwareVersion);

            PackageDropAssetProperty assetMountingType = supportedProperties.FirstOrDefault(p => p.AssetPropertyType == ASSET_MOUNTING_TYPE);
            PackageDropAssetProperty terminalBoxPosition = supportedProperties.FirstOrDefault(p => p.AssetPropertyType == TERMINAL_BOX_POSITION);
            PackageDropAssetProperty sensorOrientation = supportedProperties.FirstOrDefault(p => p.AssetPropertyType == SENSOR_ORIENTATION);

            // If any of the three properties is missing or unsupported by the firmware, the result
            // is null rather than a partial or empty list, so callers must check for null.
            if (assetMountingType == null || terminalBoxPosition == null || sensorOrientation == null)
            {
                return null;
            }

            return new List<NameplateModel>
            {
                BuildNameplateModel(assetMountingType, nameplate),
                BuildNameplateModel(terminalBoxPosition, nameplate),
                BuildNameplateModel(sensorOrientation, nameplate)
            };
        }

        /// <summary>
        /// Updates the given nameplate in place and returns the same instance. Each model's value
        /// is converted to SI. Models with no entry of the same property type are skipped, and a
        /// null nameplate yields null.
        /// </summary>
        public virtual NameplateData BuildUpdatedNameplateDataForSensor(NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels)
        {
            if (nameplateModels != null)
            {
                foreach (var nameplateModel in nameplateModels)
                {
                    AssetPropertyResponse assetProp = nameplate?.FirstOrDefault(p => p.AssetPropertyType == nameplateModel.PropertyType);
                    // Only the first entry with a matching type is written, so any duplicate
                    // entries of that type keep their old values.
                    if (assetProp != null) assetProp.AssetPropertyValue = GetConvertedItemValue(nameplateModel, MeasurementUnitStandard.SI);
                }
            }

            return nameplate;
        }

        /// <summary>
        /// Builds a fresh collection with one entry per model, in model order, with values
        /// converted to SI through CreateAssetProperty.
        /// </summary>
        public virtual NameplateData BuildUpdatedNameplateDataForServer(IEnumerable<NameplateModel> nameplateModels, NameplateData nameplate, bool includeExtras)
        {
            NameplateData nameplateData = new NameplateData();

            nameplateData.AddRange(nameplateModels.Select(n => CreateAssetProperty(n)));

            return nameplateData;
        }

        /// <summary>
        /// Produces one entry for each asset type property whose type equals the key, so an unknown
        /// key gives an empty collection. The value is stored as given, with no unit conversion.
        /// </summary>
        public virtual async Task<NameplateData> BuildNameplateDataItemForServerAsync(string assetPropertyTypeKey, string value)
        {
            await InitializeAsync();
            NameplateData nameplateData = new NameplateData();
            nameplateData.AddRange(AssetTypeProperties.Where(p => p.AssetPropertyType == assetPropertyTypeKey)
                .Select(n => CreateAssetPropertyItem(n, value)));
            return nameplateData;
        }

        /// <summary>
        /// Recomputes the displayed primary value from the stored asset property. The value is
        /// converted into the standard of the unit currently selected in SecondaryValue, so
        /// switching units re-renders it. AssetTypeProperties must already be set by an async build
        /// call.
        /// </summary>
        public virtual void ResetNameplateItemValue(NameplateModel nameplate, AssetPropertyResponse assetProp)
        {
            if (nameplate == null || assetProp == null) return;
            var nameplateProp = AssetTypeProperties.FirstOrDefault(p => p.AssetPropertyType == nameplate.PropertyType);
            if (nameplateProp != null)
            {
                MeasurementUnitStandard? unitStandard = _measurementUnitUtils.GetUnitStandard(nameplateProp.MeasurementUnitGroup?.MeasurementUnitGroupID,
                    nameplate.SecondaryValue);
                nameplate.PrimaryValue = GetValueToBeDisplayed(assetProp, nameplateProp, unitStandard);
            }
        }

        /// <summary>
        /// True when at least one enabled, non-mandatory property exists, which is the set
        /// BuildAdditionalParametersAsync draws from, although that method also applies the
        /// firmware filter.
        /// </summary>
        public virtual bool HasOptionalFields()
        {
            return AssetTypeProperties.Where(p => !p.IsMandatory && p.IsEnabled).Any();
        }

        /// <summary>
        /// Looks up the stored value by property type. With a null nameplate or no match, assetProp
        /// is null, so a non-decimal model gets a null PrimaryValue.
        /// </summary>
        protected virtual NameplateModel BuildNameplateModel(PackageDropAssetProperty templateProp, NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels = null)
        {
            var assetProp = nameplate?.FirstOrDefault(p => p.AssetPropertyType == templateProp.AssetPropertyType);
            return CreateNameplateModel(templateProp, assetProp);
        }

        protected virtual bool IsSensorNameplateProperty(PackageDropAssetProperty p)
        {
            return p.IsMandatory && p.IsEnabled;
        }

        protected virtual bool IsAdditionalProperty(PackageDropAssetProperty p)
        {
            return !p.IsMandatory && p.IsEnabled;
        }

        protected virtual bool IsRegreasingProperty(PackageDropAssetProperty p)
        {
            return p.IsEnabled;
        }

        protected virtual bool IsCartridgeProperty(PackageDropAssetProperty p)
        {
            const string assetPropertyGroup = "SALTCartridgeInformation";

            return p.IsEnabled && ContainsAnyGroups(p, assetPropertyGroup);
        }

        /// <summary>
        /// Fills the bearing model's choices. Bearing numbers and manufacturer names are each
        /// sorted by label. The "Unknown" manufacturer is left out of the choices but is the
        /// fallback SecondaryValue when the nameplate has no manufacturer value. CanGoNext is set
        /// to false on the model.
        /// </summary>
        protected virtual void UpdateBearingNameplateModel(NameplateModel model, NameplateData nameplate, string manufacturerPropertyType,
            string bearingPropertyType = "", string sealedPropertyType = "")
        {
            model.AvailablePrimaryValues = PackageDrop?.Bearings?.Select(b => new MenuItemModel(b.BearingNo)).Cast<IMenuItemModel>().OrderBy(i => i.Label).ToList();
            model.AvailableSecondaryValues = PackageDrop?.Manufacturers?.Select(m => new MenuItemModel(m.ManufacturerName))
                .Cast<IMenuItemModel>().Where(t => t.Label != "Unknown").OrderBy(p => p.Label).ToList();
            model.SecondaryValue = GetValueOrDefault(manufacturerPropertyType, nameplate, "Unknown");
            model.CanGoNext = false;
        }

        /// <summary>
        /// Affects only the first model with the given property type, and does nothing if there is
        /// none.
        /// </summary>
        protected virtual void SetMaxInputLength(IEnumerable<NameplateModel> nameplateModels, string propertyType, int maxInputLenght)
        {
            var item = nameplateModels.FirstOrDefault(p => p.PropertyType == propertyType);
            if (item != null)
            {
                item.MaxLength = maxInputLenght;
            }
        }

        /// <summary>
        /// The description is replaced by the localized text for messageId, on the first matching
        /// model only.
        /// </summary>
        protected virtual void SetItemMessage(IEnumerable<NameplateModel> nameplateModels, string propertyType, string messageId)
        {
            var item = nameplateModels.FirstOrDefault(p => p.PropertyType == propertyType);
            if (item != null)
            {
                item.PropertyDescription = _localization.GetString(messageId);
            }
        }

        /// <summary>
        /// The base builder reports that no QR value was applied; derived builders override this to
        /// map a scanned code onto models.
        /// </summary>
        public virtual bool SetNameplateQRValue(NameplateModel targetNameplateItem, string qrCodeValue, IEnumerable<NameplateModel> nameplateModels)
        {
            return false;
        }

        /// <summary>
        /// Null until InitializeAsync first runs. After that it holds either the ordered properties
        /// of the sensor's asset type or an empty list when that asset type is absent.
        /// </summary>
        public IEnumerable<PackageDropAssetProperty> AssetTypeProperties { get; private set; }

        protected PackageDrop PackageDrop { get; private set; }

        /// <summary>
        /// The package drop is loaded at most once per instance once a non-null one is found. If
        /// the repository returns nothing, it stays null and loading is retried on the next call.
        /// The asset type lookup and property ordering run on every call.
        /// </summary>
        private async Task InitializeAsync()
        {
            if (PackageDrop == null)
            {
                PackageDrop = (await _packageDropRepository.GetAllAsync())?.FirstOrDefault();
            }

            PackageDropAssetType assetType = PackageDrop?.AssetTypes?.FirstOrDefault(a => a.AssetTypeID == (int)_sensorTypeKey.AssetType);
            
            // Ordering by AssetPropertySequenceNr fixes the order of every list the build methods
            // return.
            AssetTypeProperties = assetType == null ? new List<PackageDropAssetProperty>() : assetType?.AssetProperties?.OrderBy(a => a.AssetPropertySequenceNr).ToList();

            // NOTE: It is important that the MesaurementUnitGroups are already correctly initialized (by _measurementUnitUtils.InitializeAsync)
            // everywhere where BuildNameplateModel (this belongs to) is called (fortunately, this is the case at the moment)
            await _measurementUnitUtils.InitializeAsync();
        }

        /// <summary>
        /// Returns true as soon as the property lists any of the given groups. With no items it
        /// returns false.
        /// </summary>
        protected bool ContainsAnyGroups(PackageDropAssetProperty property, params string[] items)
        {
            var contains = false;
            foreach (var item in items)
            {
                if (property.AssetPropertyGroups.Contains(item))
                {
                    contains = true;
                    break;
                }
            }
            return contains;
        }

        /// <summary>
        /// Adds a manufacturer entry whose value is the SecondaryValue of the bearing model,
        /// because UpdateBearingNameplateModel presents manufacturers as the bearing model's
        /// secondary choices. Name and unit group come from the manufacturer template property, and
        /// are null if that type is not present.
        /// </summary>
        protected void AddManufacturerProperty(NameplateData nameplateData, string manufacturerType, string bearingType, IEnumerable<NameplateModel> nameplateModels)
        {
            nameplateData.Add(new AssetPropertyResponse()
            {
                AssetPropertyName = AssetTypeProperties.FirstOrDefault(p => p.AssetPropertyType.Equals(manufacturerType))?.AssetPropertyName,
                AssetPropertyType = manufacturerType,
                AssetPropertyValue = nameplateModels.FirstOrDefault(a => a.PropertyType.Equals(bearingType))?.SecondaryValue,
                MeasurementUnitGroup = AssetTypeProperties.FirstOrDefault(p => p.AssetPropertyType.Equals(manufacturerType))?.MeasurementUnitGroup
            });
        }

        /// <summary>
        /// A missing model, a null PrimaryValue or an empty PrimaryValue all yield defaultValue.
        /// </summary>
        protected string GetValueOrDefault(string propertyType, IEnumerable<NameplateModel> nameplateModels, string defaultValue = "")
        {
            var value = nameplateModels?.FirstOrDefault(x=>x.PropertyType.Equals(propertyType))?.PrimaryValue;
            return !string.IsNullOrEmpty(value) ? value : defaultValue;
        }

        protected string GetValueOrDefault(string propertyType, NameplateData nameplate, string defaultValue = "")
        {
            // Because of the ?? operator, only a missing entry or a null value falls back to
            // defaultValue; an empty string value is returned unchanged.
            return nameplate?.FirstOrDefault(p => p.AssetPropertyType == propertyType)?.AssetPropertyValue ?? defaultValue;
        }

        /// <summary>
        /// Maps a model to a server entry, converting its PrimaryValue from the standard of the
        /// selected unit to SI.
        /// </summary>
        private AssetPropertyResponse CreateAssetProperty(NameplateModel nameplateModel)
        {
            return new AssetPropertyResponse()
            {
                AssetPropertyName = nameplateModel.PropertyName,
                AssetPropertyType = nameplateModel.PropertyType,
                AssetPropertyValue = GetConvertedItemValue(nameplateModel, MeasurementUnitStandard.SI),
                MeasurementUnitGroup = nameplateModel.UnitGroup
            };
        }
        private AssetPropertyResponse CreateAssetPropertyItem(PackageDropAssetProperty property, string value)
        {
            return new AssetPropertyResponse()
            {
                AssetPropertyName = property.AssetPropertyName,
                AssetPropertyType = property.AssetPropertyType,
                MeasurementUnitGroup = property.MeasurementUnitGroup,
                AssetPropertyValue = value
            };
        }

        /// <summary>
        /// The unit list is built first because GetSelectedType chooses the SecondaryValue from it.
        /// </summary>
        private NameplateModel CreateNameplateModel(PackageDropAssetProperty templateProp, AssetPropertyResponse assetProp)
        {
            var availableSecondaryValues = BuildTypeList(templateProp);

            return new NameplateModel()
            {
                PropertyType = templateProp.AssetPropertyType,
                PropertyName = _localization.GetString(templateProp.AssetPropertyType) ?? templateProp.AssetPropertyName,
                UnitGroup = templateProp.MeasurementUnitGroup,
                DataType = DataTypeUtils.FromPropertyDataType(templateProp.AssetPropertyDataType),
                PrimaryValue = GetValueToBeDisplayed(assetProp, templateProp),
                AvailablePrimaryValues = BuildItemList(templateProp),
                AvailableSecondaryValues = availableSecondaryValues,
                SecondaryValue = GetSelectedType(templateProp, availableSecondaryValues),
                IsMandatory = templateProp.IsMandatory,
                ValidationExpression = templateProp.ValidationExpression,
                ValidationDescription = templateProp.ValidationDescription,
                PropertyDescription = _localization.GetString("NameplateMessage_" + templateProp.AssetPropertyType)
            };
        }

        /// <summary>
        /// Only Decimal properties are converted. Their stored value is treated as SI and converted
        /// to targetStandard, then formatted to the template's precision. All other types are
        /// returned as stored.
        /// </summary>
        private string GetValueToBeDisplayed(AssetPropertyResponse assetProp, PackageDropAssetProperty templateProp, MeasurementUnitStandard? targetStandard = null)
        {
            if (templateProp.AssetPropertyDataType == "Decimal")
            {
                string value = _measurementUnitUtils.GetConvertedValue(assetProp?.AssetPropertyValue, templateProp.MeasurementUnitGroup?.MeasurementUnitGroupID,
                    targetStandard, MeasurementUnitStandard.SI);
                // A value that cannot be converted becomes an empty string before formatting, so a
                // Decimal model shows an empty string rather than null.
                return GetFormatedValue(value ?? string.Empty, templateProp?.AssetPropertyDataType ?? string.Empty, templateProp?.AssetPropertyPrecision ?? 0);
            }

            return assetProp?.AssetPropertyValue;
        }

        /// <summary>
        /// A value that parses as a number and whose type is not String is reformatted with
        /// invariant culture, so the decimal separator is a period whatever the device culture.
        /// Values that do not parse are returned unchanged.
        /// </summary>
        private string GetFormatedValue(string property, string propertyType, int precision)
        {
            if (propertyType.CompareTo("String") != 0 && ParseUtils.TryParseDouble(property, out double numberValue))
            {
                string formatString = StringUtils.CreateFormatForPrecision(precision);
                return numberValue.ToString(formatString, System.Globalization.CultureInfo.InvariantCulture);
            }

            return property;
        }

        /// <summary>
        /// Determines the standard of the unit symbol held in SecondaryValue and converts
        /// PrimaryValue from it into unitStandard.
        /// </summary>
        private string GetConvertedItemValue(NameplateModel nameplateModel, MeasurementUnitStandard unitStandard)
        {
            if (nameplateModel == null) return null;

            MeasurementUnitStandard? currentStandard = _measurementUnitUtils?.GetUnitStandard(nameplateModel.UnitGroup?.MeasurementUnitGroupID, nameplateModel.SecondaryValue);

            string existing;
            if (currentStandard != null)
            {
                existing = _measurementUnitUtils.GetConvertedValue(nameplateModel.PrimaryValue, nameplateModel.UnitGroup?.MeasurementUnitGroupID,
                    unitStandard, currentStandard.Value);
            }
            else
            {
                // If the current standard for the selected unit symbol could not be determined, then the selected unit standard
                // corresponds to the unit standard that the value had.
                // This is for example the case when the SecondaryValue has not been initialized while building the nameplate models (NameplateModel)
                // or it corresponds to "Unknown" (there exists no unit symbol for "Unknown").
                existing = nameplateModel.PrimaryValue;
            }

            // Empty results are normalised to null, so cleared fields are written back as null
            // rather than as empty strings.
            if (string.IsNullOrEmpty(existing)) return null;

            return existing;
        }

        /// <summary>
        /// Returns null rather than an empty list when the template has no available values.
        /// </summary>
        private List<IMenuItemModel> BuildItemList(PackageDropAssetProperty templateProp)
        {
            var result = templateProp.AvailableValues?.Select(a => new MenuItemModel(a.Value)).Cast<IMenuItemModel>().ToList();

            return result != null && result.Any() ? result : null;
        }

        /// <summary>
        /// Lists the unit symbols of the property's unit group. The result is null when the
        /// property has no group or the group is not among the loaded unit groups.
        /// </summary>
        private List<IMenuItemModel> BuildTypeList(PackageDropAssetProperty templateProp)
        {
            int? groupId = templateProp.MeasurementUnitGroup?.MeasurementUnitGroupID;

            MeasurementUnitGroupResponse group = _measurementUnitUtils.GetUnitGroups().FirstOrDefault(u => u.MeasurementUnitGroupID == groupId);
            return group?.MeasurementUnits?.Select(p => new MenuItemModel(p.MeasurementUnitSymbol)).Cast<IMenuItemModel>().ToList();
        }

        /// <summary>
        /// Prefers the group's default unit symbol and falls back to the first listed unit when the
        /// default is not in the list. An empty list yields null.
        /// </summary>
        private string GetSelectedType(PackageDropAssetProperty templateProp, List<IMenuItemModel> typeList)
        {
            if (typeList == null)   return null;

            var defaultUnitSymbol = _measurementUnitUtils.GetUnitSymbol(templateProp.MeasurementUnitGroup?.MeasurementUnitGroupID);

            string value = typeList.FirstOrDefault(t => t.Label == defaultUnitSymbol)?.Label;
            if (value == null)
            {
                value = typeList.FirstOrDefault()?.Label;
            }

            return value;
        }

        /// <summary>
        /// Loads the firmware details for this sensor type and version and returns a deferred
        /// filter over AssetTypeProperties. The filter is evaluated only when the caller enumerates
        /// it.
        /// </summary>
        private async Task<IEnumerable<PackageDropAssetProperty>> GetSupportedPropertiesByFwVersionAsync(string firmwareVersion)
        {
            var firmwareDetails = await FirmwareRepositoryUtils.GetFirmwareDetailsAsync(_sensorTypeKey.SensorType, firmwareVersion);
            return AssetTypeProperties.Where(p => firmwareDetails.IsAssetPropertySupported(p.AssetPropertyType));
        }
    }
}
