using System;
using System.IO;
using System.Threading.Tasks;
using Autofac;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.UI.Phone;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorJobs
{
    /// <summary>
    /// The app's container (LogicDependencyModule + this machine's module) over the started SDK; jobs come out of it keyed by sensor type.
    /// </summary>
    internal static class JobHost
    {
        /// <summary>
        /// Built once per test process on first use. Lazy's default mode also makes a concurrent
        /// first caller wait for the same build.
        /// </summary>
        private static readonly Lazy<IContainer> _container = new Lazy<IContainer>(() =>
        {
            SdkTestHost.EnsureInitialized();
            // The variable is process-wide and is set before any component is built, so each run
            // gets a fresh temp directory.
            Environment.SetEnvironmentVariable("SMARTSENSOR_APP_DATA", Directory.CreateTempSubdirectory("sensor-jobs-").FullName);
            var builder = new ContainerBuilder();
            builder.RegisterModule(new LogicDependencyModule());
            // Output goes to TextWriter.Null, so whatever the module writes there is discarded.
            builder.RegisterModule(new PhoneModule { Output = TextWriter.Null });
            var container = builder.Build();
            DependencyManager.Initialize(container);
            // Blocks because a Lazy factory cannot await; this runs only once.
            DatabaseHelper.InitializeAsync().GetAwaiter().GetResult();   // as AppLogic does at start
            return container;
        });

        public static IContainer Container => _container.Value;

        public static TJob Job<TJob>(SensorTypeKey key)
        {
            // DependencyManager is used statically, so it is pointed back at this container before
            // every resolve. A null key resolves nothing and returns default.
            DependencyManager.Initialize(_container.Value);
            return key == null ? default : DependencyManager.ResolveKeyed<TJob>(key);
        }

        /// <summary>Finds the simulated device with the SDK's scanner and describes it as the app keeps a sensor.</summary>
        public static async Task<SensorInformation> SensorAsync(DeviceType deviceType, Guid id, SensorTypeKey key, string passkey = null)
        {
            Device device = await SdkTestHost.DiscoverAsync(deviceType, id);
            // DeviceID stays null when discovery returns no device; callers check it.
            return new SensorInformation { DeviceID = device?.Name, SensorTypeKey = key, AuthenticationPassKey = passkey };
        }
    }

    /// <summary>Records how a job ended (every job callback of the tests derives from it).</summary>
    internal abstract class JobCallback : ISdkJobCallback
    {
        /// <summary>
        /// Continuations run asynchronously, so the awaiting test never runs inline inside the
        /// job's callback.
        /// </summary>
        private readonly TaskCompletionSource<bool> _end = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        public string Message { get; private set; }

        public bool AuthError { get; private set; }

        /// <summary>
        /// Returns false when the job failed or nothing ended it within 30 seconds.
        /// </summary>
        public async Task<bool> EndAsync()
        {
            var done = await Task.WhenAny(_end.Task, Task.Delay(TimeSpan.FromSeconds(30)));
            // Result cannot block here, because it is read only after the task has completed.
            return done == _end.Task && _end.Task.Result;
        }

        protected void End(bool isSuccessful, string message)
        {
            Message = message;
            // Only the first outcome counts, but a later call still overwrites Message.
            _end.TrySetResult(isSuccessful);
        }

        public void OnAuthError()
        {
            AuthError = true;
            _end.TrySetResult(false);
        }

        public void OnAidGenerated(string aid) { }

        public void OnStepFail(string stepKey, Exception exception) { }
    }
}
