/*
 * Loads, stores and prepares asset pictures. The loaders resolve GetPictureUseCase from the
 * dependency container and ask it for a file path, returning null when no path comes back. They
 * then wrap that path as an image source or read its bytes. Local picture files are named from a
 * unique id plus a size. CreatePictureRequest packs picture bytes into an upload request, and
 * CropPictureAsync fits an image to a target width and height.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using Plugin.ImageEdit;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class PictureUtils
    {
        public static async Task<ImageSource> GetAssetImageAsync(AssetExtendedResponse asset)
        {
            var getPictureUseCase = GetPictureUseCase();
            string pictureFilePath = await getPictureUseCase.ExecuteAsync(new GetPictureUseCase.Parameter
            {
                Asset = asset,
                PictureType = AssetPictureType.AssetThumbnail,
                PictureSize = PictureSize.Thumbnail
            }, null);

            // A null path from the use case becomes a null image source, so callers must handle a
            // missing picture.
            return pictureFilePath is null ? null : ImageSource.FromFile(pictureFilePath);
        }

        /// <summary>
        /// Same as the thumbnail loader but asks for the nameplate picture type. The size is also a
        /// thumbnail.
        /// </summary>
        public static async Task<ImageSource> GetNameplateImageAsync(AssetExtendedResponse asset)
        {
            var getPictureUseCase = GetPictureUseCase();
            string pictureFilePath = await getPictureUseCase.ExecuteAsync(new GetPictureUseCase.Parameter
            {
                Asset = asset,
                PictureType = AssetPictureType.AssetNameplate,
                PictureSize = PictureSize.Thumbnail
            }, null);

            return pictureFilePath is null ? null : ImageSource.FromFile(pictureFilePath);
        }

        /// <summary>
        /// Selects the picture by unique id instead of by picture type, at the caller's size.
        /// </summary>
        public static async Task<ImageSource> GetImageByIdAsync(AssetExtendedResponse asset, string pictureUniqueId,
            PictureSize pictureSize)
        {
            var getPictureUseCase = GetPictureUseCase();
            string pictureFilePath = await getPictureUseCase.ExecuteAsync(new GetPictureUseCase.Parameter
            {
                Asset = asset,
                UniqueId = pictureUniqueId,
                PictureSize = pictureSize
            }, null);

            return pictureFilePath is null ? null : ImageSource.FromFile(pictureFilePath);
        }

        public static async Task<byte[]> GetPictureBytesAsync(AssetExtendedResponse asset, string pictureUniqueId,
            PictureSize pictureSize)
        {
            var getPictureUseCase = GetPictureUseCase();
            string pictureFilePath = await getPictureUseCase.ExecuteAsync(new GetPictureUseCase.Parameter
            {
                Asset = asset,
                UniqueId = pictureUniqueId,
                PictureSize = pictureSize
            }, null);

            if (pictureFilePath is null)
                return null;

            // Only the file name is passed on, so FileUtils resolves it against its own storage
            // location.
            string fileName = System.IO.Path.GetFileName(pictureFilePath);

            using (var fileStream = await FileUtils.OpenFileAsync(fileName))
            using (var ms = new System.IO.MemoryStream())
            {
                fileStream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Returns null when uniqueId is null or empty, depending on how FileUtils handles a null
        /// name.
        /// </summary>
        public static string GetPictureFilePath(string uniqueId, PictureSize pictureSize)
        {
            string fileName = GetPictureFileName(uniqueId, pictureSize);
            return FileUtils.GetFilePath(fileName);
        }

        public static async Task<string> SavePictureAsync(string uniqueId, PictureSize pictureSize, byte[] bytes)
        {
            string fileName = GetPictureFileName(uniqueId, pictureSize);
            return await FileUtils.SaveFileAsync(fileName, bytes);
        }

        public static async Task<bool> IsPictureExistAsync(string uniqueId, PictureSize pictureSize)
        {
            string fileName = GetPictureFileName(uniqueId, pictureSize);
            return await FileUtils.IsExistsAsync(fileName);
        }

        public static AssetPictureRequest CreatePictureRequest(AssetPictureType pictureType, byte[] pictureContent, string uniqueId = null)
        {
            // With no id given, it concatenates the current UTC tick count and a new GUID string,
            // all in one string. Null content gives a null FileContent; otherwise the bytes are
            // Base64-encoded.
            uniqueId ??= DateTime.UtcNow.Ticks + Guid.NewGuid().ToString();
            return new AssetPictureRequest
            {
                UniqueId = uniqueId,
                PictureType = pictureType,
                FileContent = pictureContent is null ? null : Convert.ToBase64String(pictureContent)
            };
        }

        /// <summary>
        /// The image edit runs on a worker thread through Task.Run. The result is always PNG bytes,
        /// even when no resize or crop was needed. An image no larger than the target in either
        /// dimension is returned at its own size.
        /// </summary>
        public static async Task<byte[]> CropPictureAsync(byte[] imageByteArray, int width, int height)
        {
            using (var image = await CrossImageEdit.Current.CreateImageAsync(imageByteArray))
            {
                return await Task.Run(() =>
                {
                    // Each ratio shows how many times larger the image is than the target along
                    // one axis. A ratio above 1 means that axis has to shrink or be trimmed.
                    double imgScale = (double)image.Width / width;
                    double sensorScale = (double)image.Height / height;

                    // When both axes are larger, it scales along the axis with the smaller ratio
                    // and centre-crops the other. Example: for 2000x1000 to 500x500, the ratios
                    // are 4 and 2. The height ratio is smaller, so newWidth = 1000 and the offset
                    // is 250. Resize(0, 500) then Crop(250, 0, 500, 500).
                    if (imgScale > 1 && sensorScale > 1)
                    {
                        if (imgScale < sensorScale)
                        {
                            double newHeight = image.Height / imgScale;
                            int verticalOffset = (int)((newHeight - height) / 2);
                            image.Resize(width, 0).Crop(0, verticalOffset, width, height);
                        }
                        else if (sensorScale < imgScale)
                        {
                            double newWidth = image.Width / sensorScale;
                            int horizontalOffset = (int)((newWidth - width) / 2);
                            image.Resize(0, height).Crop(horizontalOffset, 0, width, height);
                        }
                        else
                        {
                            image.Resize(width, height);
                        }
                    }
                    else if (imgScale > 1 || sensorScale > 1)
                    {
                        // Only one axis is larger, so that axis is centre-cropped with no scaling.
                        // Example: 400x800 to 500x500 gives an offset of (800 - 500) / 2 = 150 and
                        // Crop(0, 150, 400, 500).
                        if (imgScale <= 1)
                        {
                            int verticalOffset = (image.Height - height) / 2;
                            image.Crop(0, verticalOffset, image.Width, height);
                        }
                        else if (sensorScale <= 1)
                        {
                            int horizontalOffset = (image.Width - width) / 2;
                            image.Crop(horizontalOffset, 0, width, image.Height);
                        }
                    }

                    return image.ToPng();
                });
            }
        }

        private static string GetPictureFileName(string uniqueId, PictureSize pictureSize)
        {
            if (string.IsNullOrEmpty(uniqueId))
                return null;
            // The file name is the id, a hyphen and the enum name. For example, "abc" at Thumbnail
            // becomes "abc-Thumbnail".
            return uniqueId + "-" + pictureSize;
        }

        private static GetPictureUseCase GetPictureUseCase()
        {
            return DependencyManager.Resolve<GetPictureUseCase>();
        }
    }
}
