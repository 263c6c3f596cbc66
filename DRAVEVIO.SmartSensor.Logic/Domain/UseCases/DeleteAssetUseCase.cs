/*
 * Deletes an asset after the user confirms it in a popup, optionally factory-resetting its sensor
 * first. ExecuteAsync builds the delete reasons, asks the reset use case whether a factory reset
 * is supported, and shows the delete popup. On Ok, the chosen comment, reason and reset flag are
 * stored in fields for the later request. With reset chosen, the reset use case runs and calls
 * back into this class, which deletes only on success. Without reset, a passkey warning may come
 * first. Deletion then removes the asset locally, either directly or after a successful backend
 * call.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ResetSensorData;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// The reset callbacks are implemented explicitly, so they are reachable only through the
    /// ICallback interface. All fields below hold the state of the current run, so a second
    /// ExecuteAsync before the first finishes overwrites them.
    /// </summary>
    public class DeleteAssetUseCase : IUseCase<DeleteAssetUseCase.Parameter>, ResetSensorDataUseCase.ICallback
    {
        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        readonly IApiInvoker _apiInvoker;
        readonly INavigationManager _navigation;
        readonly IPopupManager _popup;
        readonly ILocalization _localization;
        readonly AssetRepository _assetRepo;

        readonly ResetSensorDataUseCase _resetSensorUseCase;

        /// <summary>
        /// Set at the start of ExecuteAsync and read by every later step, including
        /// GetLocalizedReason while the reason list is built.
        /// </summary>
        Parameter _parameter;

        /// <summary>
        /// These three stay at their defaults until the user confirms the popup, then go into the
        /// DeleteAssetRequest.
        /// </summary>
        bool _resetSensor;
        int _deleteReasonId;
        string _comment;

        public DeleteAssetUseCase(IApiInvoker apiInvoker, INavigationManager navigation, IPopupManager popup, ILocalization localization, ResetSensorDataUseCase resetSensorDataUseCase, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _navigation = navigation;
            _popup = popup;
            _localization = localization;
            _resetSensorUseCase = resetSensorDataUseCase;
            _assetRepo = assetRepository;
        }

        public async Task ExecuteAsync(Parameter parameter)
        {
            // Must be assigned before CreateDeleteReasons, because GetLocalizedReason formats some
            // reasons with _parameter.Asset.AssetType.
            _parameter = parameter;

            var deleteReasons = CreateDeleteReasons();

            // The result only decides whether the popup offers the reset option.
            var isFactoryResetSupported = await _resetSensorUseCase.IsSupportedAsync(_parameter.Asset.SensorTypeKey, ResetType.FactoryReset, _parameter.Asset.FirmwareVersion);
            // Any result other than Ok leaves the stored fields untouched and deletes nothing.
            await _popup.ShowDeleteAssetPopupAsync(parameter.Asset.AssetName, isFactoryResetSupported, deleteReasons, (result, comment, reasonId, resetSensor) =>
            {
                if (result == DialogResult.Ok)
                {
                    _comment = comment;
                    // A null reason id becomes 0, and 0 is still sent as ReasonID.
                    _deleteReasonId = reasonId.GetValueOrDefault();
                    _resetSensor = resetSensor;

                    if (resetSensor)
                    {
                        // Deletion continues later, from OnResetSensorSuccess.
                        ResetSensor();
                    }
                    else
                    {
                        ShowPasskeyWarningPopup();
                    }
                }
            });
        }

        /// <summary>
        /// The progress popup shown here stays up through the reset and the delete. It is hidden by
        /// OnDeleteSuccess, OnDeleteFail or OnResetSensorFail.
        /// </summary>
        async void ResetSensor()
        {
            await _popup.ShowProgressAsync();
            // ShowPopups = false makes the reset use case report only through this class's
            // callbacks, which show the messages.
            await _resetSensorUseCase.ExecuteAsync(new ResetSensorDataUseCase.Parameter
            {
                Asset = _parameter.Asset,
                ShowPopups = false
            }, this);
        }

        async void ResetSensorDataUseCase.ICallback.OnResetSensorSuccess()
        {
            await DeleteAssetAsync();
        }

        async void ResetSensorDataUseCase.ICallback.OnResetSensorFail(string message)
        {
            await _popup.HideProgressAsync();
            // A failed reset ends the run without deleting; a null message falls back to the
            // generic reset-failure text.
            await _popup.ShowMessageAsync(message ?? _localization.GetString("Text_ResetFail"));
        }

        /// <summary>
        /// The warning appears only when the asset has an AuthenticationID. Cancelling it ends the
        /// run with nothing deleted.
        /// </summary>
        async void ShowPasskeyWarningPopup()
        {
            if (_parameter.Asset.AuthenticationID != null)
            {
                await _popup.ShowMessageAsync(
                    _localization.GetString("Text_Warning"),
                    _localization.GetString("Delete_Asset_Passkey_Popup"),
                    _localization.GetString("Text_Cancel"),
                    _localization.GetString("Text_Confirm"),
                    async result =>
                    {
                        if (result == DialogResult.Ok)
                            await DeleteAssetAsync();
                    });
            }
            else
            {
                await DeleteAssetAsync();
            }
        }

        async Task DeleteAssetAsync()
        {
            await _popup.ShowProgressAsync();

            // An AssetID of 0 is handled as an asset known only to the local repository, so no
            // backend request is made.
            if (_parameter.Asset.AssetID == 0)
            {
                await _assetRepo.DeleteAsync(_parameter.Asset);
                OnDeleteSuccess();
            }
            else
            {
                // ResetTimestamp is the current UTC time whether or not a reset was performed.
                var request = new DeleteAssetRequest
                {
                    AssetId = _parameter.Asset.AssetID,
                    AssetName = _parameter.Asset.AssetName,
                    ReasonID = _deleteReasonId,
                    Comment = _comment,
                    ResetSensor = _resetSensor,
                    ResetTimestamp = System.DateTime.UtcNow,
                };
                // The local record is deleted only after the backend reports success; on failure
                // both copies remain.
                await _apiInvoker.InvokeAsync<bool>(
                    AssetApi.DeleteAsset(request)
                        .OnSuccess(async response =>
                        {
                            await _assetRepo.DeleteAsync(_parameter.Asset);
                            OnDeleteSuccess();
                        })
                        .OnFailure(apiError =>
                        {
                            // The apiError is not shown; the user sees only the generic
                            // delete-failure text.
                            OnDeleteFail();
                        })
                );
            }
        }

        async void OnDeleteSuccess()
        {
            await _popup.HideProgressAsync();
            // Navigation back happens in the popup's callback, after the success message is
            // dismissed or auto-hidden.
            await _popup.ShowMessageAndAutoHideAsync(null, _localization.GetString("Text_DeleteAssetSuccess"), async r => { await _navigation.GoBackAsync(); });
        }

        async void OnDeleteFail()
        {
            await _popup.HideProgressAsync();
            await _popup.ShowMessageAsync(_localization.GetString("Text_DeleteFail"));
        }

        public void Stop()
        {

        }

        /// <summary>
        /// Each item's id is the DeletetionReason value cast to int, so the reasonId returned by
        /// the popup maps back to the enum.
        /// </summary>
        IEnumerable<MenuItemModel> CreateDeleteReasons()
        {
            return new List<MenuItemModel>
            {
                new MenuItemModel(
                    GetLocalizedReason(DeletetionReason.MachineRemoved),
                    (int)DeletetionReason.MachineRemoved,
                    MenuItemType.Button,
                    null,
                    true,
                    true
                ),

                new MenuItemModel(
                    GetLocalizedReason(DeletetionReason.StopMeasurement),
                    (int)DeletetionReason.StopMeasurement,
                    MenuItemType.Button,
                    null,
                    true,
                    true
                ),

                new MenuItemModel(
                    GetLocalizedReason(DeletetionReason.AssetModification),
                    (int)DeletetionReason.AssetModification,
                    MenuItemType.Button,
                    null,
                    true,
                    true
                ),

                new MenuItemModel(
                    GetLocalizedReason(DeletetionReason.AssetReplacement),
                    (int)DeletetionReason.AssetReplacement,
                    MenuItemType.Button,
                    null,
                    true,
                    true
                ),

                new MenuItemModel(
                    GetLocalizedReason(DeletetionReason.Other),
                    (int)DeletetionReason.Other,
                    MenuItemType.Button,
                    null,
                    true,
                    true
                ),
            };
        }

        string GetLocalizedReason(DeletetionReason reasonType)
        {
            // The key is built from the enum name; for example, MachineRemoved becomes
            // "DeleteReason_MachineRemoved".
            var reasonString = _localization.GetString($"DeleteReason_{reasonType.ToString()}");

            switch (reasonType)
            {
                case DeletetionReason.MachineRemoved:
                case DeletetionReason.AssetModification:
                    // These two texts are formatted with the asset type's name as argument 0.
                    return string.Format(reasonString, _parameter.Asset.AssetType.ToString());
                case DeletetionReason.AssetReplacement:
                case DeletetionReason.StopMeasurement:
                case DeletetionReason.Other:
                    return reasonString;
                default:
                    // Any enum value not listed yields an empty label.
                    return string.Empty;
            }
        }
    }
}
