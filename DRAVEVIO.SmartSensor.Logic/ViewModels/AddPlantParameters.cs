/*
 * Carries the unique ID of a newly added plant back to the caller.
 */
namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class AddPlantParameters
    {
        public string AddedPlantUniqueId { get; set; }
    }
}
