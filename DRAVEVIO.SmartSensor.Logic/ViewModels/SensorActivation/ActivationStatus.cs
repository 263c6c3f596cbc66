/*
 * Stages of sensor activation, from preparing and activating to completed or failed.
 */
namespace DRAVEVIO.SmartSensor.Logic.ViewModels.SensorActivation
{
    public enum ActivationStatus
    {
        Preparing,
        Activating,
        Completed,
        Failed,
    }
}
