/*
 * Shows a localized retry dialog for the current flow step and drives the flow from the user's
 * choice. Retry calls flow.Retry, and the other button either moves on with Next or fails the flow
 * with a message. The second overload chooses the message key from a network-error flag or the
 * sensor's communication type, then delegates to the first.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class FlowExtensions
    {
        /// <summary>
        /// Because this method is async void, callers cannot await it or catch its exceptions, and
        /// it returns to them as soon as the popup is shown.
        /// </summary>
        public static async void ShowRetryDialog(this Flow flow, IPopupManager popup, ILocalization localization, string titleKey, string messageKey,
               string abortMessage = null, bool skipIfCancel = false)
        {
            var title = localization.GetString(titleKey);
            // An optional task only changes the button label to Skip; whether cancelling skips or
            // aborts still depends on skipIfCancel.
            var cancelText = flow.CurrentTask.IsOptional ? localization.GetString("Button_Skip") : localization.GetString("Button_Abort");
            await popup.ShowMessageAsync(
                title,
                localization.GetString(messageKey),
                cancelText,
                localization.GetString("Button_Retry"),
                dialogResult =>
                {
                    // Any result other than Ok is treated as cancel.
                    if (dialogResult == DialogResult.Ok)
                    {
                        flow.Retry();
                    }
                    else
                    {
                        // Without abortMessage, the failure message is the localized title, not
                        // the key.
                        if (skipIfCancel) flow.Next();
                        else flow.Fail(abortMessage ?? title);
                    }
                });
        }
        
        public static void ShowRetryDialog(this Flow flow,
               IPopupManager popup,
               ILocalization localization,
               string titleKey,
               bool networkError,
               SensorTypeKey sensorTypeKey,
               string abortMessage = null,
               bool skipIfCancel = false)
        {
            // For example, a communication type ID of 2 gives "Dialog_Description_Retry_2"; a null
            // key or type gives "Dialog_Description_Retry_", because null concatenates as empty.
            string messageKey = networkError ? "Dialog_Description_Network_Retry"
                : "Dialog_Description_Retry_" + sensorTypeKey?.GetCommunicationType()?.ID;
            ShowRetryDialog(flow, popup, localization, titleKey, messageKey, abortMessage, skipIfCancel);
        }
    }
}
