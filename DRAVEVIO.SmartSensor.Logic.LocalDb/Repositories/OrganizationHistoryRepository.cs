/*
 * Keeps a history of user organizations in the local database through the plain base repository,
 * adding one insert method and a response-to-database mapping.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class OrganizationHistoryRepository : SqlRepository<UserOrganizationResponse, UserOrganizationDb>
    {
        protected override Profile ProvideMapProfile()
        {
            return new OrganizationHistoryProfile();
        }

        /// <summary>
        /// Maps the response and adds a row with a plain Insert. Unlike the put methods above, it
        /// neither deletes nor replaces existing rows, and it raises no modify event.
        /// </summary>
        public async Task InsertAsync(UserOrganizationResponse item)
        {
            await InvokeQueryAsync(connection =>
            {
                connection.Insert(MapUtils.Map<UserOrganizationDb>(item));
            }, nameof(InsertAsync));
        }
    }

    internal class OrganizationHistoryProfile : Profile
    {
        public OrganizationHistoryProfile()
        {
            // Only the response-to-database direction is declared here.
            this.CreateMapExt<UserOrganizationResponse, UserOrganizationDb>(true);
        }
    }
}
