using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class NarrowBandAccSelfTestModel
    {
        /// <summary>
        /// Per axis, Rms is a float and Min, Max and Average are short, all nullable. Short holds
        /// -32768 to 32767, so readings outside that range cannot be stored here.
        /// </summary>
        public NarrowBandAccSelfTestHealthModel Health { get; set; }
        public float? RmsX { get; set; }
        public short? MinX { get; set; }
        public short? MaxX { get; set; }
        public short? AverageX { get; set; }
        public float? RmsY { get; set; }
        public short? MinY { get; set; }
        public short? MaxY { get; set; }
        public short? AverageY { get; set; }
        public float? RmsZ { get; set; }
        public short? MinZ { get; set; }
        public short? MaxZ { get; set; }
        public short? AverageZ { get; set; }
    }
}
