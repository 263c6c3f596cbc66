namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    /// <summary>
    /// Marker interfaces with no members. Each one names a screen, so navigation can address a page
    /// by type alone, as AppLogic does with SetMainPage&lt;ISplashLoadingPage&gt;.
    /// </summary>
    public interface ISplashLoadingPage
    {
    }

    public interface ITutorialPage
    {
    }

    public interface ILoginPage
    {
    }

    public interface IJoinOrganizationPage
    {
    }

    public interface IJoinOrganizationWizardPage
    {
    }

    public interface IAssetListPage
    {
    }

    public interface IAssetDashboardPage
    {
    }

    public interface ISensorScanPage
    {
    }

    public interface ISetAssetInfoPage
    {
    }

    public interface ISetAssetMountingPage
    {
    }

    public interface ISetNameplatePage
    {
    }

    public interface IBarcodeScanPage
    {
    }

    public interface IBearingDesignationPage
    {
    }

    public interface IPictureListPage
    {
    }

    public interface IPictureDetailPage
    {
    }

    public interface IAddPlantPage
    {
    }

    public interface ITransferAssetPage
    {
    }

    public interface ITrendDataPage
    {
    }

    public interface ISparePartsInformationPage
    {
    }

    public interface IProductInfoPage
    {
    }

    public interface IPlantLocationPage
    {
    }

    public interface ISettingsPage
    {
    }

    public interface IAboutPage
    {
    }

    public interface IHelpPage
    {
    }

    public interface IFirmwareUpdatePage
    {
    }

    public interface ISensorActivationQrCodePage
    {
    }

    public interface ISensorActivationSelectionPage
    {
    }

    public interface IVibrationActivationPage
    {
    }

    public interface IFlipActivationPage
    {
    }

    public interface INfcActivationPage
    {
    }

    public interface IButtonClickActivationPage
    {
    }

    public interface ILaserWarningPage
    {
    }

    public interface IAdvancedMeasurementPage
    {
    }
}
