/*
 * Fixed byte sizes for OG device fields. The read processors compare reply payload lengths against
 * them, and the tag-name reader sizes its collector from WHNetworkTagNameSize.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Constants
{
	internal class OGSensorParameters : SensorParameters
	{
		internal const int WHMacFullSize = 6;
		internal const int WHMacSize = 5;
		internal const int WHNetworkIDSize = 2;
		internal const int WHNetworkJoinKeySize = 16;
		internal const int WHNetworkTagNameSize = 32;
		internal const int MOScheduleSize = 12;
	}
}
