/*
 * Tags the device with the remote push service using its device uid and the logged-in user id,
 * keeps the push service handle in local storage, and turns incoming notification JSON into
 * NotificationData. HandleReceiving processes only silently processable notifications, while
 * HandleTapping processes any of them. Both go through ParseAndProcessNotification, which starts
 * RequestNotificationProcess without awaiting it and returns the parsed data at once. A one-slot
 * semaphore makes notifications process one at a time, and a non-silent one waits until AppLogic
 * reports it is created. Services come from DependencyManager lazily, on first use.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    /// <summary>
    /// Provides utility methods for handling and processing of push notifications.
    /// </summary>
    public static class NotificationUtils
    {
        #region Constants

        /// <summary>
        /// Each service is resolved on first access to .Value rather than at type initialization,
        /// so it only needs to be registered by the time a member first uses it.
        /// </summary>
        private static readonly Lazy<IRemoteNotification> _remoteNotification = CreateLazyInstance<IRemoteNotification>();
        private static readonly Lazy<ISessionStore> _sessionStore = CreateLazyInstance<ISessionStore>();
        private static readonly Lazy<INavigationManager> _navigation = CreateLazyInstance<INavigationManager>();
        private static readonly Lazy<IAppLogger> _logger = CreateLazyInstance<IAppLogger>();
        private static readonly Lazy<ILocalStorage> _localStorage = CreateLazyInstance<ILocalStorage>();

        /// <summary>
        /// An initial and maximum count of 1 lets only one notification run
        /// ProcessNotificationAsync at any moment, across all callers.
        /// </summary>
        private static readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the notification service handle.
        /// </summary>
        /// <returns>Returns a <see cref="PushNotificationServiceHandle"/> object instance.</returns>
        public static PushNotificationServiceHandle GetServiceHandle()
        {
            // Reads the handle last stored by SetServiceHandle under the same key, including
            // fields merged in from earlier handles.
            return _localStorage.Value.GetData<PushNotificationServiceHandle>("PushNotificationServiceHandle");
        }

        /// <summary>
        /// Register for notification service with tags.
        /// </summary>
        public static void Register()
        {
            string deviceUid = DeviceParameterUtils.GetDeviceUid();
            int? userId = _sessionStore.Value.AuthSession?.UserId;

            // Registration is silently skipped when there is no device uid or no session user. For
            // example, device uid "abc" and user 42 produce the tag "abc_42".
            if (!string.IsNullOrEmpty(deviceUid) && userId != null)
            {
                // Set tag for push notification
                string tag = $"{deviceUid}_{userId}";

                Log($"Notification registering tag: {tag}");

                _remoteNotification.Value.Register(tag);
            }
        }

        /// <summary>
        /// Unregister from notification service.
        /// </summary>
        public static void Unregister()
        {
            Log("Notification unregistering");

            _remoteNotification.Value.Unregister();
        }

        /// <summary>
        /// Handle the receiving of notification message.
        /// </summary>
        /// <param name="customContent">The custom content string of <see cref="NotificationData"/></param>
        public static NotificationData HandleReceiving(string customContent)
        {
            // Returns the parsed data even when it was not processed because it is not silently
            // processable. Null is returned only for content that failed to parse.
            NotificationData notificationData = ParseAndProcessNotification(customContent, true);
            if(notificationData != null)
                Log($"Received: {notificationData.Title} / {notificationData.Message}");

            return notificationData;
        }

        /// <summary>
        /// Handle the tapping of notification message.
        /// </summary>
        /// <param name="customContent">The custom content string of <see cref="NotificationData"/></param>
        public static void HandleTapping(string customContent)
        {
            NotificationData notificationData = ParseAndProcessNotification(customContent, false);
            if (notificationData != null)
                Log($"Tapped: {notificationData.Title} / {notificationData.Message}");
        }

        /// <summary>
        /// Sets the notification service handle for later use.
        /// </summary>
        /// <param name="pnsHandle">The service handle object.</param>
        public static void SetServiceHandle(PushNotificationServiceHandle pnsHandle)
        {
            var currentPnsHandle = GetServiceHandle();
            // Fields left null in the new handle are filled from the stored one. For example, a
            // new handle carrying only a Token keeps the previous ChannelId, UserId and
            // TokenBytes.
            if (currentPnsHandle != null)
            {
                // keep channel information
                pnsHandle.ChannelId ??= currentPnsHandle.ChannelId;
                pnsHandle.Token ??= currentPnsHandle.Token;
                pnsHandle.UserId ??= currentPnsHandle.UserId;
                pnsHandle.TokenBytes ??= currentPnsHandle.TokenBytes;
            }

            // Store notification service handle to call again if app gets killed
            _localStorage.Value?.PutData("PushNotificationServiceHandle", pnsHandle);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handle the receiving of notification message.
        /// </summary>
        /// <param name="customContent">The custom content string of <see cref="NotificationData"/></param>
        /// <param name="onlyIfSilent">True: The processing occurs only if the notification is silently-processable</param>
        private static NotificationData ParseAndProcessNotification(string customContent, bool onlyIfSilent)
        {
            try
            {
                // A deserialization failure or a null result lands in the catch, which logs the
                // raw content at Error level and returns null.
                var notificationData = JsonConvert.DeserializeObject<NotificationData>(customContent);

                // RequestNotificationProcess is async void, so it runs only until its first await
                // before control returns here. Its later exceptions never reach this catch; they
                // are logged inside it.
                if (!onlyIfSilent || notificationData.IsSilentlyProcessable)
                    RequestNotificationProcess(notificationData);

                return notificationData;
            }
            catch
            {
                Log($"Incorrect format : {customContent}", LogLevel.Error);
            }

            return null;
        }

        private static async void RequestNotificationProcess(NotificationData notificationData)
        {
            try
            {
                // The semaphore is held during the 25 ms polling loop below, so every later
                // notification queues until the app is created and this one finishes. The finally
                // block releases it on every path.
                await _semaphore.WaitAsync();

                // if application is not running wait for running in case of non-silent notification
                if (!notificationData.IsSilentlyProcessable)
                    while (!AppLogic.Current.IsCreated)
                        await Task.Delay(25);

                await ProcessNotificationAsync(notificationData);
            }
            catch (Exception ex)
            {
                Log($"Notification processing failed: {ex.Message}", LogLevel.Error);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        private static async Task ProcessNotificationAsync(NotificationData notificationData)
        {
            // Notifications are ignored entirely while no user session exists.
            if (_sessionStore.Value.AuthSession == null)
                return;

            switch (notificationData.Type)
            {
                case NotificationType.OfflineSync:
                    // Clearing the session also makes every later notification stop at the session
                    // check above until a session is set again.
                    _sessionStore.Value.AuthSession = null;
                    break;
                case NotificationType.Event:
                    await GoToAssetDashboardAsync(notificationData.AssetId);
                    break;
                case NotificationType.AlarmCleared:
                // Both alarm types refresh the asset first and then open its dashboard.
                // Notification types not listed here do nothing.
                case NotificationType.AlarmRaised:
                    await UpdateAssetAsync(notificationData.AssetId);
                    await GoToAssetDashboardAsync(notificationData.AssetId);
                    break;
                case NotificationType.NoteAdded:
                    await UpdateAssetAsync(notificationData.AssetId);
                    break;
            }
        }

        private static async Task GoToAssetDashboardAsync(int assetID)
        {
            var assetRepository = DependencyManager.Resolve<AssetRepository>();
            var asset = await assetRepository.GetAssetByIdAsync(assetID);

            // Navigation happens only when the asset exists in the local repository. Its image is
            // loaded first, and the dashboard opens on the Event card.
            if (asset != null)
            {
                asset.AssetImageSource = await PictureUtils.GetAssetImageAsync(asset);
                await _navigation.Value.GoPageAsync<IAssetDashboardPage>(
                    new AssetDashboardParameters(asset, DashboardCardType.Event));
            }
        }

        private static async Task UpdateAssetAsync(int assetID)
        {
            var updateAssetUseCase = DependencyManager.Resolve<UpdateAssetUseCase>();
            await updateAssetUseCase.ExecuteAsync(assetID);
        }

        private static Lazy<T> CreateLazyInstance<T>()
        {
            return new Lazy<T>(() => DependencyManager.Resolve<T>());
        }
        #endregion

        /// <summary>
        /// The message is prefixed with "[Notification]". CallerFilePath supplies the calling
        /// source file path, not a class name. Nothing is logged when the logger resolves to null.
        /// </summary>
        public static void Log(string message, LogLevel logLevel = LogLevel.Debug,
           [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
            _logger.Value?.Log($"[Notification] {message}", logLevel, callerClass, callerMethod);
        }
    }
}
