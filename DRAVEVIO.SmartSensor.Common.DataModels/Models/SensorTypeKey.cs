/*
 * A value key that pairs a SensorType with an AssetTypeId. The static fields give shared instances
 * for the known pairs. Equality and hashing depend only on the two values, so a key made by New
 * matches the predefined one with the same pair. Because the setters are private, New is the only
 * way outside the class to give a key both values. A key made with the parameterless constructor
 * holds the enums' default values.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class SensorTypeKey
    {
        public static readonly SensorTypeKey SmartSensor = New(SensorType.SmartSensor, AssetTypeId.Motor);
        public static readonly SensorTypeKey Pump = New(SensorType.Pump, AssetTypeId.Pump);
        public static readonly SensorTypeKey Edwin = New(SensorType.Edwin, AssetTypeId.Bearing);
        /// <summary>
        /// This key reuses SensorType.Edwin and differs from Edwin only by asset type, so the two
        /// keys are not equal.
        /// </summary>
        public static readonly SensorTypeKey Gearing = New(SensorType.Edwin, AssetTypeId.Gearing);
        public static readonly SensorTypeKey Ambient = New(SensorType.Ambient, AssetTypeId.Ambient);
        public static readonly SensorTypeKey CoMoBaseMotor = New(SensorType.CoMoBase, AssetTypeId.Motor);
        public static readonly SensorTypeKey CoMoBasePump = New(SensorType.CoMoBase, AssetTypeId.Pump);
        public static readonly SensorTypeKey CoMoLightMotor = New(SensorType.CoMoLight, AssetTypeId.Motor);
        public static readonly SensorTypeKey CoMoLightPump = New(SensorType.CoMoLight, AssetTypeId.Pump);
        public static readonly SensorTypeKey CoMoOGWimon = New(SensorType.CoMoOG, AssetTypeId.Wimon);
        public static readonly SensorTypeKey EcmDrive = New(SensorType.EcmDrive, AssetTypeId.EcmDrive);
        public static readonly SensorTypeKey GenericMachine = New(SensorType.GenericMachine, AssetTypeId.GenericMachine);
        public static readonly SensorTypeKey Dfu = New(SensorType.Dfu, AssetTypeId.Unknown);
        public static readonly SensorTypeKey MachSenseR = New(SensorType.MachSenseR, AssetTypeId.Motor);
        public static readonly SensorTypeKey HandHeld = New(SensorType.HandHeld, AssetTypeId.Motor);
        public static readonly SensorTypeKey SmartHMI = New(SensorType.SmartHMI, AssetTypeId.SmartHMIDevice);
        public static readonly SensorTypeKey SALTStar = New(SensorType.SALTStar, AssetTypeId.MovingPart);
        public static readonly SensorTypeKey SALTUltra = New(SensorType.SALTUltra, AssetTypeId.MovingPart);

        public SensorType SensorType { get; private set; }
        public AssetTypeId AssetType { get; private set; }

        public override bool Equals(object obj)
        {
            var rightSide = obj as SensorTypeKey;

            // A null or non-key argument makes both right sides null, which never equals an enum
            // value, so Equals returns false.
            return SensorType == rightSide?.SensorType &&
                   AssetType == rightSide?.AssetType;
        }

        public override int GetHashCode()
        {
            // With underlying values 2 and 5 the hash is 2005. Keys that share both values always
            // share this hash.
            return SensorType.GetHashCode() * 1000 + AssetType.GetHashCode();
        }

        public static SensorTypeKey New(SensorType sensorType, AssetTypeId assetType)
        {
            return new SensorTypeKey
            {
                SensorType = sensorType,
                AssetType = assetType
            };
        }
    }
}
