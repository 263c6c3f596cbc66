/*
 * Gets an image from the camera or the photo gallery through the CrossMedia plugin and hands its
 * bytes to the callback. ExecuteAsync picks the path from the request type. Each path checks
 * permissions in turn, initializes the plugin and checks device support, showing a localized popup
 * if the action is unsupported. The media file is read into memory, passed on and remembered so
 * that Stop can delete it later.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class TakeOrPickPictureUseCase : IUseCase<TakeOrPickPictureParameters, TakeOrPickPictureUseCase.ICallback>
    {
        /// <summary>
        /// Called only when a media file was obtained; a denied permission, an unsupported device
        /// or a null file produce no call.
        /// </summary>
        public interface ICallback
        {
            void OnImageLoadSuccess(byte[] imageData);
        }

        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;

        /// <summary>
        /// Static, so it is shared by every instance: while any instance is running, further calls
        /// return at once without calling back.
        /// </summary>
        private static bool _isBusy;
        private TakeOrPickPictureParameters _parameters;
        private ICallback _callback;
        /// <summary>
        /// Media files handed out so far; they are kept until Stop deletes them from disk.
        /// </summary>
        private readonly List<MediaFile> _imagesToDelete;

        public TakeOrPickPictureUseCase(IPopupManager popup, ILocalization localization)
        {
            _popup = popup;
            _localization = localization;
            _imagesToDelete = new List<MediaFile>();
        }

        public async Task ExecuteAsync(TakeOrPickPictureParameters parameters, ICallback callback = null)
        {
            if (_isBusy)
                return;

            _parameters = parameters;
            _callback = callback;
            _isBusy = true;

            try
            {
                // Any other request type does nothing but still passes through the finally block.
                if (_parameters.RequestType == TakeOrPickRequestType.TakePicture)
                    await TakePictureAsync();
                else if (_parameters.RequestType == TakeOrPickRequestType.PickPicture)
                    await PickPictureAsync();
            }
            finally
            {
                // Reset in finally so that an exception, such as one from the plugin, does not
                // leave every later call blocked.
                _isBusy = false;
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await the deletions; the list is cleared only
        /// after every file has been deleted.
        /// </summary>
        public async void Stop()
        {
            foreach (var image in _imagesToDelete)
            {
                await FileUtils.DeleteFileAsync(image.Path);
            }
            _imagesToDelete.Clear();
        }
        
        private async Task TakePictureAsync()
        {
            // Storage permission is checked only after camera permission is granted; either
            // refusal ends the call silently.
            var initedPermission = await PermissionUtils.CheckPermissionAsync(PermissionType.Camera);
            if (initedPermission)
                initedPermission = await PermissionUtils.CheckPermissionAsync(PermissionType.Storage);

            if (initedPermission)
            {
                if (await InitCameraAsync())
                {
                    // Photos are limited to 1920 pixels on their larger side and are neither saved
                    // to the album nor given metadata.
                    var imageFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        SaveToAlbum = false,
                        SaveMetaData = false,
                        MaxWidthHeight = 1920
                    });

                    await DispatchImageAsync(imageFile);
                }
            }
        }

        private async Task PickPictureAsync()
        {
            // Same short-circuit order as the camera path, with storage checked first and then
            // photos.
            var initedPermission = await PermissionUtils.CheckPermissionAsync(PermissionType.Storage);
            if (initedPermission)
                initedPermission = await PermissionUtils.CheckPermissionAsync(PermissionType.Photos);

            if (initedPermission)
            {
                if (await InitGalleryAsync())
                {
                    var imageFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = 1920
                    });

                    await DispatchImageAsync(imageFile);
                }
            }
        }
        
        private async Task<bool> InitCameraAsync()
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await _popup.ShowMessageAsync(
                    _localization.GetString("Error_NoCamera"),
                    _localization.GetString("Error_NoCameraAvailable"));
                return false;
            }

            return true;
        }

        private async Task<bool> InitGalleryAsync()
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await _popup.ShowMessageAsync(
                    _localization.GetString("Error_NoGallery"),
                    _localization.GetString("Error_NoGalleryAvailable"));
                return false;
            }

            return true;
        }

        private async Task DispatchImageAsync(MediaFile imageFile)
        {
            if (imageFile != null)
            {
                // Recorded before reading, so Stop still deletes the file even if copying fails.
                _imagesToDelete.Add(imageFile);

                using (var ms = new MemoryStream())
                {
                    using (var imageStream = imageFile.GetStream())
                    {
                        // Rewinds the stream so the copy starts at the first byte.
                        imageStream.Position = 0;
                        await imageStream.CopyToAsync(ms);
                        _callback?.OnImageLoadSuccess(ms.ToArray());
                    }
                }
            }
        }
    }

    public class TakeOrPickPictureParameters
    {
        public TakeOrPickRequestType RequestType { get; set; }
    }
}
