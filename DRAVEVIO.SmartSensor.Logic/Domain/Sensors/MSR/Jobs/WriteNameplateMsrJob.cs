/*
 * Writes a nameplate to an MSR sensor, optionally creating an asset first. After BeginAsync and
 * authentication, a present AddAssetRequest is sent, and a created asset is mapped and reported to
 * the callback. The nameplate is then mapped, using the new asset's ID and its first configuration
 * profile ID when an asset exists, and written to the device. A measurement is then triggered, and
 * the job ends successfully only when the write and the trigger both succeed. OnEnd waits a fixed
 * delay before reporting the result.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Asset;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Jobs
{
    public class WriteNameplateMsrJob : SdkJobMsrBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// The number of seconds OnEnd waits before notifying the callback.
        /// </summary>
        private const int DisconnectionDelayInSecs = 5;
        private readonly NameplateMapperMsr _nameplateMapper;
        private readonly AssetMapperMsr _assetMapper;

        public WriteNameplateMsrJob(ILocalization localization, IPopupManager popup,
            NameplateMapperMsr nameplateMapper, AssetMapperMsr assetMapper) : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
            _assetMapper = assetMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // This is forced to true whatever value the caller supplied.
            parameter.AutoConnectionClose = true;

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    MSRAssetResponse asset = null;
                    if (Parameter.AddAssetRequest != null)
                    {
                        var addAssetRequest = BuildMsrAssetRequest();

                        asset = await AddAssetAsync(addAssetRequest);

                        if (asset != null) Callback?.OnAssetCreated(_assetMapper.Map(asset));
                    }

                    // The nameplate is skipped when asset creation was requested but returned
                    // null. For example, a request with no AddAssetRequest always reaches the
                    // write, but a failed AddAssetAsync stops the job here.
                    if (Parameter.AddAssetRequest == null || asset != null)
                    {
                        // Only the first configuration profile of the created asset is linked to
                        // the nameplate.
                        MSRNameplateRequest sensorNameplate = (asset != null) ?
                            _nameplateMapper.Map(parameter.Nameplate, asset.AssetID, asset.ConfigurationProfiles.FirstOrDefault().ConfigurationProfileID) :
                            _nameplateMapper.Map(parameter.Nameplate);

                        if (await WriteNameplateAsync(sensorNameplate))
                        {
                            // If the write or the trigger returns false, this method does not call
                            // EndAsync itself.
                            if (await TriggerMeasurementAsync())
                                await EndAsync(true);
                        }
                    }
                }
            }
        }

        protected override async void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // Because the method is async void, the caller of OnEnd continues at once, and the
            // callback fires about five seconds later.
            await Task.Delay(TimeSpan.FromSeconds(DisconnectionDelayInSecs));

            Callback?.OnJobEnd(isSuccessful, message);
        }

        public bool IsAddAssetRequestSupported()
        {
            return true;
        }

        private MSRAssetRequest BuildMsrAssetRequest()
        {
            // The nullable AssetGroupID and ConfigurationProfileId are unwrapped with Value, and
            // only the first configuration profile in the request is sent.
            return new MSRAssetRequest
            {
                AssetGroupID = Parameter.AddAssetRequest.AssetGroupID.Value,
                AssetName = Parameter.AddAssetRequest.AssetName,
                AssetTypeId = (int)Parameter.AddAssetRequest.AssetType,
                ConfigurationProfileID = Parameter.AddAssetRequest.ConfigurationProfiles.FirstOrDefault().ConfigurationProfileId.Value,
                OrganizationId = Parameter.AddAssetRequest.OrganizationID,
                PlantId = Parameter.AddAssetRequest.PlantID,
                SerialNumber = Parameter.AddAssetRequest.SerialNumber
            };
        }
    }
}
