/*
 * Stores sensor feature requests locally, merging the features of a new request with those of any
 * stored request for the same sensor identifier before writing. The mapping profile maps the
 * stored form to requests, and it sends feature values in both directions through one converter.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Converters;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class SensorFeatureRepository : SqlCascadeRepository<SensorFeatureRequest, SensorFeatureDb>
    {
        protected override Profile ProvideMapProfile()
            => new SensorFeatureMapProfile();

        // Check in the DB if there is a SensorRequest already
        // If there is one, concat its features keeping the ones with the greatest timestamp and update
        // If there is not, just insert
        public async Task AddOrUpdateAsync(SensorFeatureRequest newRequest)
        {
            var currentRequest = await FindAsync(p => p.SensorIdentifier == newRequest.SensorIdentifier);
            if (currentRequest != null)
                newRequest.Features = ConcatSensorFeatures(newRequest.Features, currentRequest.Features);

            await PutAsync(newRequest);
        }

        /// <summary>
        /// Joins both lists and groups them by FeatureKey, keeping the entry with the latest
        /// TimeStamp for each key; for example, key A at 5 in the new list and at 9 in the stored
        /// list yields the stored entry at 9, and duplicate keys within one list collapse the same
        /// way.
        /// </summary>
        private System.Collections.Generic.IList<SensorFeatureValueRequest> ConcatSensorFeatures(System.Collections.Generic.IList<SensorFeatureValueRequest> features1,
                                                                                                 System.Collections.Generic.IList<SensorFeatureValueRequest> features2)
            => EnumerableUtils.Concat(features1, features2).GroupBy(p => p.FeatureKey)
                                          .Select(p => p.OrderByDescending(p2 => p2.TimeStamp).FirstOrDefault()).ToList();
    }

    internal class SensorFeatureMapProfile : Profile
    {
        public SensorFeatureMapProfile()
        {
            this.CreateMapExt<SensorFeatureDb, SensorFeatureRequest>();

            // The value maps are created with false and then given SensorFeatureValueConverter,
            // which does the conversion in each direction.
            this.CreateMapExt<SensorFeatureValueRequest, SensorFeatureValueRequestDb>(false)
                .ConvertUsing(new SensorFeatureValueConverter());

            this.CreateMapExt<SensorFeatureValueRequestDb, SensorFeatureValueRequest>(false)
                .ConvertUsing(new SensorFeatureValueConverter());
        }
    }
}
