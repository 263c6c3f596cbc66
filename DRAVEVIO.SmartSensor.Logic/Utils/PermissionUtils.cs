/*
 * Checks a runtime permission through Xamarin.Essentials and requests it when it is not granted.
 * If the request ends Denied, a localized popup offers to open the app's settings page.
 * CheckPermissionAsync is the only public entry point. The two private switches map PermissionType
 * to Essentials permission classes, with location mapped to LocationAlways on iOS and
 * LocationWhenInUse elsewhere. The popup and localization services are resolved once, when the
 * class is first used.
 */
namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    using System.Threading.Tasks;
    using DRAVEVIO.SmartSensor.Logic.Contracts;
    using Permissions = Xamarin.Essentials.Permissions;
    using PermissionStatus = Xamarin.Essentials.PermissionStatus;
    using xForms = Xamarin.Forms;

    public static class PermissionUtils
    {
        #region Constants

        /// <summary>
        /// These are resolved during static initialization, so DependencyManager must already have
        /// both registered when PermissionUtils is first touched.
        /// </summary>
        private static readonly IPopupManager _popup = DependencyManager.Resolve<IPopupManager>();
        private static readonly ILocalization _localization = DependencyManager.Resolve<ILocalization>();

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true only when the final status is Granted, and false when any exception is
        /// thrown. An unmapped PermissionType yields Unknown on both check and request, which gives
        /// false without a popup.
        /// </summary>
        public static async Task<bool> CheckPermissionAsync(PermissionType permissionType)
        {
            try
            {
                PermissionStatus status = await CheckPermissionStatusAsync(permissionType);

                // Any status other than Granted, such as Denied or Unknown, leads to a request.
                if (status != PermissionStatus.Granted)
                {
                    status = await RequestPermissionsAsync(permissionType);

                    // The popup is shown only for Denied. Other non-granted results return false
                    // silently, and after the popup the method still returns false.
                    if (status == PermissionStatus.Denied)
                    {
                        // The message inserts the localized permission name, found under
                        // "Permission_" plus the enum name, for example "Permission_Camera".
                        await _popup.ShowMessageAsync(_localization.GetString("Permission_EnableTitle"),
                            string.Format(_localization.GetString("Permission_EnableMessage"),
                                _localization.GetString("Permission_" + permissionType.ToString())),
                            _localization.GetString("Text_Cancel"),

                            confirmText: _localization.GetString("Text_Ok"),
                            dialogClosedCallback: result =>
                            {
                                if (result == DialogResult.Ok)
                                    OpenAppSettings();
                            });
                    }
                }

                return status == PermissionStatus.Granted;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region Private Methods

        private static Task<PermissionStatus> CheckPermissionStatusAsync(PermissionType permissionType)
        {
            // This switch and the one in RequestPermissionsAsync must map each type to the same
            // Essentials class, or the status checked and the permission requested would differ.
            return permissionType switch
            {
                PermissionType.Camera => Permissions.CheckStatusAsync<Permissions.Camera>(),
                PermissionType.Location => xForms.Device.RuntimePlatform == "iOS"
                    ? Permissions.CheckStatusAsync<Permissions.LocationAlways>()
                    : Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>(),
                PermissionType.Photos => Permissions.CheckStatusAsync<Permissions.Photos>(),
                PermissionType.Storage => Permissions.CheckStatusAsync<Permissions.StorageRead>(),
                _ => Task.FromResult(PermissionStatus.Unknown)
            };
        }

        private static Task<PermissionStatus> RequestPermissionsAsync(PermissionType permissionType)
        {
            return permissionType switch
            {
                PermissionType.Camera => Permissions.RequestAsync<Permissions.Camera>(),
                PermissionType.Location => xForms.Device.RuntimePlatform == "iOS"
                    ? Permissions.RequestAsync<Permissions.LocationAlways>()
                    : Permissions.RequestAsync<Permissions.LocationWhenInUse>(),
                PermissionType.Photos => Permissions.RequestAsync<Permissions.Photos>(),
                PermissionType.Storage => Permissions.RequestAsync<Permissions.StorageRead>(),
                _ => Task.FromResult(PermissionStatus.Unknown)
            };
        }

        private static void OpenAppSettings()
        {
            // Opens the system settings page for this app, where the user can grant a permission
            // that was denied.
            Xamarin.Essentials.AppInfo.ShowSettingsUI();
        }
        #endregion
    }
}
