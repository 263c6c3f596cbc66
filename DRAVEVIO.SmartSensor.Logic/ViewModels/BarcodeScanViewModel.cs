/*
 * Drives the barcode scan page, which hands a scanned or typed code back to whoever opened it.
 * OnCreate takes the BarcodeScanParameters object passed as navigation data and copies its title,
 * hint and manual-input settings into bindable properties. The string command waits until those
 * parameters are present, rejects an empty code, then writes the upper-cased code into that same
 * parameters object. The caller then gets the code either through ScanEndAction or by reading
 * QRCode after this page navigates back.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class BarcodeScanViewModel : PageBaseViewModel
    {
        private BarcodeScanParameters _barcodeScanParameters;

        public BarcodeScanViewModel(IPlatformFeatures platformFeatures)
                : base(false)
        {
            // Checked once at construction; the property has no setter, so later changes in
            // availability are not seen.
            IsGooglePlayServicesAvailable = platformFeatures.IsGooglePlayServicesAvailable();
            CreateCommand<string>(CmdSendActivationCodeAsync, null, false);
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // Navigation data of any other type leaves the field null, so the command below keeps
            // waiting.
            _barcodeScanParameters = navigationData as BarcodeScanParameters;
            if (_barcodeScanParameters != null)
            {
                ManualInputSettings = _barcodeScanParameters.ManualInputSettings;
                Title = _barcodeScanParameters.Title;
                HintText = _barcodeScanParameters.HintText;
            }
        }

        #region Commands

        private async Task CmdSendActivationCodeAsync(string code)
        {
            // Polls every 100 ms until OnCreate has stored the parameters, so a code arriving
            // before OnCreate is not lost.
            await WaitForInitializationAsync();

            if (string.IsNullOrEmpty(code))
            {
                await Popup.ShowMessageAsync(Localization.GetString("Error_ActivationCodeEmpty"));
                return;
            }

            // Upper-cased before delivery, so "ab-12" is handed on as "AB-12".
            _barcodeScanParameters.QRCode = code.ToUpperInvariant();
            // A supplied callback replaces the back navigation.
            if (_barcodeScanParameters.ScanEndAction != null)
            {
                _barcodeScanParameters.ScanEndAction(_barcodeScanParameters.QRCode);
            }
            else
            {
                await Navigation.GoBackAsync();
            }
        }

        private async Task WaitForInitializationAsync()
        {
            while (_barcodeScanParameters == null)
            {
                await Task.Delay(100);
            }
        }

        #endregion

        #region Properties

        public ManualInputSettings ManualInputSettings
        {
            get { return Get<ManualInputSettings>(); }
            set { Set(value); }
        }

        public string HintText
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Title
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string QRCode
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public bool IsGooglePlayServicesAvailable { get; }

        #endregion
    }
}
