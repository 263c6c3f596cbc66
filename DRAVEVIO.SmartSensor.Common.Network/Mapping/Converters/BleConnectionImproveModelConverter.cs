/*
 * Converts in both directions between BleConnectionImproveModel, which holds four nullable ints,
 * and a dictionary keyed by BLEConnectionImproveFields. A model field becomes a dictionary entry
 * only when it has a value, and a missing key becomes null on the way back. A mapping round trip
 * therefore keeps the difference between "not set" and any explicit number, including 0.
 */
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
            // A new dictionary is built on every call, and the destination argument is ignored.
            var dictionary = new Dictionary<BLEConnectionImproveFields, int>();
            // Each field is added only if set. For example, a model with only BleOnTime = 30
            // yields a single entry, BleOnTime → 30.
            if (source.BleOffTime.HasValue)
            {
                dictionary.Add(BLEConnectionImproveFields.BleOffTime, source.BleOffTime.Value);
            }
            if (source.BleOnTime.HasValue)
            {
                dictionary.Add(BLEConnectionImproveFields.BleOnTime, source.BleOnTime.Value);
            }
            if (source.BleAdvInterval.HasValue)
            {
                dictionary.Add(BLEConnectionImproveFields.BleAdvInterval, source.BleAdvInterval.Value);
            }
            if (source.BleMode.HasValue)
            {
                dictionary.Add(BLEConnectionImproveFields.BleMode, source.BleMode.Value);
            }
            return dictionary;
        }
        /// <summary>
        /// Each of the four known keys is read if present and set to null otherwise. Any other keys
        /// in the dictionary are ignored, and the destination argument is not used.
        /// </summary>
        public BleConnectionImproveModel Convert(Dictionary<BLEConnectionImproveFields, int> source, BleConnectionImproveModel destination, ResolutionContext context)
        {
            return new BleConnectionImproveModel
            {
                BleOffTime = source.ContainsKey(BLEConnectionImproveFields.BleOffTime) ? source[BLEConnectionImproveFields.BleOffTime] : (int?)null,
                BleOnTime = source.ContainsKey(BLEConnectionImproveFields.BleOnTime) ? source[BLEConnectionImproveFields.BleOnTime] : (int?)null,
                BleAdvInterval = source.ContainsKey(BLEConnectionImproveFields.BleAdvInterval) ? source[BLEConnectionImproveFields.BleAdvInterval] : (int?)null,
                BleMode = source.ContainsKey(BLEConnectionImproveFields.BleMode) ? source[BLEConnectionImproveFields.BleMode] : (int?)null
            };
        }
    }
}
