using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.Model.Dashboard
{
    public enum DashboardCardType
    {
        Asset,
        Event,
        HealthParameter,
        OperationalParameter,
        History,
        Sensor
    }

    /// <summary>
    /// A card of the asset dashboard and the data it shows.
    /// </summary>
    public class DashboardCard
    {
        public DashboardCard(DashboardCardType type, object dataSource)
        {
            Type = type;
            DataSource = dataSource;
        }

        public DashboardCardType Type { get; }

        public object DataSource { get; }
    }

    /// <summary>
    /// One labelled value on a dashboard card.
    /// </summary>
    public class DashboardDataField : ObservableDictionary
    {
        public string Name { get => Get<string>(); set => Set(value); }
        public object Value { get => Get<object>(); set => Set(value); }
        public string Metric { get => Get<string>(); set => Set(value); }
        public string Format { get; set; }
        public DataType DataType { get; set; }
        public int SequenceNo { get; set; }
        public AssetHealthStatus Status { get => Get<AssetHealthStatus>(); set => Set(value); }
        public QualityIndex QualityFlag { get; set; }
        public bool HasDetail { get; set; }
        public object DataContext { get; set; }

        public override string ToString() => $"{Name}: {Value} {Metric}".TrimEnd();
    }

    /// <summary>
    /// What the asset card shows.
    /// </summary>
    public class DashboardAssetDataSource : ObservableDictionary
    {
        public string AssetType { get => Get<string>(); set => Set(value); }
        public string SerialNumber { get => Get<string>(); set => Set(value); }
        public string Description { get => Get<string>(); set => Set(value); }
        public ObservableCollection<DashboardDataField> MandatoryValues { get; } = new ObservableCollection<DashboardDataField>();
        public ObservableCollection<DashboardDataField> OptionalValues { get; } = new ObservableCollection<DashboardDataField>();
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public enum DashboardMenuAction
    {
        GroupAssetInformation,
        AddEditPhoto,
        EditAssetInformation,
        EditNameplateInformation,
        EditAdditionalInformation,
        EditMountingInformation,
        GroupSensorManagement,
        Disconnect,
        LoadMeasurement,
        RetrieveRawData,
        UpdateFirmware,
        AdvancedMeasurement,
        ActivateSubscription,
        SaveBatteryPower,
        SetMeasurementInterval,
        ChangePassword,
        ChangeOperatingMode,
        SetupWirelessHart,
        Purge,
        ReplaceCartridge,
        ReplaceSensor,
        GroupCalibration,
        SetMasterSlaveSync,
        RemoveMasterSlaveSync,
        SetMeasuredCurrent,
        CalibrateDirection,
        SetAccelerometerRange,
        CalibrateRunningState,
        Regreasing,
        GroupAssetManagement,
        AddToFavorites,
        RemoveFromFavorites,
        TakeResponsibility,
        TransferAsset,
        AddLabels,
        SparePartsInfo,
        DeleteAsset
    }

    /// <summary>
    /// Marks the menu module method that runs a dashboard menu action.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MenuActionAttribute : Attribute
    {
        public MenuActionAttribute(DashboardMenuAction action) => Action = action;

        public DashboardMenuAction Action { get; }
    }

    /// <summary>
    /// An item (or a group of items) of the dashboard menu.
    /// </summary>
    public class DashboardMenuItem
    {
        public DashboardMenuItem(DashboardMenuAction action, Func<bool> canExecute = null, bool isSelected = false, bool isEnabled = true,
            IEnumerable<DashboardMenuItem> subItems = null)
        {
            Action = action;
            CanExecute = canExecute ?? (() => true);
            IsSelected = isSelected;
            IsEnabled = isEnabled;
            SubItems = subItems == null ? null : new List<DashboardMenuItem>(subItems);
        }

        public DashboardMenuAction Action { get; }
        public Func<bool> CanExecute { get; }
        public bool IsSelected { get; set; }
        public bool IsEnabled { get; set; }
        public IList<DashboardMenuItem> SubItems { get; }
        public bool IsGroup => SubItems != null;

        public override string ToString() => Action.ToString();
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    public class AssetDashboardParameters
    {
        public AssetDashboardParameters(AssetExtendedResponse asset, DashboardCardType selectedCard)
        {
            Asset = asset;
            SelectedCard = selectedCard;
        }

        public AssetExtendedResponse Asset { get; }

        public DashboardCardType SelectedCard { get; }
    }
}

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// A card or menu module of the asset dashboard (AssetDashboardViewModel gets all of them).
    /// </summary>
    public interface IAssetDashboardModule : IViewModelComponent
    {
    }
}
