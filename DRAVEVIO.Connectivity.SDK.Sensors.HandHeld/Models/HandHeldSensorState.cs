using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models {
    public class HandHeldSensorState {
        public DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants.Scenario CurrentScenario { get; set; }

        public DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants.ShowOffState State { get; set; }

        public DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants.WarningCode WarningCode { get; set; }

        public DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants.ErrorState ErrorCode { get; set; }

        /// <summary>
        /// Error and warning are judged separately, so both can be true at once.
        /// </summary>
        public bool HasError => ErrorCode != DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants.ErrorState.None;

        public bool HasWarning => WarningCode != DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants.WarningCode.None;
    }
}
