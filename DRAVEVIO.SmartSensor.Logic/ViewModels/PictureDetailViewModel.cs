/*
 * Shows one asset picture at full size and lets the user mark it as default or delete it. It gets
 * a PictureDetailParameters object as navigation data. The image comes from unsaved bytes, then
 * confirmed bytes, then a preloaded ImageSource, or else from the server. The user's decision is
 * written into that same parameters object before navigating back.
 */
namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    using System;
    using DRAVEVIO.SmartSensor.Logic.Contracts;
    using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
    using DRAVEVIO.SmartSensor.Logic.Model;
    using DRAVEVIO.SmartSensor.Logic.Utils;
    using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
    using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
    using System.IO;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

    public class PictureDetailViewModel : PageBaseViewModel
    {
        private readonly UserProfileRepository _userProfileRepository;

        /// <summary>
        /// Same reference received in OnCreate; stays null if no navigation data was given, and the
        /// commands then only navigate back.
        /// </summary>
        private PictureDetailParameters _parameters = null;

        public PictureDetailViewModel(UserProfileRepository userProfileRepository)
            : base(false)
        {
            _userProfileRepository = userProfileRepository;

            CreateCommand(CmdSetDefaultImageAsync);
            CreateCommand(CmdDeleteImageAsync);
        }

        #region Setters / Getters for Data Binding
        public ImageSource ImageSource { get => Get<ImageSource>(); private set => Set(value); }

        public bool IsLoadingFailed { get => Get<bool>(); private set => Set(value); }

        public AssetPictureType RequestedPictureType { get => Get<AssetPictureType>(); private set => Set(value); }
      
        public bool AreButtonsEnabled { get => Get<bool>(); private set => Set(value); }
        #endregion

        #region MVVM Lifecycle
        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // A direct cast, so navigation data of any other type throws InvalidCastException;
            // null passes and skips initialization.
            _parameters = (PictureDetailParameters)navigationData;

            if (_parameters != null)
            {
                RequestedPictureType = _parameters.RequestedPictureType;
                // Set before InitPicture because the picture source branch depends on
                // AreButtonsEnabled.
                AreButtonsEnabled = _parameters.ButtonsEnabled;

                // Set picture
                InitPicture();
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Only sets the flag and goes back; the image is not changed here.
        /// </summary>
        private async Task CmdSetDefaultImageAsync()
        {
            if (_parameters != null)
            {
                _parameters.ShouldBeSetAsDefault = true;
            }

            await Navigation.GoBackAsync();
        }

        /// <summary>
        /// Only an OK result sets the deletion flag and navigates back; cancelling leaves the page
        /// open.
        /// </summary>
        private async Task CmdDeleteImageAsync()
        {
            await Popup.ShowMessageAsync(
                title: null,
                message: Localization.GetString("AssetImage_DeletionWarning"),
                cancelText: Localization.GetString("Button_Cancel"),
                confirmText: null,
                (result) =>
                {
                    if (result == DialogResult.Ok)
                    {
                        if (_parameters != null)
                        {
                            _parameters.ShouldBeDeleted = true;
                        }

                        Navigation.GoBackAsync();
                    }
                });
        }
        #endregion

        #region Private Helper Methods
        /// <summary>
        /// Chooses the image in priority order: unsaved bytes, confirmed bytes, preloaded
        /// ImageSource when buttons are disabled, and otherwise a server download.
        /// </summary>
        private async void InitPicture()
        {
            PictureModel pictureModel = _parameters?.PictureModel;

            if (pictureModel == null)
            {
                return;
            }

            // FromStream takes a factory, so each load gets a new MemoryStream over the byte
            // array.
            if (pictureModel.UnsavedFullSizePictureContent != null)
            {
              // Show unsaved picture
              ImageSource = ImageSource.FromStream(() => new MemoryStream(pictureModel.UnsavedFullSizePictureContent));
            }

            else if (pictureModel.ConfirmedFullSizePictureContent != null)
            { 
              // Show confirmed picture
              ImageSource = ImageSource.FromStream(() => new MemoryStream(pictureModel.ConfirmedFullSizePictureContent));
            }
            else if (!AreButtonsEnabled)//We are selecting asset image, not editing it.
            {
                // When selecting rather than editing, the preloaded ImageSource is used as is; a
                // null source counts as a loading failure.
                ImageSource = _parameters.PictureModel.ImageSource;
                IsLoadingFailed = ImageSource == null;
            }
            else
            {
                // Get picture from server
                string uniqueId = _parameters.PictureModel.UniqueId;
                // The download size comes from the user's stored picture size preference.
                Common.DataModels.Enums.PictureSize pictureSize = await _userProfileRepository.GetPreferredPictureSizeAsync();
                ImageSource = await PictureUtils.GetImageByIdAsync(_parameters.Asset, uniqueId, pictureSize);
                // A null result from PictureUtils marks the load as failed.
                IsLoadingFailed = ImageSource == null;
            }
        }
        #endregion
    }
}
