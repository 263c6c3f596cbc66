/*
 * Persists TimeBasedKPIRequest objects as RawDataRequestDb rows. It uses the cascade repository
 * base and a single mapping profile, and adds no queries of its own.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class RawDataRequestRepository : SqlCascadeRepository<TimeBasedKPIRequest, RawDataRequestDb>
    {
        protected override Profile ProvideMapProfile()
        {
            return new RawDataRequestMapProfile();
        }
    }

    /// <summary>
    /// This profile supplies the one request-to-row mapping that the base repository uses.
    /// </summary>
    internal class RawDataRequestMapProfile : Profile
    {
        public RawDataRequestMapProfile()
        {
            this.CreateMapExt<TimeBasedKPIRequest, RawDataRequestDb>(true);
        }
    }
}
