/*
 * Stores measurement records and their trend data in the local SQLite database, linking trend rows
 * to their parent by the parent's UniqueID. PutAsync inserts or replaces the mapped parent and
 * each trend row, then raises an add-or-update event. GetLastMeasurementDataAsync takes the
 * asset's measurement with the latest MeasurementTakenOn, loads its children, and returns the
 * trend entry with the latest MeasurementCreatedOn. It returns null when the measurement or its
 * trend data is missing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using AutoMapper;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class MeasurementDataRepository : SqlCascadeRepository<MeasurementData, MeasurementDataDb>
    {
        public async Task<MeasurementTrendData> GetLastMeasurementDataAsync(string assetUniqueID)
        {
            MeasurementTrendData result = null;
            
            await InvokeQueryAsync(connection =>
            {
                // The rows are sorted newest first before filtering, so the first match is the
                // asset's latest measurement.
                var dbItem = connection.Table<MeasurementDataDb>()
                    .OrderByDescending(p => p.MeasurementTakenOn)
                    ?.FirstOrDefault(p => p.AssetUniqueID == assetUniqueID);

                if (dbItem != null)
                {
                    // GetChildren from SQLite-Net Extensions fills relationship properties such as
                    // TrendData, and the true argument makes it load recursively.
                    connection.GetChildren(dbItem, true);

                    var lastTrendData = dbItem?.TrendData?.OrderByDescending(m => m.MeasurementCreatedOn)?.FirstOrDefault();
                    result = lastTrendData == null ? null : MapUtils.Map<MeasurementTrendData>(lastTrendData);
                }
            }, nameof(GetLastMeasurementDataAsync));

            return result;
        }

        public override async Task PutAsync(MeasurementData item)
        {
            await InvokeQueryAsync(connection =>
            {
                var dbItem = MapUtils.Map<MeasurementDataDb>(item);

                // InsertOrReplace overwrites a row with the same key. Trend rows stored earlier
                // but absent from this item are left in place.
                connection.InsertOrReplace(dbItem);

                dbItem.TrendData?.Foreach(p =>
                {
                    // Links each trend row to its parent so that GetChildren can load it later.
                    p.MeasurementDataUniqueId = dbItem.UniqueID;
                    connection.InsertOrReplace(p);
                });
            }, nameof(PutAsync));

            DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, item);
        }

        protected override Profile ProvideMapProfile()
        {
            return new MeasurementLocalMapProfile();
        }
    }

    internal class MeasurementLocalMapProfile : Profile
    {
        public MeasurementLocalMapProfile()
        {
            this.CreateMapExt<MeasurementData, MeasurementDataDb>(true);
            this.CreateMapExt<MeasurementTrendData, MeasurementTrendDataDb>(true);
        }
    }
}
