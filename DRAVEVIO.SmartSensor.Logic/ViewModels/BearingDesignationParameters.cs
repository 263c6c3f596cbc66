/*
 * Carries a nameplate item and its page title into the bearing designation page.
 */
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class BearingDesignationParameters
    {
        public string NameplateTitle { get; set; }
        public NameplateModel BearingNameplateItem { get; set; }
    }
}
