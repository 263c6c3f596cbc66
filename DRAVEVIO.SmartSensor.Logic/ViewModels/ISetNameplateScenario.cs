/*
 * Per-flow behaviour of the nameplate step, keyed by CommissioningScenario: title, summary,
 * whether image editing is allowed, a static image, whether pictures are saved, an asynchronously
 * loaded nameplate list, and handlers for back navigation and nameplate confirmation.
 */
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public interface ISetNameplateScenario : IViewModelScenario<CommissioningScenario>
    {
        string GetTitle();
        string GetSummary();
        bool GetEditImageAllowed();
        string GetStaticImage();
        bool GetSavePictures();
        Task<IEnumerable<NameplateModel>> GetNameplateListAsync();
        void OnBackRequested();
        void OnNameplateConfirmed();        
    }
}
