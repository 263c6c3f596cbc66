/*
 * Sensor kinds with explicit values from -2 to 19. Unknown is an alias of None (0), Msr is an
 * alias of MachSenseR (6), and WirelessMonitor is 11 though it is declared after SALTStar (14).
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum SensorType
    {
        HandHeld = -2,
        Dfu = -1,
        None = 0,
        SmartSensor = 1,
        Pump = 2,
        Edwin = 3,
        Ambient = 4,
        CoMoBase = 5,
        MachSenseR = 6,
        EcmDrive = 7,
        GenericMachine = 8,
        CoMoLight = 9,
        CoMoOG = 10,
        SmartHMI = 12,
        SALTUltra = 13,
        SALTStar = 14,
        Unknown = None,
        WirelessMonitor = 11,
        CoMoPump = 15,
        VacuumSens = 16,
        ServoRd = 17,
        ExServoRd = 18,
        Msr = MachSenseR,
        ToolLeak = 19
    }
}
