/*
 * Measurement kinds serialized by name, each with an explicit value; the values leave gaps, so a
 * new member needs its own value, or it takes the previous value plus one, for example 604 after
 * Pump_BearingCondition_Gen2.
 */
using DRAVEVIO.DataTransferObjects.Enumerations.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MeasurementType
    {
        Speed = 2,
        SkinTemp = 4,
        OverallVibration = 8,
        LineFrequency = 15,
        BearingCondition = 27,
        /// <summary>
        /// The three axes are numbered in reverse letter order: z is 31, y is 32, x is 33.
        /// </summary>
        Acc_z = 31,
        Acc_y = 32,
        Acc_x = 33,
        RunningSpeed = 41,
        BladeProblem = 45,
        FlowTurbulence = 46,
        Looseness = 47,
        Misalignment = 48,
        Cavitation = 49,
        Unbalance = 50,
        RMS = 55,
        TemperatureBottom = 61,
        RegreasingAdvice = 65,
        MotorMisalignment = 66,
        KPIHarmonicsX1 = 71,
        KPIHarmonicsX2 = 72,
        KPIHarmonicsX3 = 73,
        KPIHarmonicsX4 = 74,
        KPIHarmonicsY1 = 76,
        KPIHarmonicsY2 = 77,
        KPIHarmonicsY3 = 78,
        KPIHarmonicsY4 = 79,
        KPIHarmonicsZ1 = 81,
        KPIHarmonicsZ2 = 82,
        KPIHarmonicsZ3 = 83,
        KPIHarmonicsZ4 = 84,
        AmplitudeFs = 86,
        OverallAccelerationVelocity = 87,
        ExtendedMisalignment = 88,
        PumpTemperature = 89,
        Pump_BearingCondition = 90,
        RMSSpeedCloseness = 93,
        RMSSpeedQuality = 94,

        // OCIM
        DriveModuleTemperature = 95,
        DriveControlBoardTemperature = 96,
        DCBusRippleVoltage = 97,
        EstimatedSpeed = 100,
        /// <summary>
        /// SkinTemperature at 110 is a separate member from SkinTemp at 4.
        /// </summary>
        SkinTemperature = 110,
        GM_OverallVibration = 111,

        // Gearing Express
        [DBMeasurementCodeAtribute("RMS")]
        Gearing_RMS = 185,
        /// <summary>
        /// Like Gearing_RMS (185) above, this member (191) carries a DBMeasurementCodeAtribute that
        /// names another member, TemperatureBottom at 61, whose value differs from its own.
        /// </summary>
        [DBMeasurementCodeAtribute("TemperatureBottom")]
        Gearing_TemperatureBottom = 191,
        bearing_temp_de = 214,
        de_h_vel_rms = 218,
        de_ax_vel_rms = 220,
        de_v_vel_rms = 221,
        Motor_BearingCondition_Gen2 = 602,
        Pump_BearingCondition_Gen2 = 603
    }
}
