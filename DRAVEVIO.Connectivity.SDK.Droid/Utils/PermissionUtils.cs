/*
 * Reports whether the application context holds a given Android permission, using AndroidX
 * PermissionChecker and treating any result other than Granted as false.
 */
using Android.App;
using AndroidX.Core.Content;

namespace DRAVEVIO.Connectivity.SDK.Droid.Utils
{
    internal class PermissionUtils
    {
        public static bool CheckPermission(string permission)
        {
            return PermissionChecker.CheckSelfPermission(Application.Context, permission) == Android.Content.PM.Permission.Granted;
        }
    }
}
