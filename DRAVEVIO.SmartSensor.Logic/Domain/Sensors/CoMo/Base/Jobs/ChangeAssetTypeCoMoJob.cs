/*
 * Switches a sensor's profile to match an asset type. After connecting and authenticating with no
 * passkey argument, the job translates the asset type to a sensor profile and writes it, and
 * EndAsync(true) follows only if every step succeeded. On a successful end, OnEnd holds back the
 * callback for a fixed wait before reporting.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeAssetType;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class ChangeAssetTypeCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        public ChangeAssetTypeCoMoJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        { }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            var isSuccessful = await BeginAsync(parameter.SensorInfo.DeviceID);

            if (isSuccessful)
            {
                isSuccessful = await AuthenticateAsync();
                if (isSuccessful)
                {
                    var profile = AssetTypeToProfile(parameter.AssetType);
                    isSuccessful = await ChangeSensorProfileAsync(profile);
                    if (isSuccessful)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        /// <summary>
        /// AC maps to the Standard profile and DC maps to LowSensitivity. Any other asset type
        /// throws NotSupportedException, which surfaces from ExecuteJobAsync after authentication
        /// has already succeeded.
        /// </summary>
        private CoMoSensorProfile AssetTypeToProfile(AssetTypeId assetType)
        {
            switch (assetType)
            {
                case AssetTypeId.AC:
                    return CoMoSensorProfile.Standard;
                
                case AssetTypeId.DC:
                    return CoMoSensorProfile.LowSensitivity;
                
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Declared async void so the wait can be awaited. Whoever raises OnEnd gets control back
        /// at the first await, and the callback fires 15 seconds later on success or at once on
        /// failure.
        /// </summary>
        protected override async void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful,
            string message)
        {
            if (isSuccessful)
            {
                // The sensor sends a disconnect command while applying the profile.
                // Give it some time to process (it can take up to 10 seconds)
                await Task.Delay(TimeSpan.FromSeconds(15));
            }

            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
