/*
 * Converts raw-data collection requests both ways between the sensor SDK's CoMo request object and
 * a generic dictionary model keyed by request type and parameter type. One Map flattens the nested
 * CoMo object into five request-type entries of float? parameters, and the other rebuilds the
 * nested object from whichever entries are present. The two directions share no state and can be
 * called in any order. The reverse direction always builds every nested request object, so its
 * output can be passed straight back to the forward Map.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData
{
    /// <summary>
    /// Implements the generic raw-data mapper contract for the CoMo request type, keeping both
    /// directions in one stateless class.
    /// </summary>
    public class RawDataRequestMapperCoMo : IRawDataRequestMapper<CoMoRawDataRequest>
    {
        /// <summary>
        /// Builds one dictionary entry each for Accelerometer, Accelerometer2, Magnetometer, ADC
        /// and HwSyncBatteryRead. Every parameter is stored as float?, so integer fields such as
        /// SampleCount widen implicitly and a null field stays null. Accelerometer2 is read from
        /// the top-level Accelerometer2Request, while the other four are read from inside
        /// SimultaneousRequest.
        /// </summary>
        public RawDataCollectionRequestsModel Map(CoMoRawDataRequest sensorRawDataRequest)
        {
            // Only the request itself is null-checked. SimultaneousRequest and every sub-request
            // it reads must be non-null, or building the dictionary throws NullReferenceException.
            if (sensorRawDataRequest != null)
            {
                // ADC carries eight parameters (sampling rate, sample count, boost, channels,
                // dither, gain, pre-divider, SNR). HwSyncBatteryRead carries StartTime, HwSync and
                // BatteryRead instead of rate, count and range.
                return new RawDataCollectionRequestsModel
                {
                    Requests = new Dictionary<RawDataRequestType, RawDataCollectionParametersModel>
                    {
                        {
                            RawDataRequestType.Accelerometer,
                            new RawDataCollectionParametersModel
                            {
                                Parameters = new Dictionary<RawDataParameterType, float?>
                                {
                                    { RawDataParameterType.SamplingRate,sensorRawDataRequest.SimultaneousRequest.AccelerometerRequest.SamplingRate },
                                    { RawDataParameterType.SampleCount, sensorRawDataRequest.SimultaneousRequest.AccelerometerRequest.SampleCount },
                                    { RawDataParameterType.Range, sensorRawDataRequest.SimultaneousRequest.AccelerometerRequest.Range}
                                }
                            }
                        },
                        {
                            RawDataRequestType.Accelerometer2,
                            new RawDataCollectionParametersModel
                            {
                                Parameters = new Dictionary<RawDataParameterType, float?>
                                {
                                    { RawDataParameterType.SamplingRate,sensorRawDataRequest.Accelerometer2Request.SamplingRate },
                                    { RawDataParameterType.SampleCount, sensorRawDataRequest.Accelerometer2Request.SampleCount },
                                    { RawDataParameterType.Range, sensorRawDataRequest.Accelerometer2Request.Range}
                                }
                            }
                        },
                        {
                            RawDataRequestType.Magnetometer,
                            new RawDataCollectionParametersModel
                            {
                                Parameters = new Dictionary<RawDataParameterType, float?>
                                {
                                    { RawDataParameterType.SamplingRate,sensorRawDataRequest.SimultaneousRequest.MagnetometerRequest.SamplingRate },
                                    { RawDataParameterType.SampleCount, sensorRawDataRequest.SimultaneousRequest.MagnetometerRequest.SampleCount },
                                    { RawDataParameterType.Range, sensorRawDataRequest.SimultaneousRequest.MagnetometerRequest.Range}
                                }
                            }
                        },
                        {
                            RawDataRequestType.ADC,
                            new RawDataCollectionParametersModel
                            {
                                Parameters = new Dictionary<RawDataParameterType, float?>
                                {
                                    { RawDataParameterType.SamplingRate,sensorRawDataRequest.SimultaneousRequest.ADCRequest.SamplingRate },
                                    { RawDataParameterType.SampleCount, sensorRawDataRequest.SimultaneousRequest.ADCRequest.SampleCount },
                                    { RawDataParameterType.Boost, sensorRawDataRequest.SimultaneousRequest.ADCRequest.Boost },
                                    { RawDataParameterType.Channels, sensorRawDataRequest.SimultaneousRequest.ADCRequest.Channels },
                                    { RawDataParameterType.Dither, sensorRawDataRequest.SimultaneousRequest.ADCRequest.Dither },
                                    { RawDataParameterType.Gain, sensorRawDataRequest.SimultaneousRequest.ADCRequest.Gain },
                                    { RawDataParameterType.PreDiv, sensorRawDataRequest.SimultaneousRequest.ADCRequest.PreDiv },
                                    { RawDataParameterType.SNR, sensorRawDataRequest.SimultaneousRequest.ADCRequest.SNR },
                                }
                            }
                        },
                        {
                            RawDataRequestType.HwSyncBatteryRead,
                            new RawDataCollectionParametersModel
                            {
                                Parameters = new Dictionary<RawDataParameterType, float?>
                                {
                                    { RawDataParameterType.StartTime,sensorRawDataRequest.SimultaneousRequest.HwSyncBatteryReadRequest.StartTime },
                                    { RawDataParameterType.HwSync, sensorRawDataRequest.SimultaneousRequest.HwSyncBatteryReadRequest.HwSync },
                                    { RawDataParameterType.BatteryRead, sensorRawDataRequest.SimultaneousRequest.HwSyncBatteryReadRequest.BatteryRead }
                                }
                            }
                        },
                    }
                };
            }
            // A null input maps to a null model rather than an empty one.
            return null;
        }

        /// <summary>
        /// Rebuilds the nested CoMo request from the generic model. Each value read back as float?
        /// is narrowed with an explicit nullable cast to the SDK field's type. Null stays null, and
        /// a fractional value is truncated toward zero, for example a SampleCount of 12.9f becomes
        /// 12u and a Gain of 3.7f becomes (byte)3.
        /// </summary>
        public CoMoRawDataRequest Map(RawDataCollectionRequestsModel rawDataRequest)
        {
            // The null check is needed because the nested objects below are built unconditionally.
            // Without it, a null input would still return a populated but empty request.
            if (rawDataRequest is null)
                return null;

            // With the null-conditional operator, a null Requests dictionary makes this and the
            // four lookups below null, so every field of the result ends up null. An absent key
            // yields whatever ValueOrDefault returns, and the later ?.Parameters checks keep a
            // null entry from throwing.
            var accelerometerRawDataRequest = rawDataRequest.Requests?.ValueOrDefault(RawDataRequestType.Accelerometer);
            // Accelerometer2 is fetched separately because, unlike the other four types, it maps
            // back to the top level of the CoMo request rather than into SimultaneousRequest.
            var accelerometer2RawDataRequest = rawDataRequest.Requests?.ValueOrDefault(RawDataRequestType.Accelerometer2);
            // The magnetometer entry is read with the same three keys as the accelerometers: rate,
            // count and range.
            var magnetometerDataRequest = rawDataRequest.Requests?.ValueOrDefault(RawDataRequestType.Magnetometer);
            // The ADC entry supplies eight parameters. Six of them are narrowed to byte? below.
            var analogDataRequest = rawDataRequest.Requests?.ValueOrDefault(RawDataRequestType.ADC);
            // The HwSyncBatteryRead entry's StartTime is narrowed to ushort?, and its HwSync and
            // BatteryRead are narrowed to byte?.
            var hwSyncBatteryReadRequest = rawDataRequest.Requests?.ValueOrDefault(RawDataRequestType.HwSyncBatteryRead);

            // Every nested object is created even when its dictionary entry was missing, in which
            // case its fields are null instead of the object itself being null. This keeps the
            // result safe to pass to the forward Map, which dereferences each nested request
            // without checks.
            return new CoMoRawDataRequest
            {
                Accelerometer2Request = new CoMoRawDataAccRequest
                {
                    SamplingRate = accelerometer2RawDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.SamplingRate),
                    SampleCount = (uint?)accelerometer2RawDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.SampleCount),
                    Range = accelerometer2RawDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.Range)
                },

                SimultaneousRequest = new CoMoRawDataSimultaneousRequest
                {
                    AccelerometerRequest = new CoMoRawDataAccRequest
                    {
                        SamplingRate = accelerometerRawDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.SamplingRate),
                        SampleCount = (uint?)accelerometerRawDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.SampleCount),
                        Range = accelerometerRawDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.Range)
                    },

                    MagnetometerRequest = new CoMoRawDataMagRequest
                    {
                        SamplingRate = magnetometerDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.SamplingRate),
                        SampleCount = (uint?)magnetometerDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.SampleCount),
                        Range = magnetometerDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.Range)
                    },

                    ADCRequest = new CoMoRawDataADCRequest
                    {
                        SamplingRate = analogDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.SamplingRate),
                        SampleCount = (uint?)analogDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.SampleCount),
                        Boost = (byte?)analogDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.Boost),
                        Channels = (byte?)analogDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.Channels),
                        Dither = (byte?)analogDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.Dither),
                        Gain = (byte?)analogDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.Gain),
                        PreDiv = (byte?)analogDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.PreDiv),
                        SNR = (byte?)analogDataRequest?.Parameters?.ValueOrDefault(RawDataParameterType.SNR)
                    },

                    HwSyncBatteryReadRequest = new CoMoHwSyncBatteryReadRequest
                    {
                        StartTime = (ushort?)hwSyncBatteryReadRequest?.Parameters?.ValueOrDefault(RawDataParameterType.StartTime),
                        HwSync = (byte?)hwSyncBatteryReadRequest?.Parameters?.ValueOrDefault(RawDataParameterType.HwSync),
                        BatteryRead = (byte?)hwSyncBatteryReadRequest?.Parameters?.ValueOrDefault(RawDataParameterType.BatteryRead),
                    }
                }
            };
        }
    }
}
