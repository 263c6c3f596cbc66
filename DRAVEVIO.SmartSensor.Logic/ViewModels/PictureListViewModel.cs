/*
 * Runs an asset picture editor with two collections: default pictures (asset and/or nameplate,
 * picked from the requested types) and a gallery of attachment pictures. OnCreate reads the
 * navigation parameters, builds both collections and starts loading their images. Camera and
 * gallery picks come back through OnImageLoadSuccess, which adds a gallery entry and opens the
 * detail page; when this page resumes, OnStart applies that page's choice to set the picture as
 * default or delete it. Edits stay in memory as unsaved content and queued delete requests until
 * Done. Done either sends them through the add and delete use cases, or, when SavePictures is
 * false, appends the add requests to UnsavedPicturesResult for the caller. Use-case callbacks set
 * two failure flags that choose the closing message.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class PictureListViewModel : PageBaseViewModel, TakeOrPickPictureUseCase.ICallback, AddPictureForAssetUseCase.ICallback, DeletePictureUseCase.ICallback
    {
        #region Fields

        private readonly TakeOrPickPictureUseCase _takeOrPickPictureUseCase;
        private readonly AddPictureForAssetUseCase _addPictureForAssetUseCase;
        private readonly SavePictureUseCase _savePictureUseCase;
        private readonly DeletePictureUseCase _deletePictureUseCase;
        private readonly UserProfileRepository _userProfileRepository;
        /// <summary>
        /// Deletions queued by RemoveCurrentDefaultPicture and DeleteGalleryPicture. They run only
        /// on Done with SavePictures true, and their mere presence makes Back ask for confirmation.
        /// </summary>
        private readonly ICollection<DeletePictureUseCase.Parameter> _deletePictureRequests;
        private AssetPictureParameters _parameters;
        /// <summary>
        /// Kept after opening the detail page so OnStart can read ShouldBeSetAsDefault or
        /// ShouldBeDeleted from this same instance on return. It is cleared only when one of those
        /// actions runs; with neither flag set it stays, and every later OnStart checks it again.
        /// </summary>
        private PictureDetailParameters _pictureDetailParams;
        /// <summary>
        /// Set by OnPictureAddFail or OnPictureDeletionFail and read after the use cases return;
        /// reset at the start of each save.
        /// </summary>
        private bool _isSavingFailed;
        /// <summary>
        /// Set by the FailHandled callbacks; when true, SavePicturesAsync shows no message and does
        /// not navigate back.
        /// </summary>
        private bool _isSavingFailedHandled;

        #endregion

        #region Constructor

        public PictureListViewModel(
            AddPictureForAssetUseCase addPictureForAssetUseCase,
            SavePictureUseCase savePictureUseCase,
            TakeOrPickPictureUseCase takeOrPickPictureUseCase,
            DeletePictureUseCase deletePictureUseCase,
            UserProfileRepository userProfileRepository)
            : base(false)
        {
            _addPictureForAssetUseCase = addPictureForAssetUseCase;
            _savePictureUseCase = savePictureUseCase;
            _takeOrPickPictureUseCase = takeOrPickPictureUseCase;
            _deletePictureUseCase = deletePictureUseCase;
            _userProfileRepository = userProfileRepository;

            DefaultPictures = new ObservableCollection<PictureModel>();
            GalleryPictures = new ObservableCollection<PictureModel>();
            _deletePictureRequests = new List<DeletePictureUseCase.Parameter>();

            CreateCommand(CmdDoneAsync);
            CreateCommand(CmdOpenCameraAsync);
            CreateCommand(CmdOpenGalleryAsync);
            CreateCommand(CmdRemoveCurrentDefaultPictureAsync);
            CreateCommand<int>(CmdChangeCurrentDefaultPicture);
            CreateCommand<PictureModel>(CmdOpenGalleryPictureAsync);
        }
        #endregion


        #region Public Properties

        public ObservableCollection<PictureModel> DefaultPictures { get; }
        public ObservableCollection<PictureModel> GalleryPictures { get; }
        /// <summary>
        /// The default picture acted on by remove and set-as-default; InitDefaultPictures sets it
        /// to the first entry.
        /// </summary>
        public PictureModel CurrentDefaultPicture
        {
            get => Get<PictureModel>();
            set => Set(value);
        }

        #endregion

        #region Public Functions

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // A parameter of any other type gives null here, and the Init methods then dereference
            // it, so callers must pass AssetPictureParameters.
            _parameters = navigationData as AssetPictureParameters;

            // Both collections must exist before LoadPictures, which only fills entries whose
            // ImageSource is still null.
            InitDefaultPictures();
            InitGalleryPictures();
            LoadPictures();
        }

        public override void OnStart()
        {
            base.OnStart();

            // case when user takes picture from detail page and clicks on "OK"
            if (_pictureDetailParams != null)
            {
                TakeActionForGalleryImage();
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            _takeOrPickPictureUseCase.Stop();
        }

        #endregion

        #region Overridden Functions

        public override void OnBackRequested()
        {
            // A picture counts as new or updated while it holds unsaved full-size content; queued
            // deletes alone also count as a change.
            var newPictures = GetNewOrUpdatedPictures();
            var anyChange = newPictures.Any() || _deletePictureRequests.Any();

            if (anyChange)
            {
                ShowCancelMessage();
            }
            else
            {
                base.OnBackRequested();
            }
        }

        #endregion

        #region Private Commands

        private async Task CmdDoneAsync()
        {
            await SavePicturesAsync();
        }

        private async Task CmdOpenCameraAsync()
        {
            await _takeOrPickPictureUseCase.ExecuteAsync(new TakeOrPickPictureParameters
            {
                RequestType = TakeOrPickRequestType.TakePicture
            }, this);
        }

        private async Task CmdOpenGalleryAsync()
        {
            await _takeOrPickPictureUseCase.ExecuteAsync(new TakeOrPickPictureParameters
            {
                RequestType = TakeOrPickRequestType.PickPicture
            }, this);
        }

        private void CmdChangeCurrentDefaultPicture(int position)
        {
            // Out-of-range positions give null, for example position 2 with two default pictures,
            // leaving no current picture.
            CurrentDefaultPicture = DefaultPictures.ElementAtOrDefault(position);
        }

        private async Task CmdRemoveCurrentDefaultPictureAsync()
        {
            // The warning text depends on whether the current picture is the asset or the
            // nameplate picture.
            string textKey = CurrentDefaultPicture.Type.AssetPictureType == AssetPictureType.Asset
                ? "AssetImage_DeleteAssetPictureWarning"
                : "AssetImage_DeleteNameplatePictureWarning";
            await Popup.ShowMessageAsync(null, Localization.GetString(textKey),
                Localization.GetString("Button_Cancel"), null,
                (r) =>
                {
                    // Only an OK result removes the picture; any other result leaves it unchanged.
                    if (r == DialogResult.Ok) RemoveCurrentDefaultPicture();
                });
        }

        private void RemoveCurrentDefaultPicture()
        {
            // A UniqueId comes from the asset's stored picture or from an earlier
            // CreateAddPictureRequests, so a delete is queued. Clearing the unsaved content also
            // drops the picture from GetNewOrUpdatedPictures.
            if (CurrentDefaultPicture.UniqueId != null) // asset has updated picture
            {
                var p = new DeletePictureUseCase.Parameter
                {
                    Asset = _parameters.Asset,
                    AssetPicture = PictureUtils.CreatePictureRequest(CurrentDefaultPicture.Type.AssetPictureType, null, CurrentDefaultPicture.UniqueId)
                };
                _deletePictureRequests.Add(p);
            }
            CurrentDefaultPicture.ImageSource = null;
            CurrentDefaultPicture.UnsavedFullSizePictureContent = null;
        }

        private async Task CmdOpenGalleryPictureAsync(PictureModel pm)
        {
            _pictureDetailParams = new PictureDetailParameters
            {
                Asset = _parameters.Asset,
                PictureModel = pm,
                RequestedPictureType = CurrentDefaultPicture.PictureInfos.Type,
                ButtonsEnabled = true
            };

            await Navigation.GoPageAsync<IPictureDetailPage>(_pictureDetailParams);
        }

        /// <summary>
        /// Called by TakeOrPickPictureUseCase with the raw image bytes. The progress popup is
        /// hidden only after navigation to the detail page returns.
        /// </summary>
        public async void OnImageLoadSuccess(byte[] imageData)
        {
            await Popup.ShowProgressAsync(null);

            var picture = await CreateNewGalleryImageAsync(imageData);
            await CmdOpenGalleryPictureAsync(picture);

            await Popup.HideProgressAsync();
        }

        #endregion

        #region Private Methods

        private async Task SavePicturesAsync()
        {
            // Reset before the use cases run so their callbacks alone decide the outcome of this
            // save.
            _isSavingFailed = false;
            _isSavingFailedHandled = false;
            await Popup.ShowProgressAsync(null);

            var newOrUpdatedPictures = GetNewOrUpdatedPictures();
            if (newOrUpdatedPictures.Any())
            {
                // Besides building requests, this assigns each model's UniqueId, which the
                // thumbnail save below relies on.
                var addPictureParams = CreateAddPictureRequests(newOrUpdatedPictures);

                if (_parameters.SavePictures)
                {
                    await InvokeAddPictureUseCaseAsync(addPictureParams);
                    // Local thumbnails are written only when the add reported neither a failure
                    // nor a handled failure.
                    if (!_isSavingFailed && !_isSavingFailedHandled)
                    {
                        await SaveThumbnailPicturesInLocalAsync(newOrUpdatedPictures);
                    }
                }
                else
                {
                    // Without saving, the add requests go back to the caller through
                    // UnsavedPicturesResult, and queued deletes are not executed.
                    addPictureParams.Foreach(p => _parameters.UnsavedPicturesResult.Add(p));
                    UpdateAssetImageSources();
                }
            }

            if (_parameters.SavePictures && _deletePictureRequests.Any())
            {
                await InvokeDeletePictureUseCaseAsync(_deletePictureRequests);
            }

            await Popup.HideProgressAsync();

            // GetNewOrUpdatedPictures is re-evaluated here; nothing clears unsaved content during
            // the save, so it yields the same pictures as above.
            bool anyChange = newOrUpdatedPictures.Any() || _deletePictureRequests.Any();
            // Without saving or without changes, the page closes at once. Otherwise the error or
            // success popup closes it, and after a handled failure it stays open.
            if (!_parameters.SavePictures || !anyChange)
            {
                await Navigation.GoBackAsync();
            }
            else if (_parameters.SavePictures)
            {
                if (_isSavingFailed)
                    ShowErrorMessage();
                else if (!_isSavingFailedHandled)
                    ShowSuccessMessage();
            }
        }

        private IEnumerable<AddPictureForAssetUseCase.Parameter> CreateAddPictureRequests(IEnumerable<PictureModel> newOrUpdatedPictures)
        {
            var addPictureRequests = new List<AddPictureForAssetUseCase.Parameter>();
            foreach (var p in newOrUpdatedPictures)
            {
                var addPictureParam =
                    new AddPictureForAssetUseCase.Parameter
                    {
                        Asset = _parameters.Asset,
                        AssetPicture = PictureUtils.CreatePictureRequest(p.Type.AssetPictureType, p.UnsavedFullSizePictureContent),
                        PictureSize = PictureSize.Big
                    };

                // This id ties the later local thumbnail to the uploaded picture and lets a later
                // removal target it.
                p.UniqueId = addPictureParam.AssetPicture.UniqueId; // after creating the picture request we get its uniqueId
                addPictureRequests.Add(addPictureParam);
            }

            return addPictureRequests;
        }

        private async Task SaveThumbnailPicturesInLocalAsync(IEnumerable<PictureModel> newOrUpdatedPictures)
        {
            foreach (var p in newOrUpdatedPictures)
            {
                // Only gallery images created here carry thumbnail content; default pictures
                // replaced through set-as-default hold only full-size content and get no local
                // thumbnail.
                if (p.UnsavedThumbnailPictureContent != null)
                {
                    var savePictureParam = new SavePictureUseCase.Parameter
                    {
                        AssetPicture = PictureUtils.CreatePictureRequest(p.Type.AssetPictureType, p.UnsavedThumbnailPictureContent, p.UniqueId),
                        PictureSize = PictureSize.Small
                    };
                    // Saved one at a time, each awaited before the next.
                    await _savePictureUseCase.ExecuteAsync(savePictureParam);
                }
            }
        }

        private async Task InvokeAddPictureUseCaseAsync(IEnumerable<AddPictureForAssetUseCase.Parameter> addPictureParams)
        {
            await _addPictureForAssetUseCase.ExecuteAsync(addPictureParams, this);
        }

        private async Task InvokeDeletePictureUseCaseAsync(IEnumerable<DeletePictureUseCase.Parameter> deleteRequests)
        {
            await _deletePictureUseCase.ExecuteAsync(deleteRequests, this);
        }

        void AddPictureForAssetUseCase.ICallback.OnPictureAddSuccess()
        {
            // Copies the edited default images into the caller's image set after a successful
            // upload.
            UpdateAssetImageSources();
        }

        void AddPictureForAssetUseCase.ICallback.OnPictureAddFail()
        {
            _isSavingFailed = true;
        }

        void AddPictureForAssetUseCase.ICallback.OnPictureAddFailHandled()
        {
            _isSavingFailedHandled = true;
        }

        void DeletePictureUseCase.ICallback.OnPictureDeletionSuccess()
        {
            UpdateAssetImageSources();
        }

        void DeletePictureUseCase.ICallback.OnPictureDeletionFail()
        {
            _isSavingFailed = true;
        }

        void DeletePictureUseCase.ICallback.OnPictureDeletionFailHandled()
        {
            _isSavingFailedHandled = true;
        }

        private void UpdateAssetImageSources()
        {
            // The caller's image set gets the first default picture of each type; a removed
            // picture has a null ImageSource, so null is copied.
            if (DefaultPictures.Any(p => p.Type.AssetPictureType == AssetPictureType.Asset))
            {
                _parameters.AssetImageSet.AssetImageSource = DefaultPictures.First(p => p.Type.AssetPictureType == AssetPictureType.Asset).ImageSource;
            }
            if (DefaultPictures.Any(p => p.Type.AssetPictureType == AssetPictureType.Nameplate))
            {
                _parameters.AssetImageSet.NameplateImageSource = DefaultPictures.First(p => p.Type.AssetPictureType == AssetPictureType.Nameplate).ImageSource;
            }
        }

        private async Task<PictureModel> CreateNewGalleryImageAsync(byte[] imageData)
        {
            // The thumbnail is cropped to the attachment picture dimensions, while the full-size
            // bytes are kept as they are for upload.
            var thumbnailData = await CropPictureAsync(imageData, PictureConstants.AttachmentPicture);
            var pm = new PictureModel(PictureConstants.AttachmentPicture, _parameters.AssetTypeId, null)
            {
                UnsavedFullSizePictureContent = imageData,
                UnsavedThumbnailPictureContent = thumbnailData,
                ImageSource = ImageSource.FromStream(() => new MemoryStream(thumbnailData))
            };

            // Inserted at index 0 so the newest picture comes first, matching saved attachments
            // ordered by descending timestamp.
            GalleryPictures.Insert(0, pm);
            return pm;
        }

        private void TakeActionForGalleryImage()
        {
            // If both flags are set, set-as-default wins and the picture is not deleted.
            if (_pictureDetailParams.ShouldBeSetAsDefault)
            {
                SetPictureAsDefault();
            }
            else if (_pictureDetailParams.ShouldBeDeleted)
            {
                DeleteGalleryPicture();
            }
        }

        /// <summary>
        /// Content is taken from unsaved bytes first, then confirmed bytes, and otherwise fetched
        /// by UniqueId at the user's preferred size.
        /// </summary>
        private async void SetPictureAsDefault()
        {
            // Captured before any await so the picture that was current when the action began
            // receives the content, even if the selection changes meanwhile.
            var currentDefaultPicture = CurrentDefaultPicture;
            byte[] pictureContent;
            if (_pictureDetailParams.PictureModel.UnsavedFullSizePictureContent != null)
            {
                pictureContent = _pictureDetailParams.PictureModel.UnsavedFullSizePictureContent;
            }
            else if (_pictureDetailParams.PictureModel.ConfirmedFullSizePictureContent != null)
            {
                pictureContent = _pictureDetailParams.PictureModel.ConfirmedFullSizePictureContent;
            }
            else
            {
                var uniqueID = _pictureDetailParams.PictureModel.UniqueId;
                var pictureSize = await _userProfileRepository.GetPreferredPictureSizeAsync();
                pictureContent = await PictureUtils.GetPictureBytesAsync(_parameters.Asset, uniqueID, pictureSize);
            }

            await UpdateCurrentPictureAsync(currentDefaultPicture, pictureContent);
            // Cleared even when no content was obtained, so the action is not retried on the next
            // OnStart.
            _pictureDetailParams = null;
        }

        private async Task UpdateCurrentPictureAsync(PictureModel currentDefaultPicture, byte[] pictureContent)
        {
            // Null content, for example from a failed fetch, leaves the default picture unchanged.
            if (pictureContent != null)
            {
                var croppedPictureData = await CropPictureAsync(pictureContent, currentDefaultPicture.PictureInfos);
                // Stored as unsaved full-size content so the replacement counts as a change and is
                // uploaded on Done.
                currentDefaultPicture.UnsavedFullSizePictureContent = croppedPictureData;
                currentDefaultPicture.ImageSource = ImageSource.FromStream(() => new MemoryStream(croppedPictureData));
            }
        }

        private void DeleteGalleryPicture()
        {
            var pm = _pictureDetailParams.PictureModel;

            // With no content at all, the picture exists only on the asset, so a delete is queued.
            // With confirmed content, it came from UnsavedPicturesResult, so it is dropped from
            // that list instead. A picture with only unsaved content is new in this session and is
            // just removed from the gallery.
            if (pm.UnsavedFullSizePictureContent == null && pm.ConfirmedFullSizePictureContent == null)
            {
                var p = new DeletePictureUseCase.Parameter
                {
                    Asset = _pictureDetailParams.Asset,
                    AssetPicture = PictureUtils.CreatePictureRequest(pm.Type.AssetPictureType, null, pm.UniqueId)
                };
                _deletePictureRequests.Add(p);
            }
            else if (pm.ConfirmedFullSizePictureContent != null)
            {
                _parameters.UnsavedPicturesResult.Remove(r => r.AssetPicture.UniqueId == pm.UniqueId);
            }

            GalleryPictures.Remove(pm);
            _pictureDetailParams = null;
        }

        private void InitDefaultPictures()
        {
            // Both gives the asset picture first, then the nameplate picture. First() below throws
            // if neither branch adds an entry.
            var isBoth = _parameters.RequestedPictureTypes == RequestedPictureTypes.Both;
            if (isBoth || _parameters.RequestedPictureTypes == RequestedPictureTypes.Asset)
            {
                var assetPicture = _parameters.Asset?.AssetPictures?.FirstOrDefault(p => p.PictureType == AssetPictureType.Asset);
                // UniqueId is null when the asset has no picture of this type. The `as` cast turns
                // any non-ImageSource value into null, which LoadPictures then loads.
                DefaultPictures.Add(new PictureModel(PictureConstants.AssetPicture, _parameters.AssetTypeId, assetPicture?.UniqueId)
                {
                    Title = Localization.GetString("Text_AssetImage"),
                    ImageSource = _parameters.AssetImageSet.AssetImageSource as ImageSource
                });
            }
            if (isBoth || _parameters.RequestedPictureTypes == RequestedPictureTypes.Nameplate)
            {
                var nameplatePicture = _parameters.Asset?.AssetPictures?.FirstOrDefault(p => p.PictureType == AssetPictureType.Nameplate);
                DefaultPictures.Add(new PictureModel(PictureConstants.NameplatePicture, _parameters.AssetTypeId, nameplatePicture?.UniqueId)
                {
                    Title = Localization.GetString("Text_NameplateImage"),
                    ImageSource = _parameters.AssetImageSet.NameplateImageSource as ImageSource
                });
            }

            CurrentDefaultPicture = DefaultPictures.First();
        }

        private void InitGalleryPictures()
        {
            // Attachments left unsaved by an earlier visit are listed first, decoded from base64
            // into confirmed content; saved attachments follow, newest first.
            var unsavedPictures =
                _parameters.UnsavedPicturesResult?.Where(p => p.AssetPicture.PictureType == AssetPictureType.Attachment);
            if (unsavedPictures != null)
            {
                foreach (var p in unsavedPictures)
                {
                    GalleryPictures.Add(new PictureModel(PictureConstants.AttachmentPicture, _parameters.AssetTypeId, p.AssetPicture.UniqueId)
                    {
                        ConfirmedFullSizePictureContent = Convert.FromBase64String(p.AssetPicture.FileContent)
                    });
                }
            }
            var savedPictures = _parameters.Asset?.AssetPictures?
                .Where(p => p.PictureType == AssetPictureType.Attachment)?
                .OrderByDescending(p => p.Timestamp);

            if (savedPictures != null)
            {
                foreach (var p in savedPictures)
                {
                    GalleryPictures.Add(new PictureModel(PictureConstants.AttachmentPicture, _parameters.AssetTypeId, p.UniqueId));
                }
            }
        }

        private void LoadPictures()
        {
            if (_parameters.Asset != null)
            {
                // The async lambdas are started and not awaited, so this method returns before the
                // images arrive and each entry fills in as its load completes. A null result marks
                // the entry as failed.
                DefaultPictures.Where(p => p.ImageSource == null).Foreach(async p =>
                {
                       if (p.Type.AssetPictureType == AssetPictureType.Asset)
                    {
                        p.ImageSource = await PictureUtils.GetAssetImageAsync(_parameters.Asset);
                        p.IsLoadingFailed = p.ImageSource == null;
                        // Written back so the caller's image set holds the loaded image as well.
                        _parameters.AssetImageSet.AssetImageSource = p.ImageSource;
                    }
                    else if (p.Type.AssetPictureType == AssetPictureType.Nameplate)
                    {
                        p.ImageSource = await PictureUtils.GetNameplateImageAsync(_parameters.Asset);
                        p.IsLoadingFailed = p.ImageSource == null;
                        _parameters.AssetImageSet.NameplateImageSource = p.ImageSource;
                    }
                });
            }
            GalleryPictures.Where(p => p.ImageSource == null).Foreach(async p =>
            {
                // Entries without local bytes are fetched from the asset by id at small size;
                // entries with confirmed bytes are cropped locally into a thumbnail.
                if (p.ConfirmedFullSizePictureContent == null)
                {
                    p.ImageSource = await PictureUtils.GetImageByIdAsync(_parameters.Asset, p.UniqueId, PictureSize.Small);
                    p.IsLoadingFailed = p.ImageSource == null;
                }
                else
                {
                    var thumbnailPictureData = await CropPictureAsync(p.ConfirmedFullSizePictureContent, PictureConstants.AttachmentPicture);
                    p.ImageSource = ImageSource.FromStream(() => new MemoryStream(thumbnailPictureData));
                }
            });
        }

        private IEnumerable<PictureModel> GetNewOrUpdatedPictures()
        {
            // Lazy: the query runs again each time it is enumerated and lists default pictures
            // before gallery pictures.
            return DefaultPictures.Where(p => p.UnsavedFullSizePictureContent != null)
                .Concat(GalleryPictures.Where(p => p.UnsavedFullSizePictureContent != null));
        }

        private async Task<byte[]> CropPictureAsync(byte[] imageData, PictureInformations pictureInfo)
        {
            // Crops to the width and height from the given picture information.
            var pictureContent = await PictureUtils.CropPictureAsync(imageData, pictureInfo.Width, pictureInfo.Height);

            return pictureContent;
        }

        private async void ShowSuccessMessage()
        {
            // The popup hides itself and then navigates back; GoBackAsync is not awaited.
            await Popup.ShowMessageAndAutoHideAsync(null, Localization.GetString("Text_UpdatePictureSuccess"), r =>
            {
                Navigation.GoBackAsync();
            });
        }

        private async void ShowErrorMessage()
        {
            await Popup.ShowMessageAsync(null, Localization.GetString("Text_UpdatePictureError"), null, null, r =>
            {
                Navigation.GoBackAsync();
            });
        }

        private async void ShowCancelMessage()
        {
            await Popup.ShowMessageAsync(null, Localization.GetString("Text_CalncePictureConfirmation"),
                Localization.GetString("Text_Cancel"), Localization.GetString("Text_Ok"), r =>
                {
                    // Only OK leaves the page, discarding pending edits and queued deletes; any
                    // other result keeps the user on the page.
                    if (r == DialogResult.Ok)
                        Navigation.GoBackAsync();
                });
        }

        #endregion
    }
}
