/*
 * Specializes the three-axis container to float X, Y and Z components.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class AxisData : AxisData<float> { }
}
