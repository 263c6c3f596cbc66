using System.Collections.Generic;

using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using static DRAVEVIO.SmartSensor.Logic.Domain.UseCases.AddPictureForAssetUseCase;

using Plugin.Media.Abstractions;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    // parameter for AddPictureForAssetUseCase
    public class AssetPictureParameters
    {
        public AssetExtendedResponse Asset { get; set; }

        public AssetTypeId AssetTypeId{ get; set; }

        public IAssetImageSet AssetImageSet{ get; set; }

        public RequestedPictureTypes RequestedPictureTypes { get; set; }

        // flag if the pictures should be stored on disk or just returned from the use case
        public bool SavePictures{ get; set; }

        // array of added pictures (if SavePictures = false)
        public ICollection<Parameter> UnsavedPicturesResult{ get; set; }

        /// <summary>
        /// SavePictures defaults to true, so a caller must set it to false to get the pictures back
        /// in UnsavedPicturesResult instead of having them stored.
        /// </summary>
        public AssetPictureParameters() => SavePictures = true;
    }
}
