/*
 * Supplies the data and command for an about screen. The constructor reads the phone type and OS
 * version from device utilities and the backend URL from static configuration. OnCreate builds the
 * version text, adding a localized hosting note when the stored hosting location is ChinaProd. One
 * command runs the EULA use case with a progress indicator shown. All properties are stored
 * through the base class's Get and Set.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class AboutViewModel : PageBaseViewModel
    {
        private readonly ShowEulaUseCase _showEulaUseCase;

        public AboutViewModel(ShowEulaUseCase showEulaUseCase) : base(false)
        {
            _showEulaUseCase = showEulaUseCase;
            PhoneType = DeviceParameterUtils.GetPhoneType();
            OSVersion = DeviceParameterUtils.GetOsVersion();
            BackendURL = Contracts.Configurations.Configuration.ApiUrl;
            // Registers the license command from the method itself, so the EULA use case runs only
            // when that command is invoked.
            CreateCommand(CmdViewLicenseAgreementAsync);
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            var versionNumber = DeviceParameterUtils.GetAppVersion();
            // The value is read again on each OnCreate, so a changed hosting location shows the
            // next time the page is created. For example, version "2.1.0" with ChinaProd becomes
            // "2.1.0" followed by a space and the localized hosting text.
            var hosting = LocalStorage.GetData<HostingLocation>("HostingLocation");
            if (hosting == HostingLocation.ChinaProd)
                versionNumber += " " + Localization.GetString("Text_ChinaHosting");
            VersionNumber = versionNumber;
        }

        private async Task CmdViewLicenseAgreementAsync()
        {
            await _showEulaUseCase.ExecuteAsync(new ShowEulaUseCase.Parameters { ShowProgress = true });
        }

        public string VersionNumber
        {
            get => Get<string>();
            set => Set(value);
        }

        public string PhoneType
        {
            get => Get<string>();
            set => Set(value);
        }

        public string OSVersion
        {
            get => Get<string>();
            set => Set(value);
        }

        public string BackendURL
        {
            get => Get<string>();
            set => Set(value);
        }
    }
}
