using System.Linq;
using Autofac;
using Autofac.Core;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorJobs
{
    [Collection("Sdk")]
    public class JobRegistrationTests
    {
        [Fact]
        public void EverySensorServiceTheModuleKeys_ResolvesFromTheContainer()
        {
            // The null key only builds the container and initializes DependencyManager.
            JobHost.Job<object>(null);
            var keyed = JobHost.Container.ComponentRegistry.Registrations.SelectMany(r => r.Services).OfType<KeyedService>()
                .Where(s => s.ServiceKey is SensorTypeKey).ToList();

            var failed = keyed.Where(s => !Resolves(s)).Select(s => $"{s.ServiceKey} {s.ServiceType.FullName}").ToList();

            // The lower bound stops the test passing when the filter finds almost no keyed
            // services.
            Assert.True(keyed.Count > 150, keyed.Count.ToString());
            Assert.True(failed.Count == 0, string.Join("\n", failed));
            // Exactly 18 distinct SensorTypeKey values must carry registrations.
            Assert.Equal(18, keyed.Select(s => s.ServiceKey).Distinct().Count());
        }

        private static bool Resolves(Service service)
        {
            try
            {
                // A null instance counts as unresolved. Any exception other than a resolution
                // failure fails the test.
                return JobHost.Container.ResolveService(service) != null;
            }
            catch (DependencyResolutionException)
            {
                return false;
            }
        }
    }
}
