/*
 * Shows a laser warning for an asset and, once the user acknowledges it, opens the advanced
 * measurement page for the same asset, asking navigation to close this page at the same time.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.AdvancedMeasurement
{
    public class LaserWarningViewModel : PageBaseViewModel
    {
        private LaserWarningParameters _parameters;

        public LaserWarningViewModel()
        {
            CreateCommand(CmdAcknowledge);
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            // CmdAcknowledge reads Asset from this, so the page must be opened with
            // LaserWarningParameters.
            _parameters = navigationData as LaserWarningParameters;
        }

        private async void CmdAcknowledge()
        {
            await Navigation.GoPageAsync<IAdvancedMeasurementPage>(new AdvancedMeasurementParameters()
            {
                Asset = _parameters.Asset
            }, closeCurrentPage: true);
        }
    }

    public class LaserWarningParameters
    {
        public AssetExtendedResponse Asset { get; set; }
    }
}
