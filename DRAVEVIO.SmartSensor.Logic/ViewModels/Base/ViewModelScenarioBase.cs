/*
 * Base for a scenario that only binds to its owning view model: VM is the owner cast to
 * TViewModel, null if it has another type, and then OnViewModelSet runs.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Base
{
    public abstract class ViewModelScenarioBase<TViewModel> : IViewModelComponent<TViewModel> where TViewModel : class
    {     
        protected virtual void OnViewModelSet()
        {
        }

        void IViewModelComponent.SetViewModel(object viewModel)
        {
            VM = viewModel as TViewModel;
            OnViewModelSet();
        }

        public TViewModel VM { get; private set; }
    }
}
