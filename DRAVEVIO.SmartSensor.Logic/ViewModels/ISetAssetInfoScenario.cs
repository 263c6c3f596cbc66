/*
 * Per-flow behaviour for asset info editing: the title, whether pictures are saved, whether the
 * plant is shown, back handling and completion.
 */
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public interface ISetAssetInfoScenario : IViewModelScenario<CommissioningScenario>
    {
        void OnBackRequested();

        string GetTitle();

        bool GetSavePictures();

        bool GetShowPlant();

        void Complete();
    }
}
