/*
 * Platform contract that starts crash analytics for a given HostingLocation configuration value.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
	public interface ICrashAnalytics
    {
        void Initialize(HostingLocation hostingLocation);
    }
}
