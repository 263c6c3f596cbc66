using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;

namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    /// <summary>
    /// What the add/edit asset pages (asset info, mounting, nameplate) hand each other.
    /// </summary>
    public class CommissioningParameters
    {
        public CommissioningScenario Scenario { get; set; }
        public SensorTypeKey SensorTypeKey { get; set; }
        public string SensorIdentifier { get; set; }
        public string FirmwareVersion { get; set; }
        public string AuthenticationID { get; set; }
        public NameplateData Nameplate { get; set; }
        public ICollection<SensorFeatureRequest> SensorFeatureRequests { get; set; }
        public ConfigurationProfile ConfigurationProfile { get; set; }
        public SensorResponse SensorResponse { get; set; }
        public bool ResetSensor { get; set; }
        public AssetExtendedResponse Asset { get; set; }
        public PlantResponse Plant { get; set; }
        public string AssetName { get; set; }
        public string SerialNumber { get; set; }
        public string Description { get; set; }
        public int? AssetGroupID { get; set; }
        public IAssetImageSet AssetImageSet { get; set; }
        public ICollection<AddPictureForAssetUseCase.Parameter> AddPictureRequests { get; set; } = new List<AddPictureForAssetUseCase.Parameter>();
        public IEnumerable<NameplateModel> UpdatedNameplateItems { get; set; }
        public bool IsAssetUpdatedResult { get; set; }
    }

    public class ScanSensorParameters
    {
        public ScanSensorScenario Scenario { get; set; }
        public IEnumerable<SensorType> FilterBySensorTypes { get; set; }
        public AssetExtendedResponse AssetCurrent { get; set; }
        public string Title { get; set; }
        public DeviceModel SelectedDeviceResult { get; set; }
        public bool IsSensorDataChanged { get; set; }
    }
}
