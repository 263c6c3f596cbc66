namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models
{
    using System;

    /// <summary>
    /// A class representing the trend reading gathered from a pump sensor.
    /// A trend is a snapshot of the pump sensor vibration, discharge water flow rate, temperature conditions,
    /// pump performance and sensor RMS velocities.
    /// </summary>
    public class PumpSensorTrend
    {
        /// <summary>
        /// Gets or sets the reading timestamp
        /// </summary>        
        public uint DateTime { get; set; }

        /// <summary>
        /// Acceleration RMS Velocity X  (Unit : inches/sec @ 10Hz-1KHz)
        /// </summary>        
        public float AccRmsVelX { get; set; }

        /// <summary>
        /// Acceleration RMS Velocity Y  (Unit : inches/sec @ 10Hz-1KHz)
        /// </summary>
        public float AccRmsVelY { get; set; }
        
        /// <summary>
        /// Acceleration RMS Velocity Z  (Unit : inches/sec @ 10Hz-1KHz)
        /// </summary>
        public float AccRmsVelZ { get; set; }
         
        /// <summary>
        /// Skin Temperature (Unit : C) 
        /// </summary>
        public float SkinTemperature { get; set; }
        
        /// <summary>
        /// Internal Speed Measured (Unit: RPM)
        /// </summary>
        public float InternalSpeed { get; set; }

        /// <summary>
        /// Pump actual running speed (only if full speed detected) (Unit: RPM)
        /// </summary>
        public float PumpRunningSpeed { get; set; }
        
        /// <summary>
        /// External Speed Measured (Unit: RPM)
        /// </summary>
        public float ExternalSpeed { get; set; }
        
        /// <summary>
        /// Current X (Unit: g)
        /// </summary>
        public float CurrentX { get; set; }

        /// <summary>
        /// Current Y (Unit: g)
        /// </summary>
        public float CurrentY { get; set; }
        
        /// <summary>
        /// Current Z (Unit: g)
        /// </summary>
        public float CurrentZ { get; set; }
                
        /// <summary>
        /// Peak-to-Peak X
        /// </summary>
        public float Peak2PeakX { get; set; }

        /// <summary>
        /// Peak-to-Peak Y
        /// </summary>
        public float Peak2PeakY { get; set; }

        /// <summary>
        /// Peak-to-Peak Z
        /// </summary>
        public float Peak2PeakZ { get; set; }

        /// <summary>
        /// Blade problem Indication factor 
        /// </summary>
        public float BladeProb { get; set; }

        /// <summary>
        /// Flow Turbulence indication factor 
        /// </summary>
        public float FlowTurbulence { get; set; }

        /// <summary>
        /// Indication factor for looseness 
        /// </summary>
        public float Looseness { get; set; }

        /// <summary>
        /// Indication factor for misalignment 
        /// </summary>
        public float Misalignment { get; set; }

        /// <summary>
        /// Indication factor for cavitation 
        /// </summary>
        public float Cavitation { get; set; }

        /// <summary>
        /// Indication factor for unbalance 
        /// </summary>
        public float Unbalance { get; set; }

        /// <summary>
        /// Indication factor for clogging 
        /// </summary>
        public float Clogging { get; set; }

        /// <summary>
        /// Data collection state while sync is ON
        /// Sensor's status received from the gateway.
        /// Status can be as follows :
        ///     0	OFF
        ///     1	Wait For Pump Start
        ///     2	Normal Scan
        ///     3	Trigger Mode
        /// </summary>
        public byte SyncEnableStatus { get; set; }

        /// <summary>
        /// KPI Scan time in Minutes
        ///     KPI scanning in min (1 – 255)
        ///    	[0] 	- No KPI Scanning allowed
        ///    	Otherwise, KPI scan time will be the received value    
        /// </summary>
        public byte KPIScanTime { get; set; }

        /// <summary>
        /// T2T Scanning allowed attempts 
        /// Number of allowed T2T mode scanning attempts 
        /// [0]	- No T2T scanning allowed 
        /// Otherwise, number of attempts values in 1 – 255 range
        /// </summary>
        public byte T2TScanAttemps { get; set; }

        /// <summary>
        /// Time for Day, Week and Month index.
        /// Bit[0-4]	- day index (1-31)
        /// Bit[5-10]	- Month index (1-12)
        /// Bit[11-15]- Year index (0-31)
        /// </summary>
        public int[] TimeIndexData { get; set; }

        /// <summary>
        /// Power cycle count.
        /// </summary>
        public byte BrownOutCounter { get; set; }

        /// <summary>
        /// Last known battery voltage when the sensor is in  line OK condition.
        /// </summary>
        public ushort FullStateVoltage { get; set; }
        
        /// <summary>
        /// Voltage reading when the sensor is was discharged.
        /// </summary>
        public ushort ZeroStateVoltage { get; set; }
        
        /// <summary>
        /// CRC
        /// </summary>
        public ushort Crc { get; set; }

        /// <summary>
        /// Ball/roller bearing status High and low frequency vibration level 
        /// Bearing status X, Y and Z
        /// 0	Bearing State is Normal X
        /// 1	Bearing State is Normal, Y
        /// 2	Bearing State is Normal, Z
        /// !!	Otherwise, Bearing State is not Normal. 
        /// </summary>
        public byte BearingX { get; set; }
        
        /// <summary>
        /// Bearing status Y
        /// </summary>
        public byte BearingY { get; set; }
        
        /// <summary>
        /// Bearing status Z
        /// </summary>
        public byte BearingZ { get; set; }

        /// <summary>
        /// Tags Pump running time since installation
        /// </summary>
        public float PumpOnTime { get; set; }
        
        /// <summary>
        /// Pump On/Off Status 
        /// </summary>
        public byte PumpStatus { get; set; }
    }
}
