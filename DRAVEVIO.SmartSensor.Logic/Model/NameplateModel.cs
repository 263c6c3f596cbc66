using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public enum DataType
    {
        Text,
        Integer,
        Decimal,
        Boolean,
        Date
    }

    /// <summary>
    /// One nameplate property as the nameplate page edits it.
    /// </summary>
    public class NameplateModel : ObservableDictionary
    {
        public NameplateModel()
        {
            CanGoNext = true;
        }

        public string PropertyType { get; set; }
        public string PropertyName { get; set; }
        public string PropertyDescription { get; set; }
        public MeasurementUnitGroup UnitGroup { get; set; }
        public DataType DataType { get; set; }
        public string PrimaryValue { get => Get<string>(); set => Set(value); }
        public string SecondaryValue { get => Get<string>(); set => Set(value); }
        public string TertiaryValue { get => Get<string>(); set => Set(value); }
        public List<IMenuItemModel> AvailablePrimaryValues { get; set; }
        public List<IMenuItemModel> AvailableSecondaryValues { get; set; }
        public IList<string> SuggestedPrimaryValues { get => Get<IList<string>>(); set => Set(value); }
        public bool IsMandatory { get; set; }
        public string ValidationExpression { get; set; }
        public string ValidationDescription { get; set; }
        public bool CanGoNext { get => Get<bool>(); set => Set(value); }
        public int MaxLength { get; set; }
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class DataTypeUtils
    {
        public static DataType FromPropertyDataType(string propertyDataType)
        {
            return Enum.TryParse(propertyDataType, true, out DataType dataType) ? dataType : DataType.Text;
        }
    }
}
