using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public interface INavigationManager
    {
        void SetMainPage<TPage>(object parameter = null);

        Task GoPageAsync<TPage>(object parameter = null, Action<object> action = null, bool closeCurrentPage = false);

        Task GoPageAsRootAsync<TPage>(object parameter = null, Action<object> action = null);

        Task ReturnPageAsync<TPage>(object result = null);

        Task GoBackAsync();

        void ShowNavigationMenu();

        void HideNavigationMenu();

        void OpenPhoneTimeSettings();

        void ExitApp();
    }
}
