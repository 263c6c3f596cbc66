/*
 * Commissions a sensor as an asset by running a chain of steps through a Flow: write the
 * nameplate, write the commissioning settings, upload sensor features, call the backend commission
 * API, upload pictures, download firmware and then disconnect. Some steps are skipped when their
 * condition is false. Each step starts a sub use case with this instance as its callback. The
 * callback then calls _flow.Next() to move on, or shows the flow's retry dialog. The steps share
 * state through _parameters and _asset. The flow ends in OnSuccess, which stores the asset
 * locally, or in OnFail, which returns to the asset list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Network.Mapping;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Sensors.Manager;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
	/// <summary>
	/// Implements the callback interfaces of four sub use cases, so their results come straight
	/// back here and decide whether the flow moves on or offers a retry.
	/// </summary>
	public class AddAssetUseCase : IUseCase<AddAssetUseCase.Parameter, AddAssetUseCase.ICallback>,
		WriteNameplateUseCase.ICallback, AddFeatureUseCase.ICallback, AddPictureForAssetUseCase.ICallback, WriteCommissioningSettingsUseCase.ICallback
	{
		public class Parameter
		{
			public AssetExtendedResponse AddAssetRequest { get; set; }
			/// <summary>
			/// When set, the backend call commissions this asset as unmonitored, and this same
			/// object becomes the result, overwritten with the response fields.
			/// </summary>
			public AssetExtendedResponse UnmonitoredAsset { get; set; }
			public ICollection<AddPictureForAssetUseCase.Parameter> PictureRequests { get; set; } 
			public ICollection<SensorFeatureRequest> FeatureRequests { get; set; } 
			public NameplateData NameplateForSensor { get; set; }
			public bool ResetSensor { get; set; }
			/// <summary>
			/// Its Properties feed the commissioning settings; it may be null, which is handled
			/// with the null-conditional operator.
			/// </summary>
			public SensorResponse SensorResponse { get; set; }

			public Parameter()
			{
				PictureRequests = new List<AddPictureForAssetUseCase.Parameter>();
				FeatureRequests = new List<SensorFeatureRequest>();
			}
		}
		
		public interface ICallback
		{
			void OnAddAssetSuccess(AssetExtendedResponse response);
			void OnAddAssetError();
		}
		
		private readonly INavigationManager _navigation;
		private readonly IApiInvoker _apiInvoker;
		private readonly IPopupManager _popup;
		private readonly ILocalization _localization;
		private readonly AssetRepository _assetRepository;
		private readonly WriteNameplateUseCase _writeNameplateUseCase;
		private readonly AddPictureForAssetUseCase _addPictureUseCase;
		private readonly AddFeatureUseCase _addFeatureUseCase;
		private readonly DownloadFirmwareUseCase _downloadFirmwareUseCase;
		private readonly WriteCommissioningSettingsUseCase _writeCommissioningSettingsUseCase;
		/// <summary>
		/// Set either by the nameplate use case when it creates the asset or by the backend call;
		/// pictures, firmware download and OnSuccess all read it.
		/// </summary>
		private AssetExtendedResponse _asset;
		private Parameter _parameters;
		private ICallback _callback;
		private Flow _flow;

		public AddAssetUseCase(INavigationManager navigation, 
			IApiInvoker apiInvoker, 
			IPopupManager popup,
			ILocalization localization,
			WriteNameplateUseCase writeNameplateUseCase,
			AddPictureForAssetUseCase addPictureForAssetUseCase,
			AddFeatureUseCase addFeatureUseCase,
			DownloadFirmwareUseCase downloadFirmwareUseCase,
			AssetRepository assetRepository,
			WriteCommissioningSettingsUseCase writeCommissioningSettingsUseCase)
		{
			_navigation = navigation;
			_apiInvoker = apiInvoker;
			_popup = popup;
			_localization = localization;
			_writeNameplateUseCase = writeNameplateUseCase;
			_addPictureUseCase = addPictureForAssetUseCase;
			_addFeatureUseCase = addFeatureUseCase;
			_downloadFirmwareUseCase = downloadFirmwareUseCase;
			_writeCommissioningSettingsUseCase = writeCommissioningSettingsUseCase;
			_assetRepository = assetRepository;
		}
		
		/// <summary>
		/// Returns an already completed task while the flow keeps running; results arrive only
		/// through the callback. Parameters and callback are kept in fields, so one instance serves
		/// one execution at a time.
		/// </summary>
		public Task ExecuteAsync(Parameter parameters, ICallback callback = null) {
			_parameters = parameters;
			_callback = callback;
			
			_flow = Flow.CreateFlow(
				FlowTask.New(WriteNameplate).ExecuteIf(IsWriteNameplateRequired),
				FlowTask.New(WriteCommissioningSettings).ExecuteIf(IsWriteCommissioningSettingsRequiredAsync),
				FlowTask.New(AddSensorFeatures),
				FlowTask.New(AddAssetBackendCall).ExecuteIf(IsAddAssetBackendCallRequired),
				FlowTask.New(AddPictures).ExecuteIf(IsAddPicturesRequired).Optional(),
				FlowTask.New(DownloadFirmwareFile).Optional(),
				FlowTask.New(Disconnect).RunEvenIfFlowFails());
					
			_flow.Start(OnSuccess, OnFail);

			return Task.FromResult(true);
		}

		public void Stop()
		{
			
		}

		private bool IsWriteNameplateRequired()
		{
			// The nameplate is written only when nameplate data was supplied and the sensor type
			// supports it.
			return _parameters.NameplateForSensor != null && _writeNameplateUseCase.IsSupported(_parameters.AddAssetRequest.SensorTypeKey);
		}

		/// <summary>
		/// ShowPopups and AutoConnectionClose are false because this use case shows its own
		/// progress and retry dialogs and keeps the sensor connection open for later steps until
		/// Disconnect.
		/// </summary>
		private async void WriteNameplate()
		{
			await _popup.ShowProgressAsync(_localization.GetString("Text_WriteNameplate"));
			
			await _writeNameplateUseCase.ExecuteAsync(new WriteNameplateUseCase.Parameter
			{
				WithoutAsset = GetSensorInformation(),
				Nameplate = _parameters.NameplateForSensor,
				AddAssetRequest = _parameters.AddAssetRequest,
				ShowPopups = false,
				AutoConnectionClose = false
			}, this);
		}
		
		void WriteNameplateUseCase.ICallback.OnWriteNameplateSuccess()
		{
			_flow.Next();
		}

		void WriteNameplateUseCase.ICallback.OnWriteNameplateFail(string message)
		{
			ShowRetryDialog("Dialog_Title_Retry_Write_Nameplate", false, message);
		}

		/// <summary>
		/// For some sensor types, writing the nameplate also creates the asset;
		/// IsAddAssetBackendCallRequired then skips the backend call and this asset is used.
		/// </summary>
		void WriteNameplateUseCase.ICallback.OnWriteNameplateAssetCreated(AssetExtendedResponse asset)
		{
			_asset = asset;
		}

		private async void WriteCommissioningSettings()
		{
			await _popup.ShowProgressAsync(_localization.GetString("Text_WritingCommissioningSettings"));
			
			await _writeCommissioningSettingsUseCase.ExecuteAsync(new WriteCommissioningSettingsUseCase.Parameter
			{
				WithoutAsset = GetSensorInformation(),
				SettingsDataSource = new WriteCommissioningSettingsUseCase.Parameter.DataSource
				{
					Asset = _parameters.AddAssetRequest,
					SensorProperties = _parameters.SensorResponse?.Properties
				},
				AutoConnectionClose = false,
				ShowPopups = false,
			}, this);
		}
		
		async Task<bool> IsWriteCommissioningSettingsRequiredAsync()
		{
			return await _writeCommissioningSettingsUseCase.IsSupportedAsync(_parameters.AddAssetRequest.SensorTypeKey, _parameters.AddAssetRequest.FirmwareVersion, new WriteCommissioningSettingsUseCase.Parameter.DataSource
			{
				Asset = _parameters.AddAssetRequest,
				SensorProperties = _parameters.SensorResponse?.Properties
			}, true);
		}

		void WriteCommissioningSettingsUseCase.ICallback.OnWriteCommissioningSettingsSuccess(Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings.Result result)
		{
			// The feature produced by the settings write is merged into FeatureRequests before the
			// next step, so AddSensorFeatures uploads it with the rest.
			AddSensorFeature(result.SetCommissioningSettingsFeature);
			_flow.Next();
		}

		void WriteCommissioningSettingsUseCase.ICallback.OnWriteCommissioningSettingsFail(string error)
		{
			ShowRetryDialog("Dialog_Title_Retry_WritingCommissioningSettings", false, error);
		}

		private async void AddSensorFeatures()
		{
			await _popup.ShowProgressAsync(_localization.GetString("Text_Uploading"));

			// A null or empty feature list skips the upload and advances the flow at once.
			if (_parameters.FeatureRequests?.Any() ?? false)
			{
				SensorFeatureRequest featureRequest = new SensorFeatureRequest
				{
					UniqueId = _parameters.AddAssetRequest.UniqueID,
					SensorIdentifier = _parameters.AddAssetRequest.DeviceID,
					Features = _parameters.FeatureRequests.SelectMany(p => p.Features).ToList()
				};
			
				await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
				{
					WithoutAsset = GetSensorInformation(), 
					FeatureRequest = featureRequest
				}, this);
			}
			else
			{
				_flow.Next();
			}
		}
		
		void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
		{
			// The features returned by the server replace those on the add request, so the later
			// backend commission call sends them.
			_parameters.AddAssetRequest.Sensor.Features = features;
			_flow.Next();

		}

		void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
		{
			ShowRetryDialog("Dialog_Title_Retry_Upload_Failed", true, error.Message);
		}
		
		private bool IsAddAssetBackendCallRequired()
		{
			// Skipped only when the nameplate is written and the nameplate use case can also
			// create the asset for this sensor type; in every other case the backend call is made.
			return !IsWriteNameplateRequired() || !_writeNameplateUseCase.IsAddAssetRequestSupported(_parameters.AddAssetRequest.SensorTypeKey);
		} 
		
		private async void AddAssetBackendCall()
		{
			await _popup.ShowProgressAsync(_localization.GetString("Text_Uploading"));

			bool isUnmonitoredCommissioning = _parameters.UnmonitoredAsset != null;
			await _apiInvoker.InvokeAsync(AssetApi.CommissionAsset(_parameters.AddAssetRequest, _parameters.AddAssetRequest.PlantUniqueID, 
				isUnmonitoredCommissioning, _parameters.ResetSensor).OnSuccess((assetResponse) =>
			{
				// For unmonitored commissioning, the caller's object is kept as the asset and
				// updated in place from the response.
				_asset = _parameters.UnmonitoredAsset ?? assetResponse;

				// Computed before the mapping below, because the mapping copies the response's
				// AssetGroupID into UnmonitoredAsset and would hide the difference.
				bool isMoveFromGroup = _parameters.UnmonitoredAsset != null && assetResponse.AssetGroupID != _parameters.UnmonitoredAsset.AssetGroupID;
				if (_parameters.UnmonitoredAsset != null)
					DtoMapper.Map(assetResponse, _parameters.UnmonitoredAsset);
				if (isMoveFromGroup)
					MessagingUtils.Send(_asset, "TransferAssetDone");
				
				_flow.Next();
			}).OnFailure((ApiError error) =>
			{
				// Upload failures show a localized message chosen by error code, with the
				// network-error flag set.
				ShowRetryDialog("Dialog_Title_Retry_Upload_Failed", true, GetErrorMessage(error));
			}));
		}
		
		private bool IsAddPicturesRequired()
		{
			return _parameters.PictureRequests?.Any() ?? false;
		}

		private async void AddPictures()
		{
			await _popup.ShowProgressAsync(_localization.GetString("Text_UploadPicture"));

			// Every picture request is pointed at the asset obtained in an earlier step, so _asset
			// must be set by now.
			_parameters.PictureRequests.Foreach(p => p.Asset = _asset);
			await _addPictureUseCase.ExecuteAsync(_parameters.PictureRequests, this);
		}
	
		void AddPictureForAssetUseCase.ICallback.OnPictureAddSuccess()
		{
			_flow.Next();
		}
		
		void AddPictureForAssetUseCase.ICallback.OnPictureAddFail()
		{
			ShowRetryDialog("Dialog_Title_Retry_UploadPicture_Failed", false, null);
		}
		
		/// <summary>
		/// The picture use case has already dealt with this failure, so nothing is done here.
		/// </summary>
		void AddPictureForAssetUseCase.ICallback.OnPictureAddFailHandled()
		{
		}

		/// <summary>
		/// Has no callback; the flow advances once the download call returns. The step is optional,
		/// and only the asset's FirmwareUpdate entry is passed, as a one-element array.
		/// </summary>
		private async void DownloadFirmwareFile()
		{
			await _downloadFirmwareUseCase.ExecuteAsync(new DownloadFirmwareUseCase.Parameters
			{
				FirmwaresInformation = new[] { _asset.FirmwareUpdate },
				RemoveUnneededFiles = false
			});
			
			_flow.Next();
		}
		
		/// <summary>
		/// Stops the nameplate and settings use cases that were told not to close the connection
		/// themselves.
		/// </summary>
		private void Disconnect()
		{
			_writeNameplateUseCase.Stop();
			_writeCommissioningSettingsUseCase.Stop();
			_flow.Next();
		}
		
		/// <summary>
		/// The asset is saved to the local repository before the success message, and the caller's
		/// callback runs after ShowMessageAsync completes.
		/// </summary>
		private async void OnSuccess()
		{
			await _assetRepository.PutAsync(_asset);
			await _popup.HideProgressAsync();
			await _popup.ShowMessageAsync(_localization.GetString("Text_AddAssetSuccess_Title"),
				string.Format(_localization.GetString("Text_AddAssetSuccess_DescriptionOffline"), _asset.AssetName),
				null, _localization.GetString("Button_Done"), (dialogResult) =>
				{
					// Only an Ok result opens the asset dashboard; any other result stays on the
					// current page.
					if(dialogResult == DialogResult.Ok)
						GoAssetDashboardPage(_asset);
				});
			
			_callback?.OnAddAssetSuccess(_asset);
		}
		
		private async void OnFail(object errorMessage)
		{
			await _popup.HideProgressAsync();

			// With a message, the user is returned home from the dialog's result handler; without
			// one, the return happens at once without a dialog.
			if (errorMessage != null)
			{
				await _popup.ShowMessageAsync(_localization.GetString("Text_Error"), errorMessage.ToString(), null, null,
					(r) => { ReturnHomePage(); });
			}
			else
			{
				ReturnHomePage();
			}
			
			_callback?.OnAddAssetError();
		}
		
		private void ReturnHomePage()
		{
			_navigation.ReturnPageAsync<IAssetListPage>();
		}
		
		/// <summary>
		/// Opens the dashboard on the operational parameter card, then returns to the asset list
		/// with false. A null asset goes straight home instead.
		/// </summary>
		private async void GoAssetDashboardPage(AssetExtendedResponse asset)
		{
			await _popup.ShowProgressAsync(null);
			if (asset != null)
			{
				await _navigation.GoPageAsync<IAssetDashboardPage>(
					new AssetDashboardParameters(asset, DashboardCardType.OperationalParameter));
				await _navigation.ReturnPageAsync<IAssetListPage>(false);
			}
			else
			{
				ReturnHomePage();
			}
			
			await _popup.HideProgressAsync();
		}

		private void ShowRetryDialog(string titleKey, bool networkError, string errorMessage)
		{
			// Passes the sensor type key so the flow's retry dialog can refer to this sensor type.
			_flow.ShowRetryDialog(_popup, _localization, titleKey, networkError, _parameters.AddAssetRequest.SensorTypeKey,
				errorMessage, false);
		}
		
		/// <summary>
		/// Known sensor errors get localized texts, a cross-plant creation error shows the server's
		/// own message, and every other case, including a null error, falls back to the common
		/// error text.
		/// </summary>
		private string GetErrorMessage(ApiError apiError)
		{
			if (apiError != null)
			{
				switch (apiError.ErrorCode)
				{
					case ApiErrorCode.SensorAlreadyAssigned:
						return _localization.GetString("Error_SensorAlreadyAssigned");
					
					case ApiErrorCode.SensorNotFound:
						return _localization.GetString("Error_SensorNotFound");
					
					case ApiErrorCode.ForbiddenCrossPlantAssetCreation:
						return apiError.Message;
				}
			}
				
			return _localization.GetString("Error_Common");
		}
		
		/// <summary>
		/// Built fresh from the add request on each call, identifying the sensor by device ID, type
		/// key and authentication ID.
		/// </summary>
		private SensorInformation GetSensorInformation()
		{
			return new SensorInformation
			{
				DeviceID = _parameters.AddAssetRequest.DeviceID,
				SensorTypeKey = _parameters.AddAssetRequest.SensorTypeKey,
				AuthenticationID = _parameters.AddAssetRequest.AuthenticationID
			};
		}
		
		/// <summary>
		/// Stops a feature key from being uploaded twice. Values whose FeatureKey matches a
		/// non-null new value are removed from the existing requests, then the new request is
		/// appended. For example, existing keys A,B plus new keys B,C give requests holding A and
		/// B,C, which flatten to A,B,C.
		/// </summary>
		private void AddSensorFeature(SensorFeatureRequest newFeature)
		{
			if (newFeature != null)
			{
				IEnumerable<SensorFeatureValueRequest> newValues = newFeature.Features.Where(p => p != null);
				_parameters.FeatureRequests.Foreach(fr => fr.Features.Remove(oldVal => newValues.Any(newVal => oldVal.FeatureKey == newVal.FeatureKey)));
				_parameters.FeatureRequests.Add(newFeature);
			}
		}
	}
}
