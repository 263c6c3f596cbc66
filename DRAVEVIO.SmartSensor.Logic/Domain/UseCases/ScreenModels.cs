using System;
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Found and Changed share values with Enters and Update. A switch with case labels for both
    /// names of one value does not compile.
    /// </summary>
    public enum SensorStautusChangeType
    {
        Enters,
        Exits,
        Update,
        Found = Enters,
        Changed = Update
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public enum ActivationMethod
    {
        Nfc,
        Vibration,
        ManualFlip,
        ButtonClick
    }

    public class ActivationParameters
    {
        public SensorTypeKey SensorTypeKey { get; set; }
        public string SensorId { get; set; }
        public Action EndAction { get; set; }
        public ActivationMethod ActivationMethod { get; set; }
    }

    /// <summary>
    /// A sensor in the scan list.
    /// </summary>
    public class DeviceModel : ObservableDictionary
    {
        /// <summary>
        /// Range is taken from the signal strength only once, here. Later strength changes must be
        /// written to Range.
        /// </summary>
        public DeviceModel(Device device) : this(device.Name, SensorTypeUtils.GetSensorTypeKey(device))
        {
            Range = SensorDataUtils.GetSensorRangeFrom(device.SignalStrength);
        }

        /// <summary>
        /// This overload does not set Range.
        /// </summary>
        public DeviceModel(string name, SensorTypeKey sensorTypeKey)
        {
            Name = name;
            SensorTypeKey = sensorTypeKey;
        }

        /// <summary>
        /// Name and SensorTypeKey are fixed at construction. Only Range and IsPairing change
        /// afterwards, through the observable Get and Set.
        /// </summary>
        public string Name { get; }

        public SensorTypeKey SensorTypeKey { get; }

        public SensorRange Range
        {
            get => Get<SensorRange>();
            set => Set(value);
        }

        public bool IsPairing
        {
            get => Get<bool>();
            set => Set(value);
        }
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    using DRAVEVIO.SmartSensor.Logic.Contracts.Model;

    /// <summary>
    /// The plant being entered on the add plant page.
    /// </summary>
    public class PlantLocationModel : ObservableDictionary
    {
        public string Name { get => Get<string>(); set => Set(value); }
        public string Address { get => Get<string>(); set => Set(value); }
        public string City { get => Get<string>(); set => Set(value); }
        public string ZipCode { get => Get<string>(); set => Set(value); }
        public IMenuItemModel Country { get => Get<IMenuItemModel>(); set => Set(value); }
        public IMenuItemModel Industry { get => Get<IMenuItemModel>(); set => Set(value); }
        /// <summary>
        /// Coordinates are held as strings, so no numeric range or format is enforced here.
        /// </summary>
        public string LocationLatitude { get => Get<string>(); set => Set(value); }
        public string LocationLongitude { get => Get<string>(); set => Set(value); }
    }

    public class NameplateValueChangedArgs
    {
        public string PropertyType { get; set; }
        public bool GoNext { get; set; }
    }
}
