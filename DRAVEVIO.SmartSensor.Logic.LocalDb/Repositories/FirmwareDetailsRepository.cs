/*
 * Stores firmware details in the local SQLite database as one parent row plus three kinds of child
 * rows (measurement types, sensor features and properties), all linked by FirmwareID. PutAsync
 * replaces everything stored for one firmware. It deletes the parent and its children, inserts the
 * mapped parent and each child, and then raises an add-or-update event. CleanAsync empties all
 * four tables. The AutoMapper profile below defines the mappings between the database and response
 * models and reaches the base class through ProvideMapProfile.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using AutoMapper;
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class FirmwareDetailsRepository : SqlCascadeRepository<FirmwareDetailsResponse, FirmwareDetailsDb>
    {
        public override async Task CleanAsync()
        {
            await InvokeQueryAsync(connection =>
            {
                // The three child tables are cleared first and the parent table last.
                connection.DeleteAll<FirmwareMeasurementTypeDb>();
                connection.DeleteAll<FirmwareSensorFeatureDb>();
                connection.DeleteAll<FirmwarePropertyDb>();
                connection.DeleteAll<FirmwareDetailsDb>();
            }, nameof(CleanAsync));
        }

        public override async Task PutAsync(FirmwareDetailsResponse item)
        {
            await InvokeQueryAsync(connection =>
            {
                var dbItem = MapUtils.Map<FirmwareDetailsDb>(item);

                // Deleting the parent and its children before inserting makes PutAsync a full
                // replace. For example, a firmware stored with 3 properties and put again with 1
                // property ends up with 1 property row and a single parent row.
                connection.Delete<FirmwareDetailsDb>(dbItem.FirmwareID);
                connection.Table<FirmwareMeasurementTypeDb>().Delete(p => p.FirmwareID == dbItem.FirmwareID);
                connection.Table<FirmwareSensorFeatureDb>().Delete(p => p.FirmwareID == dbItem.FirmwareID);
                connection.Table<FirmwarePropertyDb>().Delete(p => p.FirmwareID == dbItem.FirmwareID);

                connection.Insert(dbItem);

                dbItem.MeasurementTypes?.Foreach(p =>
                {
                    // Each child is stamped with the parent's FirmwareID so that the
                    // delete-by-FirmwareID steps above can find it on the next put. A null
                    // collection is skipped.
                    p.FirmwareID = dbItem.FirmwareID;
                    connection.Insert(p);
                });

                dbItem.SensorFeatures?.Foreach(p =>
                {
                    p.FirmwareID = dbItem.FirmwareID;
                    connection.Insert(p);
                });

                dbItem.FirmwareProperties?.Foreach(p =>
                {
                    p.FirmwareID = dbItem.FirmwareID;
                    connection.Insert(p);
                });
            }, nameof(PutAsync));

            // The event is raised after the query call returns, and it carries the caller's
            // response object rather than the mapped database row.
            DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, item);
        }

        protected override Profile ProvideMapProfile()
        {
            return new FirmwareDetailsMapProfile();
        }
    }

    internal class FirmwareDetailsMapProfile : Profile
    {
        public FirmwareDetailsMapProfile()
        {
            this.CreateMapExt<FirmwareDetailsDb, FirmwareDetailsResponse>(true);
            this.CreateMapExt<FirmwareMeasurementTypeDb, FirmwareMeasurementTypeResponse>(true);
            this.CreateMapExt<FirmwareSensorFeatureDb, FirmwareSensorFeatureResponse>(true);
            // This map runs from the response model to the database model, the reverse of the
            // three maps above.
            this.CreateMapExt<FirmwarePropertyResponse, FirmwarePropertyDb>(true);
        }
    }
}
