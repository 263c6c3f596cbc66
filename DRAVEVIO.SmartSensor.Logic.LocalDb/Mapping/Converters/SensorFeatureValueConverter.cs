/*
 * Converts sensor feature value requests to and from their database form for AutoMapper. The plain
 * fields are copied directly, and the untyped FeatureValue is stored as two JSON strings: one for
 * the value's runtime type and one for the value itself. Reading back uses the stored type as the
 * deserialization target, so the value returns as the type it was saved with rather than as a
 * generic JSON object.
 */
using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;
using Newtonsoft.Json;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Converters
{
    class SensorFeatureValueConverter : ITypeConverter<SensorFeatureValueRequest, SensorFeatureValueRequestDb>, 
        ITypeConverter<SensorFeatureValueRequestDb, SensorFeatureValueRequest>
    {
        public SensorFeatureValueRequestDb Convert(SensorFeatureValueRequest source, SensorFeatureValueRequestDb destination, ResolutionContext context)
        {
            var sensorFeatureValueRequestDb = new SensorFeatureValueRequestDb()
            {
                FeatureKey = source.FeatureKey,
                FeatureName = source.FeatureName,

                FeatureKeySequenceNo = source.FeatureKeySequenceNo,

                TimeStamp = source.TimeStamp,
                IsVisible = source.IsVisible
            };

            // When FeatureValue is null, both the type and value columns stay null, and the
            // reverse conversion then skips deserialization.
            if (source.FeatureValue != null)
            {
                sensorFeatureValueRequestDb.FeatureValueType = JsonConvert.SerializeObject(source.FeatureValue.GetType());
                sensorFeatureValueRequestDb.FeatureValue = JsonConvert.SerializeObject(source.FeatureValue);
            }

            return sensorFeatureValueRequestDb;

        }

        public SensorFeatureValueRequest Convert(SensorFeatureValueRequestDb source, SensorFeatureValueRequest destination, ResolutionContext context)
        {
            var senorFeatureValue = new SensorFeatureValueRequest()
            {
                FeatureKey = source.FeatureKey,
                FeatureName = source.FeatureName,

                FeatureKeySequenceNo = source.FeatureKeySequenceNo,

                TimeStamp = source.TimeStamp,
                IsVisible = source.IsVisible
            };

            // An exception from either deserialization is swallowed, so the request is still
            // returned with its other fields set and FeatureValue left null.
            try
            {
                if (source.FeatureValue != null && source.FeatureValueType != null)
                {
                    // The type has to be restored first because it is the target for the value's
                    // deserialization, and without it Newtonsoft would pick its own default types.
                    var type = JsonConvert.DeserializeObject<Type>(source.FeatureValueType);
                    senorFeatureValue.FeatureValue = JsonConvert.DeserializeObject(source.FeatureValue, type);
                }

            }
            catch (Exception)
            {
            }

            return senorFeatureValue;

        }
    }
}
