namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Otau
{
    /// <summary>
    /// A block of 4608 bytes equals 256 × MaxPayload, one full run of sequence numbers from 0 to
    /// MaxSequenceNumber. The payload of 18 is MaxFrameSize 20 minus the two bytes named in its
    /// summary.
    /// </summary>
    public class Otau
    {
        /// <summary>
        /// Represents the number of bytes in file's header revision F.
        /// </summary>
        public const byte FileHeaderSizeRevF = 16; 
        
        /// <summary>
        /// Represents the number of bytes in file's header revision G.
        /// </summary>
        public const byte FileHeaderSizeRevG = 19;

        /// <summary>
        /// Represents the total number of bytes in a file block. Block is the minimum granularity
        /// for mender update.
        /// </summary>
        public const int FileBlockSize = 4608; 
        
        /// <summary>
        /// Represents the total number of bytes in a frame.
        /// </summary>
        public const byte MaxFrameSize = 20;
        
        /// <summary>
        /// Represents the total number of bytes in a frame payload (MaxFrameSize - frameHeader - op byte)
        /// </summary>
        public const byte MaxPayload = 18;
        
        /// <summary>
        /// Represents the maximum number that sequencing scheme can have before resetting
        /// </summary>
        public const byte MaxSequenceNumber = 255;
        
        /// <summary>
        /// Represents the header of a mender file.
        /// </summary>
        public const string FileHeaderOtau = "OTAU";

        /// <summary>
        /// Represents the byte mask to be passed as parameter when applying mender update command.
        /// It allows the user to tell mender to reset the entire device and update the firmware or no reset option.
        /// </summary>
        public const byte MaskUpdateResetAll = 0b111;
        /// <summary>
        /// ResetAll sets the three low bits and NoReset clears them all.
        /// </summary>
        public const byte MaskUpdateNoReset = 0b000;
    }
}
