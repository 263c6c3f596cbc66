/*
 * Turns CoMo sensor data from the connectivity SDK into feature requests for an asset. Each public
 * method names one feature, builds its value and passes the asset together with a one-element
 * Feature array to the inherited BuildFeatureRequest, so every request built here carries exactly
 * one feature. The self-test and battery-matrix values are first copied field by field into the
 * program's own value models by the private helpers. The battery mode is sent as the number behind
 * its enum member. The class holds no state of its own, so its methods can be called in any order.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory
{
    /// <summary>
    /// Adds no fields. Everything about turning features into a request comes from
    /// FeatureFactoryBase, which the Edwin, SALT and ECM drive factories also extend.
    /// </summary>
    public class FeatureFactoryCoMo : FeatureFactoryBase
    {
        /// <summary>
        /// The feature is named SensorSelfTest, the same name the other sensor factories use for
        /// their self-test payloads; only the value type differs, here
        /// SensorCoMoSelfTestValueModel. The mapping runs before BuildFeatureRequest is called. If
        /// selfTest or any nested section it reads is null, the call therefore throws before any
        /// request exists.
        /// </summary>
        public SensorFeatureRequest BuildSelfTestFeature(AssetSensorResponse asset, CoMoSelfTest selfTest)
        {
            // The value model is fully built before Feature.Build sees it, so the feature never
            // holds a partly mapped self-test.
            return BuildFeatureRequest(asset, new Feature[] {
                Feature.Build("SensorSelfTest", BuildSelfTestModel(selfTest))
            });
        }

        /// <summary>
        /// Sends the mapped CoMoBatteryMonitoringMatrixValueModel under BatteryMatrixConfiguration.
        /// That one value bundles the configuration table with the consumption, lifetime and
        /// on-time figures, so they always travel together in one request.
        /// </summary>
        public SensorFeatureRequest BuildBatteryMatrixFeature(AssetSensorResponse asset, CoMoBatteryMonitoringMatrix batteryMatrixConfiguration)
        {
            // BuildBatteryMonitoringMatrixModel runs before the request is assembled. A null
            // matrix, a null BatteryMatrixConfig or a null monitoring list fails here, and no
            // request is returned.
            return BuildFeatureRequest(asset, new Feature[] {
                Feature.Build("BatteryMatrixConfiguration", BuildBatteryMonitoringMatrixModel(batteryMatrixConfiguration))
            });
        }

        /// <summary>
        /// Sends the battery mode as the integer behind the CoMoBatteryMode member, not as the enum
        /// itself, so the receiving side sees only a number. For example, a member whose underlying
        /// value is 2 goes out as 2. Renumbering or reordering members of the SDK enum therefore
        /// changes what is sent for the same named mode.
        /// </summary>
        public SensorFeatureRequest BuildBatteryModeFeature(AssetSensorResponse asset, CoMoBatteryMode batteryMode)
        {
            // The explicit int cast makes the feature value the enum's underlying number; without
            // it the enum value itself would be handed to Feature.Build.
            return BuildFeatureRequest(asset, new Feature[] {
                Feature.Build("BatteryMode", (int)batteryMode)
            });
        }

        /// <summary>
        /// Rebuilds the SDK self-test result as the program's model tree. It copies the top-level
        /// fields (time, BLE and WirelessHART addresses, BLE name, CRC), then builds one sub-model
        /// per checked component: WhChipSelfTest, external flash, RTC, MCU, narrow-band and
        /// wide-band accelerometers, magnetometer, digital microphone, temperature and RSSI. Each
        /// sub-model takes its measured values, such as averages, extremes and RMS per axis, plus a
        /// Health model whose failure flags are copied one to one from the matching SDK Health
        /// object.
        /// </summary>
        private SensorCoMoSelfTestValueModel BuildSelfTestModel(CoMoSelfTest selfTest)
        {
            // Source and target names often differ in spelling or case: BLEMacAddress becomes
            // BleMACAddr, RTCSelfTest becomes RtcSelfTest, and RSSISelfTestSelfTest feeds
            // RssiSelfTest. A property renamed on either side has to be followed in this
            // initializer by hand. No section or Health object is checked for null; each one is
            // read directly.
            return new SensorCoMoSelfTestValueModel
            {
                Time = selfTest.Time,
                BleMACAddr = selfTest.BLEMacAddress,
                BleName = selfTest.BLEName,
                WirelessHARTMACAddr = selfTest.WirelessHARTMacAddr,
                Crc = selfTest.Crc,
                SensorSelfTestData = new CoMoSensorSelfTestDataModel
                {
                    WhChipSelfTest = new WhChipSelfTestModel
                    {
                        ApiVersion = selfTest.SensorSelfTestData.WhChipSelfTest.ApiVersion,
                        SerialNumber = selfTest.SensorSelfTestData.WhChipSelfTest.SerialNumber,
                        HwModel = selfTest.SensorSelfTestData.WhChipSelfTest.HwModel,
                        HwRevision = selfTest.SensorSelfTestData.WhChipSelfTest.HwRevision,
                        SwMajorRevision = selfTest.SensorSelfTestData.WhChipSelfTest.SwMajorRevision,
                        SwMinorRevision = selfTest.SensorSelfTestData.WhChipSelfTest.SwMinorRevision,
                        SwPatchNumber = selfTest.SensorSelfTestData.WhChipSelfTest.SwPatchNumber,
                        SwBuildNumber = selfTest.SensorSelfTestData.WhChipSelfTest.SwBuildNumber,
                        Health = new WhChipSelfTestHealthModel
                        {
                            DeviceConfigNotPresent = selfTest.SensorSelfTestData.WhChipSelfTest.Health.DeviceConfigNotPresent,
                            DeviceNotFound = selfTest.SensorSelfTestData.WhChipSelfTest.Health.DeviceNotFound,
                            NoNetworkDetected = selfTest.SensorSelfTestData.WhChipSelfTest.Health.DoNetworkDetected
                        }
                    },
                    ExFlashSelfTest = new ExFlashSelfTestModel {
                        Health = new ExFlashSelfTestHealthModel
                        {
                            CommError = selfTest.SensorSelfTestData.ExFlashSelfTest.Health.CommError,
                            DeviceNotFound = selfTest.SensorSelfTestData.ExFlashSelfTest.Health.DeviceNotFound,
                            PatternReadBack = selfTest.SensorSelfTestData.ExFlashSelfTest.Health.PatternReadBack
                        }
                    },
                    RtcSelfTest = new RtcSelfTestModel
                    {
                        ComoTime = selfTest.SensorSelfTestData.RTCSelfTest.ComoTime,
                        Health = new RtcSelfTestHealthModel
                        {
                            CommError = selfTest.SensorSelfTestData.RTCSelfTest.Health.CommError,
                            DeviceNotFound = selfTest.SensorSelfTestData.RTCSelfTest.Health.DeviceNotFound,
                            TimeReadBack = selfTest.SensorSelfTestData.RTCSelfTest.Health.TimeReadBack
                        }
                    },
                    McuSelfTest = new McuSelfTestModel
                    {
                        MeasureTemperature = selfTest.SensorSelfTestData.McuSelfTest.MeasureTemperature,
                        Health = new McuSelfTestHealthModel
                        {
                            CommError = selfTest.SensorSelfTestData.McuSelfTest.Health.CommError,
                            DeviceNotFound = selfTest.SensorSelfTestData.McuSelfTest.Health.DeviceNotFound,
                            VerifyCodeCRCFailed = selfTest.SensorSelfTestData.McuSelfTest.Health.VerifyCodeCRCFailed,
                            VerifyRAMFailed = selfTest.SensorSelfTestData.McuSelfTest.Health.VerifyRAMFailed
                        }
                    },
                    NarrowBandAccSelfTest = new NarrowBandAccSelfTestModel
                    {
                        AverageX = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.AverageX,
                        AverageY = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.AverageY,
                        AverageZ = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.AverageZ,
                        MaxX = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.MaxX,
                        MaxY = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.MaxY,
                        MaxZ = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.MaxZ,
                        MinX = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.MinX,
                        MinY = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.MinY,
                        MinZ = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.MinZ,
                        RmsX = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.RmsX,
                        RmsY = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.RmsY,
                        RmsZ = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.RmsZ,
                        Health = new NarrowBandAccSelfTestHealthModel
                        {
                            CommError = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.Health.CommError,
                            DeviceNotFound = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.Health.DeviceNotFound,
                            VerifyCodeCRC = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.Health.VerifyCodeCRC,
                            VerifyRAM = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.Health.VerifyRAM,
                            XAxisNegSTFail = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.Health.XAxisNegSTFail,
                            XAxisPosSTFail = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.Health.XAxisPosSTFail,
                            YAxisNegSTFail = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.Health.YAxisNegSTFail,
                            YAxisPosSTFail = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.Health.YAxisPosSTFail,
                            ZAxisNegSTFail = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.Health.ZAxisNegSTFail,
                            ZAxisPosSTFail = selfTest.SensorSelfTestData.NarrowBandAccSelfTest.Health.ZAxisPosSTFail
                        }
                    },
                    WideBandAccSelfTest = new WideBandAccSelfTestModel
                    {
                        Average = selfTest.SensorSelfTestData.WideBandAccSelfTest.Average,
                        Max = selfTest.SensorSelfTestData.WideBandAccSelfTest.Max,
                        Min = selfTest.SensorSelfTestData.WideBandAccSelfTest.Min,
                        Rms = selfTest.SensorSelfTestData.WideBandAccSelfTest.Rms,
                        Health = new WideBandAccSelfTestHealthModel
                        {
                            CommError = selfTest.SensorSelfTestData.WideBandAccSelfTest.Health.CommError,
                            DeviceNotFound = selfTest.SensorSelfTestData.WideBandAccSelfTest.Health.DeviceNotFound
                        }
                    },
                    MagnetometerSelfTest = new MagnetometerSelfTestModel
                    {
                        AverageX = selfTest.SensorSelfTestData.MagnetometerSelfTest.AverageX,
                        AverageY = selfTest.SensorSelfTestData.MagnetometerSelfTest.AverageY,
                        AverageZ = selfTest.SensorSelfTestData.MagnetometerSelfTest.AverageZ,
                        MaxX = selfTest.SensorSelfTestData.MagnetometerSelfTest.MaxX,
                        MaxY = selfTest.SensorSelfTestData.MagnetometerSelfTest.MaxY,
                        MaxZ = selfTest.SensorSelfTestData.MagnetometerSelfTest.MaxZ,
                        MinX = selfTest.SensorSelfTestData.MagnetometerSelfTest.MinX,
                        MinY = selfTest.SensorSelfTestData.MagnetometerSelfTest.MinY,
                        MinZ = selfTest.SensorSelfTestData.MagnetometerSelfTest.MinZ,
                        RmsX = selfTest.SensorSelfTestData.MagnetometerSelfTest.RmsX,
                        RmsY = selfTest.SensorSelfTestData.MagnetometerSelfTest.RmsY,
                        RmsZ = selfTest.SensorSelfTestData.MagnetometerSelfTest.RmsZ,
                        Health = new MagnetometerSelfTestHealthModel
                        {
                            CommError = selfTest.SensorSelfTestData.MagnetometerSelfTest.Health.CommError,
                            DeviceNotFound = selfTest.SensorSelfTestData.MagnetometerSelfTest.Health.DeviceNotFound,
                            XAxisSTFail = selfTest.SensorSelfTestData.MagnetometerSelfTest.Health.XAxisSTFail,
                            YAxisSTFail = selfTest.SensorSelfTestData.MagnetometerSelfTest.Health.YAxisSTFail,
                            ZAxisSTFail = selfTest.SensorSelfTestData.MagnetometerSelfTest.Health.ZAxisSTFail
                        }
                    },
                    DigitalMicSelfTest = new DigitalMicSelfTestModel
                    {
                        Average = selfTest.SensorSelfTestData.DigitalMicSelfTest.Average,
                        Max = selfTest.SensorSelfTestData.DigitalMicSelfTest.Max,
                        Min = selfTest.SensorSelfTestData.DigitalMicSelfTest.Min,
                        Rms = selfTest.SensorSelfTestData.DigitalMicSelfTest.Rms,
                        Health = new DigitalMicSelfTestHealthModel
                        {
                            CommError = selfTest.SensorSelfTestData.DigitalMicSelfTest.Health.CommError,
                            DeviceNotFound = selfTest.SensorSelfTestData.DigitalMicSelfTest.Health.DeviceNotFound
                        }
                    },
                    TemperatureSelfTest = new TemperatureSelfTestModel
                    {
                        SkinTemperature = selfTest.SensorSelfTestData.TemperatureSelfTest.SkinTemperature,
                        Health = new TemperatureSelfTestHealthModel
                        {
                            CommError = selfTest.SensorSelfTestData.TemperatureSelfTest.Health.CommError,
                            DeviceNotFound = selfTest.SensorSelfTestData.TemperatureSelfTest.Health.DeviceNotFound
                        }
                    },
                    RssiSelfTest = new RssiSelfTestModel
                    {
                        CoMoFetchedRSSIChannelIndexdBm = selfTest.SensorSelfTestData.RSSISelfTestSelfTest.CoMoFetchedRSSIChannelIndexdBm,
                        CoMoFetchedRSSIdBm = selfTest.SensorSelfTestData.RSSISelfTestSelfTest.CoMoFetchedRSSIdBm,
                        Health = new RssiSelfTestHealthModel
                        {
                            RssiDataCollectionFailed = selfTest.SensorSelfTestData.RSSISelfTestSelfTest.Health.RssiDataCollectionFailed
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Copies the battery matrix in two parts. The first is its configuration: initial charge,
        /// the leakage value and the list of per-operation entries. The second is the running
        /// figures: consumed charge, moving-average consumption, remaining lifetime and system
        /// on-time in milliseconds.
        /// </summary>
        private CoMoBatteryMonitoringMatrixValueModel BuildBatteryMonitoringMatrixModel(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix)
        {
            // BatteryMonitoringList is converted with List.ConvertAll, which returns a new list of
            // the same length and order. Each SDK entry becomes one
            // CoMoBatteryMatrixEntryValueModel, with TimeMS copied into TimeMs. For example, three
            // SDK entries give three model entries in the same positions, and an empty list gives
            // an empty list. A null list throws, because ConvertAll is called on it.
            return new CoMoBatteryMonitoringMatrixValueModel
            {
                BatteryMatrixConfig = new CoMoBatteryMatrixConfigValueModel
                {
                    BatteryInitalChargeAh = batteryMonitoringMatrix.BatteryMatrixConfig.BatteryInitalChargeAh,
                    BatteryLeakageAt25DegAh = batteryMonitoringMatrix.BatteryMatrixConfig.BatteryLeakageAt25DegAh,
                    BatteryMonitoringList = batteryMonitoringMatrix.BatteryMatrixConfig.BatteryMonitoringList.ConvertAll(x => new CoMoBatteryMatrixEntryValueModel
                    {
                        AvgCurrentAmps = x.AvgCurrentAmps,
                        Operation = x.Operation,
                        TimeMs = x.TimeMS
                    })
                },
                ConsumedBatteryChargeAh = batteryMonitoringMatrix.ConsumedBatteryChargeAh,
                MovingAverageConsumptionAh = batteryMonitoringMatrix.MovingAverageConsumptionAh,
                RemainingBatteryLifetime = batteryMonitoringMatrix.RemainingBatteryLifetime,
                SystemOnTimeMilliseconds = batteryMonitoringMatrix.SystemOnTimeMilliseconds
            };
        }
    }
}
