/*
 * Asset operations against the server are exposed as static methods, each wrapping its work in an
 * async lambda handed to BaseApi's CreateApiCall or CreateSyncableApiCall and returning the
 * resulting IApiCall. Inside the lambda, app models are mapped to DTOs with Map, sent through Api,
 * and the DTO reply is mapped back to an app model. The AutoMapper conversions come from the
 * AssetApiProfile that ProvideMapProfile returns. Syncable calls also pass a ChangeLog (method,
 * entity type, unique id, parameter), a ready-made result value and a flag that is true when the
 * relevant numeric server id is 0.
 */
using DRAVEVIO.DataTransferObjects;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Mapping;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Utils;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SensorType = DRAVEVIO.SmartSensor.Common.DataModels.Enums.SensorType;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
	public class AssetApi : BaseApi<IAssetApi>
	{
		/// <summary>
		/// organizationId is nullable and goes to the server unchanged; this returns the extended
		/// asset shape, unlike GetAssetsList and GetAssetsWithHealth below.
		/// </summary>
		public static IApiCall<List<AssetExtendedResponse>> GetAssets(int? organizationId)
		{
			var apiCall = CreateApiCall(async () =>
			{
				List<AssetExtendedResponseDTO> responseDto = await Api.GetAssetsAsync(organizationId);

				return Map<List<AssetExtendedResponse>>(responseDto);
			});

			return apiCall;
		}

		public static IApiCall<List<AssetResponse>> GetAssetsList(int? organizationId)
		{
			var apiCall = CreateApiCall(async () =>
			{
				List<AssetResponseDTO> responseDto = await Api.GetAssetsListAsync(organizationId);

				return Map<List<AssetResponse>>(responseDto);
			});

			return apiCall;
		}

		public static IApiCall<List<AssetWithHealthResponse>> GetAssetsWithHealth(int? organizationId)
		{
			var apiCall = CreateApiCall(async () =>
			{
				List<AssetWithHealthResponseDTO> responseDto = await Api.GetAssetsWithHealthAsync(organizationId);

				return Map<List<AssetWithHealthResponse>>(responseDto);
			});

			return apiCall;
		}

		/// <summary>
		/// The ChangeLog stores the whole request as its parameter. The preset result is true, and
		/// the flag is true when AssetId is 0. deleteAssetRequest.AssetId is read while the
		/// arguments are built, so a null request throws here, before any call object exists.
		/// </summary>
		public static IApiCall<bool> DeleteAsset(DeleteAssetRequest deleteAssetRequest)
		{
			var apiCall = CreateSyncableApiCall(async () =>
			{
				AssetDeleteRequestDTO request = Map<AssetDeleteRequestDTO>(deleteAssetRequest);

				await Api.DeleteAssetAsync(deleteAssetRequest.AssetId, request);

				return true;
			},
			new ChangeLog
			{
				Method = ChangeMethod.Delete,
				Type = EntityType.Asset,
				Parameter = deleteAssetRequest,
			},
			true,
			deleteAssetRequest.AssetId == 0);

			return apiCall;
		}

		/// <summary>
		/// The preset result is newFavouriteState itself, so it is true after an add and false
		/// after a removal. The change log keys on UniqueID, while the server calls use the numeric
		/// AssetID.
		/// </summary>
		public static IApiCall<bool> ChangeFavoriteState(AssetSensorResponse asset, bool newFavouriteState)
		{
			ChangeLog changeLog = new ChangeLog
			{
				Method = ChangeMethod.Update,
				Type = EntityType.AssetFavouriteState,
				EntityId = asset.UniqueID
			};

			var apiCall = CreateSyncableApiCall(async () =>
			{
				if (newFavouriteState)
				{
					await Api.AddAssetToFavoriteAsync(asset.AssetID);
				}
				else
				{
					await Api.RemoveAssetFromFavoriteAsync(asset.AssetID);
				}

				return true;
			}, changeLog, newFavouriteState, asset.AssetID == 0);

			return apiCall;
		}

		public static IApiCall<List<AssetRegistered>> GetRegisteredAssets(int organizationId)
		{
			var apiCall = CreateApiCall(async () =>
			{
				List<AssetSimpleResponseDTO> responseDto = await Api.GetRegisteredAssetsAsync(organizationId);

				return Map<List<AssetRegistered>>(responseDto);
			});

			return apiCall;
		}

		/// <summary>
		/// The change log keeps every commissioning option in an AddAssetChangeLogParameter,
		/// including resetTimestamp even when resetSensor is false. The flag is based on PlantID
		/// being 0, not AssetID, and the preset result is the input asset.
		/// </summary>
		public static IApiCall<AssetExtendedResponse> CommissionAsset(AssetExtendedResponse asset, string plantUniqueId, bool isUnmonitoredCommissioning = false, bool resetSensor = false, DateTime? resetTimestamp = null)
		{
			ChangeLog changeLog = new ChangeLog
			{
				Method = ChangeMethod.Create,
				Type = EntityType.Asset,
				EntityId = asset.UniqueID,
				Parameter = new AddAssetChangeLogParameter
				{
					PlantUniqueId = plantUniqueId,
					IsUnmonitoredCommissioning = isUnmonitoredCommissioning,
					ResetSensor = resetSensor,
					ResetTimestamp = resetTimestamp
				}
			};

			var apiCall = CreateSyncableApiCall(async () =>
			{
				// Two mapping steps are used so the reset fields can be set on the intermediate
				// AddAssetRequest. They must be set before the second Map, or they would not reach
				// the DTO.
				var request = Map<AddAssetRequest>(asset);

				if (resetSensor)
				{
					request.ResetSensor = true;
					// The fallback time is taken when the lambda runs. For example, resetSensor
					// true with resetTimestamp null sends the current UTC time; resetSensor false
					// leaves the request's reset fields as they came from the asset mapping.
					request.ResetTimestamp = resetTimestamp ?? DateTime.UtcNow;
				}

				AssetAddRequestDTO requestDto = Map<AssetAddRequestDTO>(request);
				AssetExtendedResponseDTO response = null;

				// Unmonitored commissioning targets the existing asset by its AssetID; otherwise
				// the DTO is posted as a new asset.
				if (isUnmonitoredCommissioning)
				{
					response = await Api.CommissionUnmonitoredAssetAsync(asset.AssetID, requestDto);
				}
				else
				{
					response = await Api.AddAssetAsync(requestDto);
				}

				return Map<AssetExtendedResponse>(response);
			}, changeLog, asset, asset.PlantID == 0);

			return apiCall;
		}

		/// <summary>
		/// The server request is sent with the numeric AssetID, and the change log stores the edit
		/// request under the asset's UniqueID.
		/// </summary>
		public static IApiCall<AssetExtendedResponse> EditAsset(AssetExtendedResponse asset, EditAssetRequest editRequest)
		{
			Func<Task<AssetExtendedResponse>> func = async () =>
			{
				AssetEditRequestDTO editAssetDto = Map<AssetEditRequestDTO>(editRequest);
				AssetExtendedResponseDTO response = await Api.EditAssetAsync(asset.AssetID, editAssetDto);

				return Map<AssetExtendedResponse>(response);
			};

			ChangeLog changeLog = new ChangeLog
			{
				Method = ChangeMethod.Update,
				Type = EntityType.Asset,
				EntityId = asset.UniqueID,
				Parameter = editRequest,
			};

			// This preset result is built right away, when EditAsset is called, so it reflects the
			// asset and edit request as they are at that moment.
			AssetExtendedResponse offlineCacheResponse = GenerateMockAssetResponse(asset, editRequest);

			// Example: an asset with AssetID 12 edited with PlantID 0 still sets the flag, as does
			// any asset whose AssetID is 0.
			bool createOfflineCacheResponse = asset.AssetID == 0 ||
											  editRequest.PlantID == 0; // when editing asset's plant we ignore cache

			var apiCall = CreateSyncableApiCall(func, changeLog, offlineCacheResponse, createOfflineCacheResponse);

			return apiCall;
		}

		/// <summary>
		/// The change log links the picture's UniqueId to its asset through assetUniqueId.
		/// </summary>
		public static IApiCall<AssetPictureResponse> AddPicture(int assetId, string assetUniqueId, AssetPictureRequest picture)
		{
			ChangeLog changeLog = new ChangeLog
			{
				Method = ChangeMethod.Create,
				Type = EntityType.AssetPicture,
				EntityId = picture.UniqueId,
				Parameter = assetUniqueId
			};

			var apiCall = CreateSyncableApiCall(async () =>
			{
				AssetPictureRequestDTO requestDto = Map<AssetPictureRequestDTO>(picture);
				AssetPictureResponseDTO responseDto = await Api.AddPictureAsync(assetId, requestDto);

				return Map<AssetPictureResponse>(responseDto);
			}, changeLog, new AssetPictureResponse { UniqueId = picture.UniqueId, PictureType = picture.PictureType, Timestamp = DateTime.UtcNow }, assetId == 0);

			return apiCall;
		}

		public static IApiCall<bool> DeletePicture(int assetId, string assetUniqueId, AssetPictureRequest picture)
		{
			ChangeLog changeLog = new ChangeLog
			{
				Method = ChangeMethod.Delete,
				Type = EntityType.AssetPicture,
				EntityId = picture.UniqueId,
				Parameter = assetUniqueId
			};

			var apiCall = CreateSyncableApiCall(async () =>
			{
				// This is the DTO enum type, written out in full; the picture's type is mapped to
				// it before the delete request is sent.
				DataTransferObjects.Enumerations.AssetPictureType typeDto = Map<DataTransferObjects.Enumerations.AssetPictureType>(picture.PictureType);
				await Api.DeletePictureAsync(assetId, picture.UniqueId, typeDto);

				return true;
			}, changeLog, true, assetId == 0);

			return apiCall;
		}

		/// <summary>
		/// groupId goes to the server separately from the mapped body. The result is true once the
		/// call completes, and no change log is involved.
		/// </summary>
		public static IApiCall<bool> TransferAssetToGroup(int groupId, AssetTransferToGroupRequest group)
		{
			var apiCall = CreateApiCall(async () =>
			{
				AssetToGroupRequestDTO requestDto = Map<AssetToGroupRequestDTO>(group);
				await Api.TransferAssetToGroupAsync(groupId, requestDto);

				return true;
			});

			return apiCall;
		}

		/// <summary>
		/// This is a plain call: it has no change log and no preset result.
		/// </summary>
		public static IApiCall<AssetLabelResponse> AddLabel(int assetId, AssetLabelAddRequest label)
		{
			var apiCall = CreateApiCall(async () =>
			{
				AssetLabelAddRequestDTO requestDto = Map<AssetLabelAddRequestDTO>(label);
				AssetLabelResponseDTO responseDto = await Api.AddLabelAsync(assetId, requestDto);

				return Map<AssetLabelResponse>(responseDto);
			});

			return apiCall;
		}

		public static IApiCall<AssetExtendedResponse> GetAsset(int assetId)
		{
			var apiCall = CreateApiCall(async () =>
			{
				AssetExtendedResponseDTO responseDto = await Api.GetAssetAsync(assetId);

				return Map<AssetExtendedResponse>(responseDto);
			});

			return apiCall;
		}

		public static IApiCall<List<KeyValueResponse>> GetAssetProductInfo(string serialNumber)
		{
			var apiCall = CreateApiCall(async () =>
			{
				List<KeyValueResponseDTO> responseDto = await Api.GetAssetProductInfoAsync(serialNumber);

				return Map<List<KeyValueResponse>>(responseDto);
			});

			return apiCall;
		}

		public static IApiCall<List<SparePartResponse>> GetAssetSparePartsInfo(string serialNumber)
		{
			var apiCall = CreateApiCall(async () =>
			{
				List<SparePartItemDTO> responseDto = await Api.GetAssetSparePartsInfoAsync(serialNumber);

				return Map<List<SparePartResponse>>(responseDto);
			});

			return apiCall;
		}

		/// <summary>
		/// Picture bytes come straight from AzureBlobAccessor.Instance by blob URL, bypassing Api
		/// and any mapping.
		/// </summary>
		public static IApiCall<byte[]> DownloadPicture(string blobUrl)
		{
			var apiCall = CreateApiCall(async () =>
			{
				return await AzureBlobAccessor.Instance.GetFileAsync(blobUrl);

			});

			return apiCall;
		}

		/// <summary>
		/// The server replies with the full asset after the replacement, mapped to the extended
		/// asset shape.
		/// </summary>
		public static IApiCall<AssetExtendedResponse> ReplaceSensor(int assetId, SensorReplaceRequest request)
		{
			var apiCall = CreateApiCall(async () =>
			{
				var requestDto = Map<SensorReplaceRequestDTO>(request);
				var response = await Api.ReplaceSensorAsync(assetId, requestDto);
				return Map<AssetExtendedResponse>(response);

			});

			return apiCall;
		}

		public static IApiCall<BearingDataResponse> GetBearingData(string bearingPartNumber)
		{
			var apiCall = CreateApiCall(async () =>
			{
				var response = await Api.GetBearingDataAsync(bearingPartNumber);
				return Map<BearingDataResponse>(response);
			});

			return apiCall;
		}

		public static IApiCall<bool> TakeResponsibility(int assetId)
		{
			var apiCall = CreateApiCall(async () =>
			{
				await Api.TakeResponsibilityAsync(assetId);

				return true;
			});

			return apiCall;
		}

		/// <summary>
		/// The preset result is an empty FirmwareUpdateResponse, and the flag is true when AssetID
		/// is 0. The firmware version string itself is the change log parameter.
		/// </summary>
		public static IApiCall<FirmwareUpdateResponse> UpdateAssetFirmwareVersion(AssetSensorResponse asset, string firmwareVersion)
		{
			ChangeLog changeLog = new ChangeLog
			{
				Method = ChangeMethod.Update,
				Type = EntityType.AssetFirmwareVersion,
				EntityId = asset.UniqueID,
				Parameter = firmwareVersion
			};

			var apiCall = CreateSyncableApiCall(async () =>
			{
				var response = await Api.UpdateFirmwareVersionAsync(asset.AssetID, firmwareVersion);

				return Map<FirmwareUpdateResponse>(response);
			}, changeLog, new FirmwareUpdateResponse(), asset.AssetID == 0);

			return apiCall;
		}

		/// <summary>
		/// This overload looks an asset up by sensor identifier and returns the sensor-oriented
		/// asset shape.
		/// </summary>
		public static IApiCall<AssetSensorResponse> GetAsset(string sensorId)
		{
			var apiCall = CreateApiCall(async () =>
			{
				AssetSensorResponseDTO responseDto = await Api.GetAssetAsync(sensorId);

				return Map<AssetSensorResponse>(responseDto);
			});

			return apiCall;
		}

		public static IApiCall<List<AssetSensorResponse>> GetAssets(List<string> sensorIdentifiers, SensorType? sensorType = null)
		{
			var apiCall = CreateApiCall(async () =>
			{
				// The nullable enum is cast to int?, so a null sensorType stays null and any other
				// value is sent as its underlying integer. The server method takes the type before
				// the identifier list.
				List<AssetSensorResponseDTO> responseDto = await Api.GetAssetsAsync((int?)sensorType, sensorIdentifiers);

				return Map<List<AssetSensorResponse>>(responseDto);
			});

			return apiCall;
		}

		/// <summary>
		/// Returns the AutoMapper profile that defines this class's model and DTO conversions.
		/// </summary>
		protected override Profile ProvideMapProfile()
		{
			return new AssetApiProfile();
		}

		private static AssetExtendedResponse GenerateMockAssetResponse(AssetExtendedResponse asset, EditAssetRequest editAsset)
		{
			// The asset is first mapped to its own type, then DtoMapper's two-argument Map writes
			// the edit request's fields onto that result, so the result carries the edited values.
			AssetExtendedResponse extendedAsset = Map<AssetExtendedResponse>(asset);
			DtoMapper.Map(editAsset, extendedAsset);
			return extendedAsset;
		}
	}
}
