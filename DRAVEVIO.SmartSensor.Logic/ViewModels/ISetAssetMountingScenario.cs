/*
 * The asset mounting step of a commissioning flow, keyed by CommissioningScenario; its only own
 * member is Complete.
 */
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public interface ISetAssetMountingScenario : IViewModelScenario<CommissioningScenario>
    {
        void Complete();
    }
}
