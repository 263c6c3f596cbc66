using System;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Navigation data for the scanner page, which fills in the result.
    /// </summary>
    public class BarcodeScanParameters
    {
        public string HintText { get; set; }
        /// <summary>
        /// The scanner page writes the submitted code here in upper case.
        /// </summary>
        public string QRCode { get; set; }
        public string Title { get; set; }
        public ManualInputSettings ManualInputSettings { get; set; }
        /// <summary>
        /// Called with the upper-cased code. If this is null, the scanner page navigates back and
        /// the caller reads QRCode instead.
        /// </summary>
        public Action<string> ScanEndAction { get; set; }
    }

    public class ManualInputSettings
    {
        /// <summary>
        /// Gets or sets value, that will be placed inside of the hint.
        /// </summary>
        public string Placeholder { get; set; }

        /// <summary>
        /// Gets or sets the value indicating the number of symbols between dashes.
        /// Value is 0 by default. 
        /// </summary>
        public int DashInterval { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of symbols user can input.
        /// Default value is unlimited.
        /// </summary>
        public int MaxLength { get; set; } = int.MaxValue;
    }
}
