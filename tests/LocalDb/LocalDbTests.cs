using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Platform;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using Microsoft.Extensions.Logging;
using Xunit;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Tests
{
    /// <summary>
    /// The database lives at a new temp path, so separate runs never share a file.
    /// </summary>
    public class LocalDbFixture
    {
        public LocalDbFixture()
        {
            var databasePath = Path.Combine(Path.GetTempPath(), $"localdb-test-{Guid.NewGuid():N}.db3");
            var builder = new ContainerBuilder();
            builder.RegisterInstance(new TempSqlitePlatformProvider(databasePath)).As<ISqlitePlatformProvider>();
            builder.RegisterType<NullAppLogger>().As<IAppLogger>();
            // The container goes in first, so the provider above is in place when the database is
            // initialized.
            DependencyManager.Initialize(builder.Build());
            // A constructor cannot await, so this blocks until the tables exist.
            DatabaseHelper.InitializeAsync().GetAwaiter().GetResult();
        }

        private class TempSqlitePlatformProvider : ISqlitePlatformProvider
        {
            private readonly string _path;
            public TempSqlitePlatformProvider(string path) => _path = path;
            public string GetDatabasePath() => _path;
        }

        /// <summary>
        /// This logger drops everything. Its zip is empty and its file path is null.
        /// </summary>
        private class NullAppLogger : IAppLogger
        {
            public void Log(string message, LogLevel logLevel = LogLevel.Information, string className = null, string methodName = null) { }
            public void Log(string message, string details, LogLevel logLevel) { }
            public Task SaveLogsAsync() => Task.CompletedTask;
            public string GetLogsInMemory() => string.Empty;
            public Task<byte[]> GetZippedLogFileContentAsync() => Task.FromResult(new byte[0]);
            public Task<string> GetProtectedZippedLogFilePathAsync() => Task.FromResult<string>(null);
        }
    }

    /// <summary>
    /// One fixture, and so one database, is shared by every test in the LocalDb collection.
    /// </summary>
    [CollectionDefinition("LocalDb")]
    public class LocalDbCollection : ICollectionFixture<LocalDbFixture>
    {
    }

    [Collection("LocalDb")]
    public class LocalDbTests
    {
        /// <summary>
        /// Every asset has AssetID 7. Tests tell them apart by UniqueID, and each test uses its own
        /// because the database is shared.
        /// </summary>
        private static AssetExtendedResponse NewAsset(string uniqueId) => new AssetExtendedResponse
        {
            UniqueID = uniqueId,
            AssetID = 7,
            AssetName = "Pump 7",
            AssetPictures = new List<AssetPictureResponse> { new AssetPictureResponse { UniqueId = "pic-1" } },
            AssetProperties = new List<AssetPropertyResponse>
            {
                new AssetPropertyResponse { AssetPropertyName = "Power", AssetPropertyValue = "11" },
                new AssetPropertyResponse { AssetPropertyName = "Speed", AssetPropertyValue = "1450" }
            },
            Sensor = new SensorDetailsResponse
            {
                SensorIdentifier = "SN-" + uniqueId,
                Features = new List<SensorFeatureValueRequest> { new SensorFeatureValueRequest { FeatureKey = "interval", FeatureValue = 60L, TimeStamp = DateTime.UtcNow } },
                Properties = new List<SensorPropertyValueResponse> { new SensorPropertyValueResponse { PropertyKey = "hw", PropertyValue = "B2" } }
            }
        };

        [Fact]
        public async Task AssetIsSavedAndReadBackWithItsChildren()
        {
            var repository = new AssetRepository();
            await repository.PutAsync(NewAsset("asset-read"));

            var asset = await repository.FindAsync(p => p.UniqueID == "asset-read");

            Assert.Equal("Pump 7", asset.AssetName);
            // The names are sorted because the stored order is not part of the contract.
            Assert.Equal(new[] { "Power", "Speed" }, asset.AssetProperties.Select(p => p.AssetPropertyName).OrderBy(n => n));
            Assert.Equal("pic-1", Assert.Single(asset.AssetPictures).UniqueId);
            Assert.Equal("SN-asset-read", asset.Sensor.SensorIdentifier);
            // The feature value comes back as a long, 60L, not an int.
            Assert.Equal(60L, Assert.Single(asset.Sensor.Features).FeatureValue);
            Assert.Equal("B2", Assert.Single(asset.Sensor.Properties).PropertyValue);
        }

        [Fact]
        public async Task SavingAnAssetAgainReplacesItsChildren()
        {
            var repository = new AssetRepository();
            await repository.PutAsync(NewAsset("asset-again"));
            var changed = NewAsset("asset-again");
            // This drops "Speed", leaving only "Power".
            changed.AssetProperties.RemoveAt(1);
            await repository.PutAsync(changed);

            var asset = await repository.FindAsync(p => p.UniqueID == "asset-again");

            // A second put replaces the children instead of merging them, so "Speed" is gone.
            Assert.Equal("Power", Assert.Single(asset.AssetProperties).AssetPropertyName);
        }

        [Fact]
        public async Task DeletingAnAssetRemovesItsChildren()
        {
            var repository = new AssetRepository();
            await repository.PutAsync(NewAsset("asset-gone"));

            await repository.DeleteAsync(await repository.FindAsync(p => p.UniqueID == "asset-gone"));

            Assert.Null(await repository.FindAsync(p => p.UniqueID == "asset-gone"));
            // An asset with the same UniqueID, put after the delete, shows no leftover children or
            // sensor.
            await repository.PutAsync(new AssetExtendedResponse { UniqueID = "asset-gone" });
            var reAdded = await repository.FindAsync(p => p.UniqueID == "asset-gone");
            Assert.Empty(reAdded.AssetProperties);
            Assert.Null(reAdded.Sensor);
        }

        [Fact]
        public async Task ChangeLogEntryIsWrittenAndReadForSync()
        {
            var repository = new ChangeLogRepository();
            var changeLog = new ChangeLog
            {
                Method = ChangeMethod.Add,
                Type = EntityType.Asset,
                EntityId = "asset-sync",
                Parameter = new AssetPropertyResponse { AssetPropertyName = "Power", AssetPropertyValue = "11" }
            };

            await repository.PutAsync(changeLog);

            // PutAsync gives the entry its Id.
            Assert.NotNull(changeLog.Id);
            var stored = (await repository.GetAllAsync()).Single(p => p.Id == changeLog.Id);
            Assert.Equal(ChangeMethod.Add, stored.Method);
            Assert.Equal(EntityType.Asset, stored.Type);
            Assert.Equal("asset-sync", stored.EntityId);
            // The parameter comes back with its concrete type.
            Assert.Equal("11", Assert.IsType<AssetPropertyResponse>(stored.Parameter).AssetPropertyValue);

            await repository.DeleteAsync(stored);
            Assert.DoesNotContain(await repository.GetAllAsync(), p => p.Id == changeLog.Id);
        }
    }
}
