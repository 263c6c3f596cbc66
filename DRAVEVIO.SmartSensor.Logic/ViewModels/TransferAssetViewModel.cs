/*
 * Lets the user move an asset into another asset group. OnCreate loads every group except the
 * asset's current one, sorted by name. Picking a group updates CanBeDone. The transfer command
 * checks the selection and connectivity, then shows progress and runs the use case. Its callbacks
 * hide the progress popup and either broadcast "TransferAssetDone" and go back, or show the error.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
   public class TransferAssetViewModel : PageBaseViewModel, TransferAssetUseCase.ICallback
   {
      private readonly AssetGroupRepository _groupRepository;
      private readonly TransferAssetUseCase _transferUseCase;
      private TransferAssetParameters _parameters;

      public IEnumerable<AssetGroupResponse> AssetGroups
      {
         get => Get<IEnumerable<AssetGroupResponse>>();
         set => Set(value);
      }

      public AssetGroupResponse SelectedAssetGroup
      {
         get => Get<AssetGroupResponse>();
         // Each selection change recomputes CanBeDone.
         set
         {
            Set(value);
            ValidateInputs();
         }
      }

      public bool CanBeDone
      {
         get => Get<bool>();
         set => Set(value);
      }

      public TransferAssetViewModel(TransferAssetUseCase transferAssetUseCase, AssetGroupRepository assetGroupRepository) : base(false)
      {
         _transferUseCase = transferAssetUseCase;
         _groupRepository = assetGroupRepository;

         CreateCommand(CmdTransferAsync);
      }

      public override async void OnCreate(object navigationData)
      {
         base.OnCreate(navigationData);
         _parameters = navigationData as TransferAssetParameters;

         // The asset's current group is left out, so it cannot be chosen as the destination.
         var assetGroups = await _groupRepository.FindAllAsync(x => x.AssetGroupID != _parameters.Asset.AssetGroupID);
         AssetGroups = assetGroups.OrderBy(p => p.AssetGroupName);
      }

      private async Task CmdTransferAsync()
      {
         // The selection is rechecked here, so the command shows a message instead of failing when
         // it runs with no group chosen.
         if(SelectedAssetGroup != null)
         {
            await TransferAsync();
         }
         else
         {
            await Popup.ShowMessageAsync(Localization.GetString("Message_MissingAssetGroup"), true, false);
         }
      }

      private async Task TransferAsync()
      {
         if(!Connectivity.IsNetworkAvailable())
         {
            await Popup.ShowMessageAsync(Localization.GetString("Text_TransferAsset"), Localization.GetString("Error_NetworkNotAvailable"));
         }
         else
         {
            // The progress popup opens before the use case runs; each callback closes it.
            await Popup.ShowProgressAsync();
            await _transferUseCase.ExecuteAsync(new TransferAssetUseCase.Parameter
            {
               Asset = _parameters.Asset,
               AssetGroupID = SelectedAssetGroup.AssetGroupID
            },
            this);
         }
      }

      #region TransferAssetUseCase.ICallback

      public async void OnTransferSucces()
      {
         // Listeners are notified with the transferred asset before the popup, and navigation back
         // happens only once the auto-hiding message closes.
         MessagingUtils.Send(_parameters.Asset, "TransferAssetDone");
         await Popup.HideProgressAsync();
         await Popup.ShowMessageAndAutoHideAsync(null, Localization.GetString("SuccessText_AssetTrasferToUser").ToUpper(), r => OnBackRequested());
      }

      public async void OnTransferFail(ApiError error)
      {
         await Popup.HideProgressAsync();
         // The progress popup is hidden before the error message, so the two never overlap.
         await Popup.ShowMessageAsync(error.Message, true, false);
      }

      #endregion

      private void ValidateInputs()
      {
         CanBeDone = SelectedAssetGroup != null;
      }
   }

   /// <summary>
   /// Navigation data for this page; only Asset is read.
   /// </summary>
   public class TransferAssetParameters
   {
      public AssetExtendedResponse Asset { get; set; }
   }
}
