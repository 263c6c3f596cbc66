/*
 * Sends one picture change for an asset to the server, either uploading a picture or deleting one.
 * The change log's entity id is the picture unique id, and its parameter is the asset unique id.
 * When either is empty, or the cached picture or the asset cannot be found locally, the entry is
 * reported done without any request. The change method then picks the path: Create reads the large
 * picture bytes and uploads them, while Delete sends the same kind of request without content.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class AddOrDeletePictureSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly PictureCacheRepository _pictureRepository;
        private readonly ILocalization _localization;

        public AddOrDeletePictureSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, 
            AssetRepository assetRepository, PictureCacheRepository pictureRepository)
            : base(apiInvoker, connectivity)
        {
            _assetRepository = assetRepository;
            _pictureRepository = pictureRepository;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.AddOrDeletePicture;

        protected override async Task ExecuteAsync()
        {
            var assetUniqueId = ChangeLog.Parameter as string;
            var pictureUniqueId = ChangeLog.EntityId;
            if (string.IsNullOrEmpty(pictureUniqueId) || string.IsNullOrEmpty(assetUniqueId))
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            var pictureResponse = await _pictureRepository.FindAsync(p => p.UniqueId == pictureUniqueId);
            var asset = await _assetRepository.FindAsync(a => a.UniqueID == assetUniqueId);

            if (asset == null || pictureResponse == null)
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            // Any method other than Create or Delete falls through both branches, sending no
            // request and not invoking the callback.
            if (ChangeLog.Method == ChangeMethod.Create)
            {
                // Only the large size is uploaded; if its bytes cannot be read there is nothing to
                // send, so the entry is closed as done.
                var pictureContent = await PictureUtils.GetPictureBytesAsync(asset, pictureResponse.UniqueId, PictureSize.Big);
                if (pictureContent == null)
                {
                    Callback?.OnSyncJobDone(ChangeLog);
                    return;
                }

                var jobName = string.Format(_localization.GetString("Sync_UpdatePicture"), asset.AssetName);
                var pictureRequest = PictureUtils.CreatePictureRequest(pictureResponse.PictureType,
                    pictureContent, pictureResponse.UniqueId);
                // The API result is ignored, and nothing is written back to the picture cache.
                await InvokeApiAsync<AssetPictureResponse>(jobName, AssetApi.AddPicture(asset.AssetID, asset.UniqueID, pictureRequest));
            }
            else if (ChangeLog.Method == ChangeMethod.Delete)
            {
                var jobName = string.Format(_localization.GetString("Sync_DeletePicture"), asset.AssetName);
                // A delete needs only the picture type and unique id, so the content is passed as
                // null.
                var pictureRequest = PictureUtils.CreatePictureRequest(pictureResponse.PictureType, null, pictureResponse.UniqueId);
                await InvokeApiAsync<bool>(jobName, AssetApi.DeletePicture(asset.AssetID, asset.UniqueID, pictureRequest));
            }
        }
    }
}
