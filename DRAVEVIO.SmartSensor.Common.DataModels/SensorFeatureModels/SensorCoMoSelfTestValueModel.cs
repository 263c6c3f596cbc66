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
    /// One self-test reading. Time is nullable, so a missing value stays distinct from zero. The
    /// identifiers are kept as raw byte arrays rather than strings.
    /// </summary>
    public class SensorCoMoSelfTestValueModel
    {
        public uint? Time { get; set; }
        public byte[] BleMACAddr { get; set; }
        public byte[] BleName { get; set; }
        public byte[] WirelessHARTMACAddr { get; set; }
        public byte[] SlNum { get; set; }
        public CoMoSensorSelfTestDataModel SensorSelfTestData { get; set; }
        public ushort Crc { get; set; }
    }
}
