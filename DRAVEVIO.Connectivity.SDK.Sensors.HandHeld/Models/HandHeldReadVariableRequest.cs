/*
 * Names the module and the variable to read from the device, with no logic.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    internal class HandHeldReadVariableRequest
    {
        public ModuleType Module { get; set; }

        public VariableType Variable { get; set; }
    }
}
