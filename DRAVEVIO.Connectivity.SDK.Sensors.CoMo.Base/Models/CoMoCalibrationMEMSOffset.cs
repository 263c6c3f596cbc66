/*
 * Stores per-axis MEMS calibration constants and a bit mask of the axes present, recomputed on
 * every assignment.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoCalibrationMEMSOffset
    {
        private const byte AxisCodeX = 1;
        private const byte AxisCodeY = 2;
        private const byte AxisCodeZ = 4;

        internal byte AxisCode { get; set; }

        private CoMoCalibrationConstantData _calibrationData;
        public CoMoCalibrationConstantData CalibrationData
        {
            get
            {
                return _calibrationData;
            }
            set
            {
                //x-axis = 1 , y-axis = 2 , z-axis = 4 ; xy-axis = 3; xz-axis = 5; yz-axis = 6; xyz-axis = 7.
                AxisCode = Convert.ToByte(
                    ((value?.CalibrationConstantX == null) ? 0 : AxisCodeX) |
                    ((value?.CalibrationConstantY == null) ? 0 : AxisCodeY) |
                    ((value?.CalibrationConstantZ == null) ? 0 : AxisCodeZ));
                // The mask comes from the assigned value before null is swapped for an empty
                // object: X and Z set gives 1|4 = 5, and null gives 0.
                _calibrationData = value ?? new CoMoCalibrationConstantData();
            }
        }
    }
}
