using Autofac;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Contracts
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel. This keeps them off the shared static
    /// DependencyManager at the same time.
    /// </summary>
    [Collection("DependencyManager")]
    public class DependencyManagerTests
    {
        public interface ISensorJob { string Name { get; } }
        private class PumpJob : ISensorJob { public string Name => "pump"; }
        private class MotorJob : ISensorJob { public string Name => "motor"; }

        [Fact]
        public void ResolvesKeyedBySensorTypeKey_AnEqualKeyFindsTheRegistration()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<PumpJob>().Keyed<ISensorJob>(SensorTypeKey.Pump);
            builder.RegisterType<MotorJob>().Keyed<ISensorJob>(SensorTypeKey.SmartSensor);
            DependencyManager.Initialize(builder.Build());

            // This is a key built separately from SensorTypeKey.Pump. It finds the registration
            // only through equality.
            var pumpKey = SensorTypeKey.New(SensorType.Pump, AssetTypeId.Pump);

            Assert.Equal("pump", DependencyManager.ResolveKeyed<ISensorJob>(pumpKey).Name);
            Assert.Equal("motor", DependencyManager.ResolveKeyed<ISensorJob>(SensorTypeKey.SmartSensor).Name);
            Assert.True(DependencyManager.IsSupported<ISensorJob>(pumpKey));
            // Edwin is not registered. IsSupported says so, and ResolveKeyedOrDefault gives null
            // instead of throwing.
            Assert.False(DependencyManager.IsSupported<ISensorJob>(SensorTypeKey.Edwin));
            Assert.Null(DependencyManager.ResolveKeyedOrDefault<ISensorJob>(SensorTypeKey.Edwin));
        }
    }
}
