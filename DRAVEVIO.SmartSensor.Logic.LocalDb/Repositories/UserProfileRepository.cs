/*
 * Reads the locally stored user profile and derives from it the picture size to use, with a
 * mapping profile that covers the profile and its measurement units.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class UserProfileRepository : SqlCascadeRepository<UserProfileResponse, UserProfileDb>
    {
        protected override Profile ProvideMapProfile()
            => new UserProfileMapProfile();

        public async Task<UserProfileResponse> GetUserProfileAsync()
        {
            var profiles = await GetAllAsync();
            // Takes the first of all stored profiles; when none is stored, this returns null.
            return profiles.FirstOrDefault();
        }

        public async Task<PictureSize> GetPreferredPictureSizeAsync()
        {
            var profiles = await GetAllAsync();
            // Only a profile whose UseReducedSizeForPictures is true gives Reduced; no profile, or
            // a false value, gives Original.
            return profiles.FirstOrDefault()?.UseReducedSizeForPictures == true ? PictureSize.Reduced : PictureSize.Original;
        }
    }

    internal class UserProfileMapProfile : Profile
    {
        public UserProfileMapProfile()
        {
            this.CreateMapExt<UserMeasurementUnitResponse, UserMeasurementUnitDb>();
            this.CreateMapExt<UserProfileResponse, UserProfileDb>();
        }
    }
}
