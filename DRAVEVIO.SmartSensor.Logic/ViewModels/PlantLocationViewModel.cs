/*
 * Loads the organization's plants and all assets, each with health data, from the API when the
 * page is created, and shows only plants whose latitude and longitude are both nonzero. Running
 * the command with a plant ID opens a map popup with that plant's assets, and picking an asset
 * there opens its dashboard. A handler on the asset repository's Modified event records removals,
 * so the asset list is reloaded on the next OnStart. Both loads do nothing when there is no auth
 * session.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class PlantLocationViewModel : PageBaseViewModel
    {
        private readonly AssetRepository _assetRepo;
        /// <summary>
        /// Assets of every plant, filled by UpdateAssetListAsync and filtered per plant in
        /// CmdShowPlantAssetsAsync; stays null until a load succeeds.
        /// </summary>
        private IList<AssetWithHealthResponse> _allAssets;

        /// <summary>
        /// Set by the repository handler, then read and cleared in OnStart.
        /// </summary>
        private bool _isAssetDeleted = false;

        public PlantLocationViewModel(AssetRepository assetRepository)
            : base(false)
        {
            _assetRepo = assetRepository;

            // use command without checking can execute to avoid unnecessary checks while the list is showing
            CreateCommand<int>(CmdShowPlantAssetsAsync, null, false);
        }

        #region Getter and setter

        public IEnumerable<PlantWithHealthResponse> PlantList
        {
            get => Get<IEnumerable<PlantWithHealthResponse>>();
            set => Set(value);
        }

        #endregion

        #region Lifecycle overrides

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // Paired with the unsubscribe in OnDestroy; without it the repository's event would
            // keep this view model referenced after the page is gone.
            _assetRepo.Modified += OnAssetRepositoryModified;

            await Popup.ShowProgressAsync();

            // Assets load before plants, so _allAssets is filled by the time the plant list
            // appears and a plant can be tapped.
            await UpdateAssetListAsync();

            await InitializePlantListAsync();

            await Popup.HideProgressAsync();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            _assetRepo.Modified -= OnAssetRepositoryModified;
        }

        public override async void OnStart()
        {
            base.OnStart();

            // Only a removal triggers a reload. The flag is cleared first, so a later OnStart
            // reloads only after another removal.
            if (_isAssetDeleted)
            {
                _isAssetDeleted = false;

                await Popup.ShowProgressAsync();
                await UpdateAssetListAsync();
                await Popup.HideProgressAsync();
            }
        }

        #endregion

        #region Repository events

        private void OnAssetRepositoryModified(RepositoryModifyAction action, IEnumerable<AssetExtendedResponse> elements)
        {
            // The flag reflects only the latest modification: any action other than Remove sets it
            // back to false.
            _isAssetDeleted = action == RepositoryModifyAction.Remove;
        }

        #endregion

        #region Private methods

        private async Task InitializePlantListAsync()
        {
            if (SessionStore.AuthSession != null)
            {
                var organizationId = SessionStore.AuthSession.OrganizationID;

                await ApiInvoker.InvokeAsync(Common.Network.Apis.PlantApi.GetPlantListWithHealth(organizationId).OnSuccess((List<PlantWithHealthResponse> plants) =>
                {
                    // ToList evaluates the filter once, so the bound list is not filtered again
                    // each time it is enumerated.
                    PlantList = plants.Where(plant => IsPlantLocationValid(plant)).ToList();
                }));
            }
        }

        private bool IsPlantLocationValid(PlantWithHealthResponse plant)
        {
            // A zero on either axis drops the plant, e.g. latitude "48.2" with longitude "0" is
            // excluded.
            return ParseUtils.ParseDouble(plant.LocationLatitude) != 0 && ParseUtils.ParseDouble(plant.LocationLongitude) != 0;
        }

        /// <summary>
        /// Load list of all assets with their health from the API
        /// </summary>
        private async Task UpdateAssetListAsync()
        {
            if (SessionStore.AuthSession != null)
            {
                var organizationId = SessionStore.AuthSession.OrganizationID;

                await ApiInvoker.InvokeAsync(Common.Network.Apis.AssetApi.GetAssetsWithHealth(organizationId).OnSuccess(assets => _allAssets = assets));
            }
        }

        /// <summary>
        /// Command that shows the assets of a given Plant
        /// </summary>
        private async Task CmdShowPlantAssetsAsync(int plantID)
        {
            // An unknown plantID leaves plant null, and then no popup is shown.
            var plant = PlantList.FirstOrDefault(p => p.PlantID == plantID);
            // If assets were never loaded, plantAssets is null and is passed to the popup as null.
            var plantAssets = _allAssets?.Where(p => p.PlantID == plantID).ToList();

            if (plant != null)
            {
                await Popup.ShowPlantMapPopupAsync(plant, plantAssets, async assetID =>
                {
                    // The popup reports only an ID, so the full asset is read from the local
                    // repository before the dashboard opens on its health-parameter card.
                    var asset = await _assetRepo.GetAssetByIdAsync(assetID);
                    var parameters = new AssetDashboardParameters(asset, DashboardCardType.HealthParameter);
                    await Navigation.GoPageAsync<IAssetDashboardPage>(parameters);
                });
            }
        }

        #endregion
    }
}
