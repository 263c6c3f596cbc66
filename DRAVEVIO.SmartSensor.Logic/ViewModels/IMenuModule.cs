using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Dashboard module that handles DashboardMenuAction values passed to InvokeAction, which
    /// returns a bool.
    /// </summary>
    public interface IMenuModule : IAssetDashboardModule, IViewModelComponent
    {
        /// <summary>
        /// Notify the menu module that the specified action has been invoked (preferably by selecting a menu item).
        /// </summary>
        bool InvokeAction(DashboardMenuAction action);
    }
}
