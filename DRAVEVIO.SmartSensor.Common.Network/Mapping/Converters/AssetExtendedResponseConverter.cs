/*
 * Converts an asset DTO into an extended asset response in two mapping passes, then fills the
 * extended fields the passes do not cover.
 */
using System.Linq;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    public class AssetExtendedResponseConverter : ITypeConverter<AssetExtendedResponseDTO, AssetExtendedResponse>
    {
        public AssetExtendedResponse Convert(AssetExtendedResponseDTO source, AssetExtendedResponse destination, ResolutionContext context)
        {
            // The DTO is first mapped to AssetSensorResponse, and that result is then mapped to
            // AssetExtendedResponse. The common fields therefore come from the maps registered for
            // those two pairs.
            var response = context.Mapper.Map<AssetSensorResponse>(source);
            var assetExtendedResponse = context.Mapper.Map<AssetExtendedResponse>(response);
            assetExtendedResponse.IsGroup = source.isGroup;
            assetExtendedResponse.AssetPictures = context.Mapper.Map<System.Collections.Generic.List<AssetPictureResponse>>(source.assetPictures);
            // labels must be non-null. Label values that are null or empty are dropped, so only
            // real text reaches Labels.
            assetExtendedResponse.Labels = source.labels.Select(label => label.labelValue).Where(label => !string.IsNullOrEmpty(label)).ToList();
            assetExtendedResponse.Condition = context.Mapper.Map<System.Collections.Generic.List<ConditionIndex>>(source.condition);

            return assetExtendedResponse;
        }
    }
}
