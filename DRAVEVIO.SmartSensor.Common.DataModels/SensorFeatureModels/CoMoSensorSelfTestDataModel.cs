using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    /// <summary>
    /// Collects one result per component self-test. Each member is a separate reference with no
    /// initializer, so a component that was not reported stays null and must be checked before
    /// reading its Health.
    /// </summary>
    public class CoMoSensorSelfTestDataModel
    {
        public WhChipSelfTestModel WhChipSelfTest { get; set; }
        public ExFlashSelfTestModel ExFlashSelfTest { get; set; }
        public RtcSelfTestModel RtcSelfTest { get; set; }
        public McuSelfTestModel McuSelfTest { get; set; }
        public NarrowBandAccSelfTestModel NarrowBandAccSelfTest { get; set; }
        public WideBandAccSelfTestModel WideBandAccSelfTest { get; set; }
        public MagnetometerSelfTestModel MagnetometerSelfTest { get; set; }
        public DigitalMicSelfTestModel DigitalMicSelfTest { get; set; }
        public TemperatureSelfTestModel TemperatureSelfTest { get; set; }
        public RssiSelfTestModel RssiSelfTest { get; set; }
    }
}
