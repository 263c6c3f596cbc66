using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models {
    internal class HandHeldWriteVariableRequest {
        public ModuleType Module { get; set; }

        public VariableType Variable { get; set; }

        /// <summary>
        /// Sent as text through HandHeldEncoder.EncodeString.
        /// </summary>
        public string Value { get; set; }
    }
}
