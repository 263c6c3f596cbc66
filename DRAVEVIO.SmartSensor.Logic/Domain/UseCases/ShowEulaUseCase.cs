/*
 * Gets the end-user agreement PDF and shows it to the user for acceptance. When the network is
 * available, it downloads the file, writes it to a local file and displays it. When the download
 * fails or there is no network, it falls back to the local file. When there is no local copy, it
 * shows an error dialog, which offers a retry only while the agreement has never been accepted.
 * Accepting the agreement stores a flag and notifies the callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ShowEulaUseCase : IUseCase<ShowEulaUseCase.Parameters, ShowEulaUseCase.ICallback>
    {
        private const string LocalEulaPdfFile = "DRAVEVIO_SmartSensor_Eula.pdf";
        private readonly IApiInvoker _apiInvoker;
        private readonly IConnectivityManager _connectivity;
        private readonly ILocalization _localization;
        private readonly ILocalStorage _localStorage;
        private readonly IPopupManager _popup;

        /// <summary>
        /// Stored on each ExecuteAsync because the popup callbacks and the retry path run later and
        /// re-enter GetEulaAsync without receiving arguments.
        /// </summary>
        private ICallback _callback;
        private Parameters _parameters;

        public ShowEulaUseCase(
            IApiInvoker apiInvoker,
            IConnectivityManager connectivity,
            ILocalization localization,
            ILocalStorage localStorage,
            IPopupManager popup
            )
        {
            _apiInvoker = apiInvoker;
            _connectivity = connectivity;
            _localization = localization;
            _localStorage = localStorage;
            _popup = popup;
        }

        public async Task ExecuteAsync(Parameters parameters, ICallback callback = null)
        {
            _callback = callback;
            _parameters = parameters;

            await GetEulaAsync();
        }

        public void Stop()
        { }

        private async Task GetEulaAsync()
        {
            // Every outcome path ends in HandleSuccessAsync or HandleFailureAsync, and both hide
            // the progress indicator before showing their popup.
            await ShowProgressAsync();

            if (_connectivity.IsNetworkAvailable())
            {
                await _apiInvoker.InvokeAsync(UserApi.DownloadEula()
                                                     .OnSuccess(async (eulaData) =>
                                                     {
                                                         // Writing the download before displaying it gives
                                                         // later offline runs a local copy to fall back on.
                                                         await FileUtils.SaveFileAsync(LocalEulaPdfFile, eulaData);
                                                         await HandleSuccessAsync(eulaData);
                                                     })
                                                     .OnFailure(async (e) => 
                                                     {
                                                         await GetLocalEulaAsync();
                                                     })
                                                     );
            }
            else
            {
                await GetLocalEulaAsync();
            }
        }

        private async Task GetLocalEulaAsync()
        {
            // A null result means no local copy is available, which leads to the failure dialog.
            var fileData = await LocalEulaPdfFile.GetFileDataAsync();
            if (fileData != null)
            {
                await HandleSuccessAsync(fileData);
            }
            else
            {
                await HandleFailureAsync();
            }
        }

        private async Task HandleSuccessAsync(byte[] eulaData)
        {
            await HideProgressAsync();
            // The result argument is not inspected: whenever the popup invokes this callback,
            // acceptance is stored and OnEulaAccepted is raised.
            await _popup.ShowUserAgreementAsync(eulaData, (result) =>
            {
                _localStorage.PutData("AcceptUserAgreement", true);
                _callback?.OnEulaAccepted();
            });
        }

        private async Task HandleFailureAsync()
        {
            await HideProgressAsync();

            // Users who have not yet accepted get a Retry button so they can try again; users who
            // already accepted only get an OK button.
            if (!_localStorage.GetData<bool>("AcceptUserAgreement"))
            {
                await _popup.ShowMessageAsync(
                    _localization.GetString("Title_RetrieveEula_Fail"),
                    _localization.GetString("Text_RetrieveEula_Fail"),
                    null,
                    _localization.GetString("Button_Retry"),
                    async (dialogResult) =>
                    {
                        // Retry restarts the whole flow, including the progress indicator and the
                        // network check. Any other dialog result just closes the dialog.
                        if (dialogResult == DialogResult.Ok)
                        {
                            await GetEulaAsync();
                        }
                    },
                    cancelable: false,
                    dismissable: true
                    );
            }
            else
            {
                await _popup.ShowMessageAsync(
                    _localization.GetString("Title_RetrieveEula_Fail"),
                    _localization.GetString("Text_RetrieveEula_Fail"),
                    null,
                    _localization.GetString("Button_OK"),
                    null,
                    cancelable: false,
                    dismissable: true
                    );
            }
        }


        /// <summary>
        /// Progress is shown and hidden only when the caller asked for it through
        /// Parameters.ShowProgress.
        /// </summary>
        private async Task ShowProgressAsync()
        {
            if (_parameters.ShowProgress) await _popup.ShowProgressAsync();
        }

        private async Task HideProgressAsync()
        {
            if (_parameters.ShowProgress) await _popup.HideProgressAsync();
        }


        #region Parameters Definition
        public class Parameters
        {
            public bool ShowProgress { get; set; }
        }
        #endregion

        #region Callback Interface
        public interface ICallback
        {
            void OnEulaAccepted();
        }
        #endregion
    }
}
