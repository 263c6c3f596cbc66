namespace DRAVEVIO.SmartSensor.Logic.Model
{
    /// <summary>
    /// Every part of the designation is kept as a string, with no parsing here.
    /// </summary>
    public class BearingDesignationModel
    {
        public string BearingType { get; set; }

        public string Dimension { get; set; }

        public string Diameter { get; set; }

        public string Size { get; set; }

        public bool IsSealed { get; set; }
    }
}
