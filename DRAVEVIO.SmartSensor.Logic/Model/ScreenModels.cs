using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public enum TutorialStep
    {
        DetectSelectSensor,
        ActivateSensor,
        TakeAPhoto,
        AddEditNameplate,
        Measure
    }

    public class TutorialStepModel
    {
        public TutorialStepModel(TutorialStep step, string title, string description, bool showUnitStandardSelection)
        {
            Step = step;
            Title = title;
            Description = description;
            ShowUnitStandardSelection = showUnitStandardSelection;
        }

        public TutorialStep Step { get; }
        public string Title { get; }
        public string Description { get; }
        public bool ShowUnitStandardSelection { get; }

        public override string ToString() => $"{Title}: {Description}";
    }

    public enum JoinOrganizationWizardState
    {
        OtherColleaguesUsingApp,
        OrganizationNameKnown,
        EmailAdressKnown
    }

    public enum MenuFilterAction
    {
        AllAssets,
        Favorites,
        InRange,
        OldData,
        FreshData,
        WithRecentEvents,
        ResponsibleFor,
        Unmonitored
    }

    public class SettingsItemModel
    {
        public int MeasurementUnitID { get; set; }
        public string MeasurementUnitName { get; set; }
        public string MeasurementUnitMetric { get; set; }
        public string MeasurementUnitImperial { get; set; }
        public bool IsImperialSelected { get; set; }

        public override string ToString() => $"{MeasurementUnitName}: {(IsImperialSelected ? MeasurementUnitImperial : MeasurementUnitMetric)}";
    }

    public class AssetGroupItemModel : IPopupMenuItem
    {
        public AssetGroupItemModel(AssetGroupResponse assetGroup, int assetCount)
        {
            Id = assetGroup.AssetGroupID;
            Title = assetGroup.AssetGroupName;
            Description = assetCount.ToString();
        }

        public int Id { get; }
        public string Title { get; }
        public string Description { get; }

        public override string ToString() => $"{Title} ({Description})";
    }

    public class AssetTypeItemModel : IPopupMenuItem
    {
        public AssetTypeItemModel(AssetType assetType, int assetCount)
        {
            Id = (int)assetType.AssetTypeID;
            Title = assetType.AssetTypeName;
            Description = assetCount >= 0 ? assetCount.ToString() : null;
        }

        public int Id { get; }
        public string Title { get; }
        public string Description { get; }

        public override string ToString() => Description == null ? Title : $"{Title} ({Description})";
    }

    public class SyncPopupItemModel : ISyncPopupItemModel
    {
        public ChangeLog ChangeLog { get; set; }
        public string Description { get; set; }
        public JobStatus State { get; set; }
    }
}
