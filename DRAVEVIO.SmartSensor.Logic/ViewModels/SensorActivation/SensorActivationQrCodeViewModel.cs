/*
 * Lets the user scan or type a sensor ID and then opens the activation page for that sensor's
 * type. A scan first checks camera permission and then opens the barcode scanner with
 * HandleQRCodeEnd as its callback. The callback pulls an ID out of the QR text, closes the scanner
 * and continues straight into the same step as the Continue command. That step finds the type by
 * asking the injected activation handlers in order. The first handler that matches wins, both for
 * extracting the ID and for resolving the type.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Options;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.SensorActivation
{
    public class SensorActivationQrCodeViewModel : PageBaseViewModel
    {
        #region [ Properties ]

        /// <summary>
        /// Written by HandleQRCode after a scan and read by the Continue step; emptiness is judged
        /// after trimming.
        /// </summary>
        public string SensorId
        {
            get => Get<string>();
            set => Set(value);
        }

        #endregion

        /// <summary>
        /// Enumeration order matters: GetSensorId and GetSensorTypeKey both stop at the first
        /// handler that answers.
        /// </summary>
        private readonly IEnumerable<ISensorActivation> _sensorActivations;

        public SensorActivationQrCodeViewModel(IEnumerable<ISensorActivation> sensorActivations) : base(false)
        {
            _sensorActivations = sensorActivations;

            CreateCommand(CmdReadQRCode);
            CreateCommand(CmdContinue);
        }

        #region [ Cmd ]

        private void CmdReadQRCode()
        {
            AsyncGoToQrReaderPage();
        }

        private void CmdContinue()
        {
            AsyncGoToActivationSelectionPage();
        }

        #endregion

        #region [ Private Method ]
        #region [ Action ]

        /// <summary>
        /// The progress popup is hidden after the permission check whether or not permission was
        /// granted. When it was granted, it is hidden only after the scanner navigation call
        /// returns.
        /// </summary>
        private async void AsyncGoToQrReaderPage()
        {
            await Popup.ShowProgressAsync();
            if (await PermissionUtils.CheckPermissionAsync(PermissionType.Camera))
            {
                await Navigation.GoPageAsync<IBarcodeScanPage>(new BarcodeScanParameters()
                {
                    Title = Localization.GetString("Title_ActivateSensor"),
                    ScanEndAction = HandleQRCodeEnd
                });
            }
            await Popup.HideProgressAsync();
        }

        private void HandleQRCodeEnd(string qrCode)
        {
            HandleQRCode(qrCode);
        }

        /// <summary>
        /// A null code does nothing, so the scanner page stays open. Otherwise the scanner page is
        /// popped before the error popup or the Continue step runs.
        /// </summary>
        private async void HandleQRCode(string qrCode)
        {
            if (qrCode != null)
            {
                SensorId = GetSensorId(qrCode);
                await Navigation.GoBackAsync();

                if (IsSensorIdEmpty()) await Popup.ShowMessageAsync(Localization.GetString("Title_QRError"), isError: true);
                else CmdContinue();
            }
        }

        /// <summary>
        /// There are three outcomes: an empty ID gives the empty-ID popup, an ID no handler
        /// recognises gives the QR error, and any other ID opens the selection page. That page's
        /// EndAction returns to the asset list, passing true.
        /// </summary>
        private async void AsyncGoToActivationSelectionPage()
        {
            if (!IsSensorIdEmpty())
            {
                var sensorType = GetSensorTypeKey(SensorId);

                if (sensorType != null)
                {
                    await Navigation.GoPageAsync<ISensorActivationSelectionPage>(new ActivationParameters()
                    {
                        SensorTypeKey = sensorType,
                        SensorId = SensorId,

                        EndAction = () => Navigation.ReturnPageAsync<IAssetListPage>(true)
                    });
                }
                else
                {
                    await Popup.ShowMessageAsync(Localization.GetString("Title_QRError"), isError: true);
                }
            }
            else
            {
                await Popup.ShowMessageAsync(null, Localization.GetString("Activation_EmptySensorIDPopUp"));
            }
        }

        #endregion

        /// <summary>
        /// Returns null when no handler claims the ID, which makes the caller show the QR error.
        /// </summary>
        private SensorTypeKey GetSensorTypeKey(string sensorId)
        {
            return _sensorActivations.FirstOrDefault(p => p.IsSensorIdMatching(sensorId))?.Key;
        }

        /// <summary>
        /// If no handler extracts an ID, the whole scanned text becomes the SensorId. For example,
        /// a code no handler understands is stored unchanged and then usually fails
        /// GetSensorTypeKey.
        /// </summary>
        private string GetSensorId(string qrCode)
        {
            foreach (var sensorActivation in _sensorActivations)
            {
                var sensorId = sensorActivation.GetSensorIdFromQrCode(qrCode);

                if (sensorId != null) return sensorId;
            }
            return qrCode;
        }

        /// <summary>
        /// Whitespace-only input counts as empty: "  " trims to "" and returns true.
        /// </summary>
        private bool IsSensorIdEmpty()
        {
            return string.IsNullOrEmpty(SensorId?.Trim());
        }

        #endregion
    }
}
