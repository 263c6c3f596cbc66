using System.ComponentModel;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models
{
    /// <summary>
    /// SMART HMI Device Model types
    /// </summary>
    public enum SmartHMIDeviceModelType
    {
        /// <summary>
        /// The undefined SMART HMI device type
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// TTx300
        /// </summary> 
        TTx300 = 1,

        /// <summary>
        /// TTx200
        /// </summary> 
        TTx200 = 2,

        /// <summary>
        /// TSP341n-
        /// </summary> 
        TSP341n = 3,

        /// <summary>
        /// TTX300W
        /// </summary> 
        TTX300W = 4,

        /// <summary>
        /// 2600T 266xxx
        /// </summary> 
        [Description("2600T 266xxx")]
        DM_2600T266xxx = 5,

        /// <summary>
        /// Pxx100
        /// </summary> 
        Pxx100 = 6,

        /// <summary>
        /// 2600T 266xxx-W
        /// </summary> 
        [Description("2600T 266xxx-W")]
        DM_2600T266xxxW = 7,

        /// <summary>
        /// TZIDC 1xx
        /// </summary> 
        TZIDC1xx = 8,

        /// <summary>
        /// TZIDC 2xx
        /// </summary> 
        TZIDC2xx = 9,

        /// <summary>
        /// EDP300
        /// </summary> 
        EDP300 = 10,

        /// <summary>
        /// FEX300 
        /// </summary> 
        FEX300 = 11,

        /// <summary>
        /// FEX100
        /// </summary> 
        FEX100 = 12,

        /// <summary>
        /// FEW400 
        /// </summary> 
        FEW400 = 13,

        /// <summary>
        /// FEW500
        /// </summary> 
        FEW500 = 14,

        /// <summary>
        /// FCXxxx
        /// </summary> 
        FCXxxx = 15,

        /// <summary>
        /// FCX4xx
        /// </summary> 
        FCX4xx = 16,

        /// <summary>
        /// FSV4x0
        /// </summary> 
        FSV4x0 = 17,

        /// <summary>
        /// FAM3200
        /// </summary> 
        FAM3200 = 18,

        /// <summary>
        /// FAM540
        /// </summary> 
        FAM540 = 19,

        /// <summary>
        /// FMTx00
        /// </summary> 
        FMTx00 = 20,

        /// <summary>
        /// FSS4x0
        /// </summary> 
        FSS4x0 = 21,

        /// <summary>
        /// LMTxxx
        /// </summary> 
        LMTxxx = 22,

        /// <summary>
        /// LLTxxx
        /// </summary> 
        LLTxxx = 23,

        /// <summary>
        /// LWTxxx
        /// </summary> 
        LWTxxx = 24,

        /// <summary>
        /// LST300
        /// </summary> 
        LST300 = 25,

        /// <summary>
        /// AWT210
        /// </summary> 
        AWT210 = 26,

        /// <summary>
        /// APA592
        /// </summary> 
        APA592 = 27,

        /// <summary>
        /// ACA592
        /// </summary> 
        ACA592 = 28,

        /// <summary>
        /// AWT440
        /// </summary> 
        AWT440 = 29,

        /// <summary>
        /// AZ2030
        /// </summary> 
        AZ2030 = 30,

        /// <summary>
        /// AWT420
        /// </summary> 
        AWT420 = 31,

        /// <summary>
        /// 266-MV
        /// </summary> 
        [Description("266-MV")]
        DM_266MV = 32,

        /// <summary>
        /// JDF300
        /// </summary> 
        JDF300 = 33,

        /// <summary>
        /// JDF200
        /// </summary> 
        JDF200 = 34
    }
}
