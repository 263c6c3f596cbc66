namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models {
    public class ObjectTemperature {
        public float Temperature { get; set; } 

        public bool Save { get; set; }
    }
}
