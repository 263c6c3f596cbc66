/*
 * Collects a feedback message from the user and submits it, together with the app log file,
 * through PostAppLogUseCase, with this view model acting as the use case's callback. The send
 * command shows a progress indicator, runs the use case and then hides the progress. On success an
 * auto-hiding confirmation appears, and closing it navigates back. On failure the API error
 * message is shown and the user stays on the page.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class HelpViewModel : PageBaseViewModel, PostAppLogUseCase.ICallback
    {
        private readonly PostAppLogUseCase _postAppLogUseCase;

        // **********************************
        // Construction
        // **********************************

        public HelpViewModel(PostAppLogUseCase postAppLogUseCase) : base(false)
        {
            _postAppLogUseCase = postAppLogUseCase;

            CreateCommand(CmdSendAsync);
        }

        // **********************************
        // Commands
        // **********************************

        private async Task CmdSendAsync()
        {
            await Popup.ShowProgressAsync();
            PostAppLogUseCase.Parameters parameters = new PostAppLogUseCase.Parameters
            {
                FeedbackMessage = FeedbackMessage,
                LogLevel = LogLevelType.Info,
                AttachLogFile = true
            };

            // This instance is passed as the callback, so the outcome arrives in OnAppLogSuccess
            // or OnAppLogFail rather than as a return value.
            await _postAppLogUseCase.ExecuteAsync(parameters, this);
            await Popup.HideProgressAsync();
        }

        // **********************************
        // Callbacks
        // **********************************

        public async void OnAppLogSuccess()
        {
            // Navigation back happens only through OnCloseDialog once this message closes, so a
            // failed send keeps the page open and the message can be sent again.
            await Popup.ShowMessageAndAutoHideAsync(null, Localization.GetString("Feedback_Success"), OnCloseDialog);
        }

        public async void OnAppLogFail(Common.Network.Error.ApiError error)
        {
            await Popup.ShowMessageAsync(error.Message, true);
        }

        private async void OnCloseDialog(DialogResult dialogResult)
        {
            await Navigation.GoBackAsync();
        }

        // **********************************
        // Properties
        // **********************************

        public string FeedbackMessage
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }
}
