/*
 * Base for a page module that runs as a sub-module, so it logs nothing and skips session and back
 * handling, while keeping a typed reference to its owning view model.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Base
{
    public abstract class ViewModelModuleBase<TViewModel> : PageBaseViewModel, IViewModelComponent<TViewModel> where TViewModel : class
    {
        public ViewModelModuleBase()
            : base(isSubModule: true)
        {
        }

        protected virtual void OnViewModelSet()
        {
        }

        void IViewModelComponent.SetViewModel(object viewModel)
        {
            // VM is null when the owner is not a TViewModel; OnViewModelSet runs after it is
            // assigned.
            VM = viewModel as TViewModel;
            OnViewModelSet();
        }

        public TViewModel VM { get; private set; }
    }
}
