/*
 * Stores change log entries in a local SQLite table. PutAsync is overridden so that the id chosen
 * by the database is written back to the caller's object. ChangeLogConverter handles the
 * conversion between ChangeLog and ChangeLogDb in both directions.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class ChangeLogRepository : SqlRepository<ChangeLog, ChangeLogDb>
    {
        #region Overriding

        /// <remarks>
        ///     The ChangeLog table has an AutoIncrement primary key. The id field needs to be assigned the value
        ///     after an InsertOrReplace.
        /// </remarks>
        public override async Task PutAsync(ChangeLog item)
        {
            await InvokeQueryAsync(connection =>
            {
                var dbItem = MapUtils.Map<ChangeLogDb>(item);
                connection.InsertOrReplace(dbItem);
                // The id is copied inside the callback, before the modify event is sent, so
                // listeners receive the item with its database id.
                item.Id = dbItem.Id;
            });

            DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, item);
        }

        protected override Profile ProvideMapProfile()
        {
            return new ChangeLogMapProfile();
        }

        #endregion
    }

    internal class ChangeLogMapProfile : Profile
    {
        public ChangeLogMapProfile()
        {
            // Both directions use the same custom converter instead of member-by-member mapping,
            // so new fields need handling there.
            CreateMap<ChangeLogDb, ChangeLog>().CreateMapExt().ConvertUsing(new ChangeLogConverter());
            CreateMap<ChangeLog, ChangeLogDb>().CreateMapExt().ConvertUsing(new ChangeLogConverter());
        }
    }
}
