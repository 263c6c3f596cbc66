/*
 * Holds the nameplate values that WriteNameplateProcessor writes to the device, one variable per
 * property. The two floats are sent hex-encoded and the strings as text; null strings are skipped.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public class HandHeldNameplate
    {
        public float LineFrequency { get; set; }

        public float RunningSpeed { get; set; }

        public string MotorName { get; set; }

        public string MotorDescription { get; set; }

        public string NDEBearingManufacturer { get; set; }

        public string NDEBearingNumber { get; set; }

        public string NDEBearingRFID { get; set; }

        public string DEBearingManufacturer { get; set; }

        public string DEBearingNumber { get; set; }

        public string DEBearingRFID { get; set; }
    }
}
