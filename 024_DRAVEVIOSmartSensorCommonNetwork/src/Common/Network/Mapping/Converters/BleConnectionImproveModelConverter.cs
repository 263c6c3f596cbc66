using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    public class BleConnectionImproveModelConverter :
        ITypeConverter<BleConnectionImproveModel, Dictionary<BLEConnectionImproveFields, int>>,
        ITypeConverter<Dictionary<BLEConnectionImproveFields, int>, BleConnectionImproveModel>
    {
        public Dictionary<BLEConnectionImproveFields, int> Convert(BleConnectionImproveModel source, Dictionary<BLEConnectionImproveFields, int> destination, ResolutionContext context)
        {
            var dictionary = new Dictionary<BLEConnectionImproveFields, int>();
            if (source.BleOffTime.HasValue)
            {
                dictionary.Add(BLEConnectionImproveFields.BLEOffTime, source.BleOffTime.Value);
            }
            if (source.BleOnTime.HasValue)
            {
                dictionary.Add(BLEConnectionImproveFields.BLEOnTime, source.BleOnTime.Value);
            }
            if (source.BleAdvInterval.HasValue)
            {
                dictionary.Add(BLEConnectionImproveFields.BLEAdvInterval, source.BleAdvInterval.Value);
            }
            if (source.BleMode.HasValue)
            {
                dictionary.Add(BLEConnectionImproveFields.BLEMode, source.BleMode.Value);
            }
            return dictionary;
        }
        public BleConnectionImproveModel Convert(Dictionary<BLEConnectionImproveFields, int> source, BleConnectionImproveModel destination, ResolutionContext context)
        {
            return new BleConnectionImproveModel
            {
                BleOffTime = source.ContainsKey(BLEConnectionImproveFields.BLEOffTime) ? source[BLEConnectionImproveFields.BLEOffTime] : (int?)null,
                BleOnTime = source.ContainsKey(BLEConnectionImproveFields.BLEOnTime) ? source[BLEConnectionImproveFields.BLEOnTime] : (int?)null,
                BleAdvInterval = source.ContainsKey(BLEConnectionImproveFields.BLEAdvInterval) ? source[BLEConnectionImproveFields.BLEAdvInterval] : (int?)null,
                BleMode = source.ContainsKey(BLEConnectionImproveFields.BLEMode) ? source[BLEConnectionImproveFields.BLEMode] : (int?)null
            };
        }
    }
}
