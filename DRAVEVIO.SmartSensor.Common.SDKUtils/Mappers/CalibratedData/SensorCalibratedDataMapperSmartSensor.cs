/*
 * Converts in both directions between the SDK's smart sensor calibrated data and the common
 * SensorCalibratedData model, keeping the SDK object inside SensorData so that the reverse mapping
 * can recover it.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.CalibratedData.Base;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.CalibratedData
{
    public class SensorCalibratedDataMapperSmartSensor : ISensorCalibratedDataMapper<SmartSensorCalibratedData>
    {
        public SensorCalibratedData Map(SmartSensorCalibratedData calibratedData)
        {
            // SensorData holds a reference to the input itself, so later changes to either object
            // show through the other.
            return new SensorCalibratedData()
            {
                MeasuredCurrent = calibratedData.MeasuredCurrent,
                CalibratedSpeed = calibratedData.CalibratedSpeed,
                SensorData = calibratedData
            };
        }

        public SmartSensorCalibratedData Map(SensorCalibratedData calibratedData)
        {
            // The result is null when the input is null or its SensorData is not a
            // SmartSensorCalibratedData.
            var response = calibratedData?.SensorData as SmartSensorCalibratedData;
            if (response == null)
            {
                return null;
            }
            // The stored SDK object is changed in place rather than copied, so current and speed
            // edits made on the common model are written back into it.
            response.MeasuredCurrent = calibratedData.MeasuredCurrent;
            response.CalibratedSpeed = calibratedData.CalibratedSpeed;

            return response;
        }

    }
}
