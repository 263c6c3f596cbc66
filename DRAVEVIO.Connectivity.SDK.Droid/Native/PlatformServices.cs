using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Droid.Utils;
using DRAVEVIO.Connectivity.SDK.Mobile.Bluetooth;
using Android.App;
using Plugin.BLE.Abstractions.Exceptions;

namespace DRAVEVIO.Connectivity.SDK.Droid.Native
{
    /// <summary>
    /// Provides platform specific functionality for Android based applications.
    /// </summary>
    internal class PlatformServices : IPlatformServices
    {
        private const int MaxSupportedMtuSize = 512;
        private readonly Activity _activity;
        /// <summary>
        /// Static, so every PlatformServices instance shares one BleManager, created on first
        /// access.
        /// </summary>
        private readonly static Lazy<IBleManager> _bleManager = new Lazy<IBleManager>(() => new BleManager());

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformServices"/> class.
        /// </summary>
        /// <param name="activity">The activity.</param>
        public PlatformServices(Activity activity)
        {
            _activity = activity;
        }

        /// <summary>
        /// Gets the type of the platform on which the application executes.
        /// </summary>
        /// <value>
        /// The type of the platform.
        /// </value>
        public PlatformType Platform => PlatformType.Mobile;

        /// <summary>
        /// Gets all assemblies relevant to SDK internals.
        /// </summary>
        public Assembly[] GetAssemblies()
        {
            return AppDomain
                .CurrentDomain
                .GetAssemblies();
        }

        /// <summary>
        /// Resolves the <see cref="IBleManager"/> implementation responsible for BLE connectivity.
        /// </summary>
        /// <returns></returns>
        public IBleManager ResolveBluetoothLE()
        {
            return _bleManager.Value;
        }

        /// <summary>
        /// Checks the bluetooth permissions.
        /// </summary>
        /// <returns></returns>
        public PermissionsState CheckBluetoothPermissions()
        {
            var missingPermissions = new[] {
                    Android.Manifest.Permission.AccessCoarseLocation,
                    Android.Manifest.Permission.AccessFineLocation,
                    Android.Manifest.Permission.Bluetooth,
                    Android.Manifest.Permission.BluetoothAdmin
                }
                .Select(p => new
                {
                    Permission = p,
                    OK = PermissionUtils.CheckPermission(p),
                })
                .Where(p => !p.OK)
                .Select(p => p.Permission)
                .ToArray();

            // When every permission is granted, the shared Ok state is returned instead of a state
            // with an empty list.
            if (!missingPermissions.Any())
                return PermissionsState.Ok;

            return new PermissionsState(missingPermissions);
        }

        /// <summary>
        /// Determines whether Bluetooth adapter is switched on.
        /// </summary>
        /// <returns></returns>
        public bool IsBluetoothOn()
        {
            return _bleManager.Value.IsOn;
        }

        /// <summary>
        /// Invokes the specified function on the main thread and waits for the result.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="func">The function.</param>
        public async Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> func)
        {
            // Written on the UI thread and read only after completion.Task finishes.
            T result = default(T);
            var completion = new TaskCompletionSource<bool>();
            Exception exception = null;

            // RunOnUiThread takes an Action, so this lambda is async void; catching here keeps a
            // faulting func from escaping on the UI thread and hands the exception back to the
            // awaiting caller instead.
            _activity.RunOnUiThread(async () =>
            {
                try
                {
                    result = await func();
                }
                catch (Exception e)
                {
                    exception = e;
                }
                finally
                {
                    // Signalled in finally so the caller always resumes, whether func completed or
                    // threw.
                    completion.TrySetResult(true);
                }
            });

            await completion.Task;

            // A captured exception takes precedence over result, which stays default(T) in that
            // case.
            return exception != null ? throw exception : result;
        }

        /// <summary>
        /// Resolves the MTU size that has to be requested by the SDK for the given device type.
        /// </summary>
        /// <param name="deviceType">The type of the device the SDK is trying to connect to.</param>
        /// <returns></returns>
        public int? ResolveMtuSize(DeviceType deviceType)
        {
            var mtu = deviceType.GetConfig().RequestedMtuSize;

            // No configured MTU means no MTU request at all, rather than the cap.
            if (!mtu.HasValue)
                return default(int?);

            // Caps the configured request, for example 517 becomes 512 while 247 stays 247.
            return Math.Min(mtu.Value, MaxSupportedMtuSize);
        }

        /// <summary>
        /// Determines whether a characteristic Read request was not permitted based on the given exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns></returns>
        public bool IsReadNotPermittedException(Exception exception)
        {
            // Only a CharacteristicReadException carrying this exact message counts; a null
            // exception or any other type yields false.
            return (exception as CharacteristicReadException)
                ?.Message
                ?.Contains("BluetoothGattCharacteristic.readCharacteristic returned FALSE") ?? false;
        }
    }
}
