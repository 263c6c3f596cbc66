/*
 * Uploads the user's measurement unit settings. The first profile in the local user profile
 * repository is mapped to a UserProfileEditRequest that carries only UserMeasurementUnits. That
 * request is sent through InvokeApiAsync.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class UpdateProfileSyncTask : SyncTaskBase
    {
        private readonly UserProfileRepository _userProfileRepository;
        private readonly ILocalization _localization;

        public UpdateProfileSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, UserProfileRepository userProfileRepository) : base(apiInvoker, connectivity)
        {
            _userProfileRepository = userProfileRepository;
            _localization = localization;
        }

        protected override async Task ExecuteAsync() {
            var userProfiles = await _userProfileRepository.GetAllAsync();
            // If the repository returns null or an empty list, userProfile is null and the entry
            // is reported done through Callback.
            var userProfile = userProfiles?.FirstOrDefault();
            if (userProfile == null)
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            var jobName = _localization.GetString("Sync_UpdateUserProfile");

            // Cast needs every stored unit to be a UserMeasurementUnitRequest, or else ToList
            // throws InvalidCastException. A null unit list leaves UserMeasurementUnits null.
            await InvokeApiAsync(jobName,UserProfileApi.UpdateUserProfile(new UserProfileEditRequest
            {
                UserMeasurementUnits = userProfile.UserMeasurementUnits?.Cast<UserMeasurementUnitRequest>()?.ToList(),
            }));
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.UpdateProfile;
    }
}
