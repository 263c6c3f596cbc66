/*
 * Page view model contract with lifecycle hooks from OnCreate, which receives navigation data,
 * through start, resume, pause, stop and destroy, plus a back request hook.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels
{
    public interface IPageViewModel
    {
        void OnCreate(object navigationData);

        void OnStart();

        void OnResume();

        void OnPause();

        void OnStop();

        void OnDestroy();

        void OnBackRequested();

		/// <summary>
		/// Commands are looked up by string name, and PropertyChanged lets views observe the model.
		/// </summary>
		IDictionary<string, ICommand> Commands { get; }

		event PropertyChangedEventHandler PropertyChanged;
    }
}
