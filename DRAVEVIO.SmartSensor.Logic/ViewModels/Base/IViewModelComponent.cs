/*
 * A view or module receives its view model untyped through SetViewModel; the generic form also
 * exposes a typed VM.
 */
namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Base
{
    public interface IViewModelComponent
    {
        void SetViewModel(object viewModel);
    }

    public interface IViewModelComponent<TViewModel> : IViewModelComponent
    {
        TViewModel VM { get; }
    }
}
