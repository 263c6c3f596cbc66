namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Asset Types are loaded from the Server when starting the App. 
    /// These are hardcoded here for the time being. The Ids represent
    /// the SensorType of the Smart Sensor
    /// </summary>
    public enum AssetTypeId
    {
        Unknown = 0,   // FusionDriver
        Motor = 1,     // SmartSensor Engine
        Pump = 2,      // SmartSensor Engine
        Bearing = 3,   // CoMo Base
        Ambient = 7,   // SmartSensor Engine
        EcmDrive = 8,  // ECM Engine
        GenericMachine = 9, // Generic Engine
        Gearing = 10,      // Gearing
        /// <summary>
        /// No member has 4, 5 or 6.
        /// </summary>
        Wimon = 11,
        AutomaticLubricator = 12,
        SmartHMIDevice = 13,
        MovingPart = 14,
        Fan = 15,
        Gearbox = 16,
        /// <summary>
        /// The aliases map to Unknown, Motor or Bearing, except DC, which is the distinct value 17.
        /// </summary>
        PLACE_HOLDER = Unknown,
        AC = Motor,
        DC = 17,
        MARSensorV8 = Motor,
        Machine = Motor,
        Component = Bearing,
        All = Unknown
    }
}
