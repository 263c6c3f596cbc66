using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Apps.Droid
{
    /// <summary>
    /// Benutze <see href="https://developer.android.com/reference/android/content/Intent"/> to receive Open ID Connect (OIDC) callback messages.
    /// </summary>
    [Activity]
    [IntentFilter(new[] { Intent.ActionView },
              Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
              DataScheme = "com.dravevio.smartsensor",
              DataHost = "oauth")]
    public class AuthCallbackActivity : Activity
    {
        /// <summary>
        /// Contains all open ID connect action methods.
        /// </summary>
        private static readonly List<Action<string>> _callbacks = new List<Action<string>>();

        /// <remarks>
        /// Dispatches the received callback data and returns to the main activity.
        /// </remarks>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // DataString is null when the intent carries no data URI.
            DispatchCallbacks(this.Intent.DataString);

            // Closes this activity together with the rest of its task, then returns to
            // MainActivity.
            FinishAffinity();
            StartActivity(typeof(MainActivity));
        }

        /// <summary>
        /// Adds the given <paramref name="callback"/> to the stack.
        /// </summary>
        /// <param name="callback">The callback to add.</param>
        public static void AddCallback(Action<string> callback)
        {
            // The list is static and allows duplicates; a callback added twice runs twice per
            // dispatch.
            _callbacks.Add(callback);
        }

        /// <summary>
        /// Removes the given <paramref name="callback"/> from the stack.
        /// </summary>
        /// <param name="callback">The callback to remove.</param>
        public static void RemoveCallback(Action<string> callback)
        {
            // Removes only the first matching entry and does nothing if the callback is absent.
            _callbacks.Remove(callback);
        }

        /// <summary>
        /// Executes all actions from the stack.
        /// </summary>
        /// <param name="callbackResult">The callback result.</param>
        public static void DispatchCallbacks(string callbackResult)
        {
            // Iterates over a copy, so a callback may add or remove itself during dispatch.
            // Nothing happens when no callbacks are registered.
            _callbacks.ToList().ForEach(c => c(callbackResult));
        }
    }
}
