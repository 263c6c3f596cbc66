/*
 * Tracks which firmware files are already stored locally, keyed by firmware id.
 * FilterFirmwaresForDownloadAsync returns the ids from the input that have no FirmwareFileDb row.
 * CleanFilesExceptAsync deletes every row whose id is not in the given set. Together they let a
 * caller keep only the wanted firmwares and fetch only the missing ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class FirmwareFileRepository : SqlRepository<FirmwareFileResponse, FirmwareFileDb>
    {
        public async Task<IEnumerable<int>> FilterFirmwaresForDownloadAsync(IEnumerable<int> firmwareIds)
        {
            var idsToDownload = new List<int>();

            await InvokeQueryAsync(connection =>
            {
                // Runs one count query per id, and a duplicate id in the input is returned once
                // per occurrence. For example, input [5, 7] with only 5 stored returns [7].
                foreach (var id in firmwareIds)
                {
                    var count = connection.Table<FirmwareFileDb>().Count(p => p.FirmwareId == id);

                    if (count == 0)
                        idsToDownload.Add(id);
                }
            }, nameof(FilterFirmwaresForDownloadAsync));

            return idsToDownload;
        }

        public async Task CleanFilesExceptAsync(IEnumerable<int> firmwareIds)
        {
            await InvokeQueryAsync(connection =>
            {
                // An empty id list matches every row, so it deletes all stored files.
                connection.Table<FirmwareFileDb>().Delete(p => !firmwareIds.Contains(p.FirmwareId));
            }, nameof(CleanFilesExceptAsync));
        }

        protected override Profile ProvideMapProfile()
        {
            return new FirmwareFileMapProfile();
        }
    }

    internal class FirmwareFileMapProfile : Profile
    {
        public FirmwareFileMapProfile()
        {
            this.CreateMapExt<FirmwareFileDb, FirmwareFileResponse>(true);
        }
    }
}
