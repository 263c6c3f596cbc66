/*
 * Android entry point: Init wraps the given Activity in an AndroidSdkSetup and passes it to the
 * core initialization.
 */
using Android.App;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Mobile;
using DRAVEVIO.Connectivity.SDK.Droid;

namespace DRAVEVIO.Connectivity.SDK.Droid
{
	public class ConnectivitySdk : ConnectivityCoreSdk
	{
		public static void Init(Activity activity)
		{
			Init(new AndroidSdkSetup(activity));
		}
	}
}
