/*
 * Deletes the user's account after confirmation. The confirmation dialog's OK handler shows
 * progress and calls the delete API. On success, progress is hidden, the session cleared, the
 * login page made root and the callback notified. On failure, progress is hidden, the API error
 * message shown and the error passed to the callback. Any other dialog result does nothing, and
 * the callback is not called.
 */
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// DeleteUserUseCase : Used to remove logee from app
    /// </summary>
    public class DeleteUserUseCase : IUseCase<object, DeleteUserUseCase.ICallback>
    {
        public interface ICallback
        {
            void OnDeleteUserSuccess();
            void OnDeleteUserError(ApiError error);
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _session;
        private readonly INavigationManager _navigation;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;

        public DeleteUserUseCase(IApiInvoker apiInvoker, ISessionStore session, INavigationManager navigation, IPopupManager popup, ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _session = session;
            _navigation = navigation;
            _popup = popup;
            _localization = localization;
        }

        /// <summary>
        /// The input is ignored and the callback is optional. All API work runs inside the dialog's
        /// result handler.
        /// </summary>
        public async Task ExecuteAsync(object input = null, ICallback callback = null)
        {
            //1. Alert user will be logged out and data will be deleted
            var message = _localization.GetString("Text_DeleteUserMessage");
            var title = _localization.GetString("Title_DeleteAccount");
            await _popup.ShowMessageAsync(title, message, _localization.GetString("Button_Cancel"), _localization.GetString("Button_Ok"), async (result) =>
            {
                if (result == DialogResult.Ok)
                {
                    //2. call ApI to remove user
                    await _popup.ShowProgressAsync();
                    // The request carries its own success and failure handlers, and each one hides
                    // the progress shown just before.
                    await _apiInvoker.InvokeAsync(UserApi.DeleteUser()
                        .OnSuccess(async _ =>
                        {
                            //3. Clear user account from local 
                            await _popup.HideProgressAsync();
                            // The session is cleared before navigating, and the callback runs
                            // last, after the login page is root.
                            _session.ClearSession();
                            //4. Navigate to login page
                            await _navigation.GoPageAsRootAsync<ILoginPage>();

                            callback?.OnDeleteUserSuccess();
                        })
                        .OnFailure(async apiError =>
                        {
                            await _popup.HideProgressAsync();
                            // The error is shown to the user first, then passed to the caller
                            // through OnDeleteUserError.
                            await _popup.ShowMessageAsync(apiError.Message);
                            callback?.OnDeleteUserError(apiError);
                        }));
                }
            });
        }

        /// <summary>
        /// There is no running work to cancel, so this does nothing.
        /// </summary>
        public void Stop()
        {
        }
    }
}
