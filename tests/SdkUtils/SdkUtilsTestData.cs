using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.Connectivity.SDK.Tests.SdkUtils
{
    internal class TestAppParameters : IAppParameters
    {
        public string GetAppVersion() => "3.1.0";
    }

    internal static class SdkUtilsTestData
    {
        public static AssetSensorResponse Asset(string firmwareVersion) =>
            new AssetSensorResponse { AssetID = 7, UniqueID = "asset-7", DeviceID = "S7C0000000007", FirmwareVersion = firmwareVersion };

        /// <summary>
        /// Single() throws unless the measurement holds exactly one trend. A missing key returns
        /// null, so tests can assert an absent value with Assert.Null.
        /// </summary>
        public static string Value(this MeasurementData data, string key) =>
            data.TrendData.Single().TrendValues.SingleOrDefault(f => f.MeasurementTypeCode == key)?.Value;

        /// <summary>
        /// Throws if the key is missing or appears more than once.
        /// </summary>
        public static string Property(this NameplateData nameplate, string key) =>
            nameplate.Single(p => p.AssetPropertyType == key).AssetPropertyValue;

        public static void SetProperty(this NameplateData nameplate, string key, string value) =>
            nameplate.Single(p => p.AssetPropertyType == key).AssetPropertyValue = value;

        /// <summary>Little endian byte writer in the layout of the CoMo sensors' frames.</summary>
        public class Frame
        {
            public readonly List<byte> Bytes = new List<byte>();
            /// <summary>
            /// UTF-8 bytes are padded with zeros and cut to exactly size bytes, so longer text is
            /// truncated, possibly inside a multi-byte character.
            /// </summary>
            public Frame Text(string s, int size) { Bytes.AddRange(Encoding.UTF8.GetBytes(s).Concat(new byte[size]).Take(size)); return this; }
            /// <summary>
            /// BitConverter uses the host byte order, so these frames are little endian only on a
            /// little-endian machine.
            /// </summary>
            public Frame Float(params float[] values) { foreach (var v in values) Bytes.AddRange(BitConverter.GetBytes(v)); return this; }
            public Frame UInt32(uint v) { Bytes.AddRange(BitConverter.GetBytes(v)); return this; }
            public Frame UInt16(ushort v) { Bytes.AddRange(BitConverter.GetBytes(v)); return this; }
            public Frame Int16(params short[] values) { foreach (var v in values) Bytes.AddRange(BitConverter.GetBytes(v)); return this; }
            public Frame Raw(params byte[] values) { Bytes.AddRange(values); return this; }
        }
    }
}
