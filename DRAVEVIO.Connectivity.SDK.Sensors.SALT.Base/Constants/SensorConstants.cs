/*
 * Holds the SALT protocol's fixed strings and the byte sizes and offsets used to slice frames: a
 * header, then per-variable records, then PIN payloads.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants
{
    internal static class SensorConstants
    {
        public const string DefaultPin = "1234";
        public const string HeaderPrefix = "Helloperma";
        public const string DateTimeFormat = "dd.MM.yyyy";
        public const string AreaConstant = "Area";
        public const string PlantConstant = "Plant";
        public const string PointConstant = "Point";

        public const int PrefixSize = 10;
        public const int CommandSize = 2;
        public const int CompleteLengthSize = 6;
        public const int LengthSize = 2;
        public const int VariableTypeSize = 2;
        public const int PinStatusSize = 2;
        public const int PinSize = 8;
        public const int PinBlockTimeSize = 4;

        /// <summary>
        /// Header offsets add up the sizes before them, so changing any size moves every later
        /// index.
        /// </summary>
        public const int PrefixIndex = 0;
        public const int CommandIndex = PrefixIndex + PrefixSize; // 10 bytes
        public const int CompleteLengthIndex = CommandIndex + CommandSize; // 12 bytes
        public const int CompleteDataIndex = CompleteLengthIndex + CompleteLengthSize; // 18 bytes

        /// <summary>
        /// Offsets inside a variable record start again from 0: length at 0, type at 2, value at 4.
        /// </summary>
        public const int LengthIndex = 0;
        public const int VariableTypeIndex = LengthSize;
        public const int VariableIndex = VariableTypeIndex + VariableTypeSize;

        public const int PinStatusIndex = 0;
        /// <summary>
        /// PinIndex and PinBlockTimeIndex are both 2, right after the status field, so the PIN and
        /// the block time share that position.
        /// </summary>
        public const int PinIndex = PinStatusSize;
        public const int PinBlockTimeIndex = PinStatusSize;

        /// <summary>
        /// Field widths in bytes. SALTConfig requires advertisement data of at least 6 + 4 + 1 = 11
        /// bytes.
        /// </summary>
        public const int ByteLength = 1;
        public const int ShortLength = 2;
        public const int IntLength = 4;
        public const int DateLength = 10;
        public const int MacLength = 6;
        public const int PinLength = 4;
    }
}
