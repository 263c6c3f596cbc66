using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Dashboard module that contributes a card. GetDashboardCard may return null, and no card is
    /// shown in that case.
    /// </summary>
    public interface ICardModule : IAssetDashboardModule, IViewModelComponent
    {
        /// <summary>
        /// Create the card to be shown.
        /// </summary>
        /// <returns>The card to show or null if no card must be shown.</returns>
        DashboardCard GetDashboardCard();

        /// <summary>
        /// Initialize the element of the card.
        /// </summary>
        void InitCardContent();
    }
}
