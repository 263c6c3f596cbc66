/*
 * Measurement unit groups are stored through the cascade base class, which adds no queries of its
 * own. This class only supplies the profile that maps group and unit database models to their
 * response models.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class MeasurementUnitRepository : SqlCascadeRepository<MeasurementUnitGroupResponse, MeasurementUnitGroupDb>
    {
        protected override Profile ProvideMapProfile()
        {
            return new MeasurementUnitMapProfile();
        }
    }

    internal class MeasurementUnitMapProfile : Profile
    {
        public MeasurementUnitMapProfile()
        {
            this.CreateMapExt<MeasurementUnitGroupDb, MeasurementUnitGroupResponse>(true);
            // The unit map sits alongside the group map so that the units nested inside a group
            // can be mapped as well.
            this.CreateMapExt<MeasurementUnitDb, MeasurementUnitResponse>(true);
        }
    }
}
