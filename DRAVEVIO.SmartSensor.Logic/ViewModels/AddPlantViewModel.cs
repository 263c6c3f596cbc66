/*
 * Drives a form for adding a plant. On creation it fills the industry and country dropdowns from
 * cached package data, then geocodes the device's current position to prefill the form, leaving
 * the page with an error if no usable position is found. The done command checks the required
 * fields and maps the form into a PlantResponse with a fresh GUID and the session's organization
 * ID. It then hands the PlantResponse to the add-plant use case, which reports back through the
 * ICallback methods. On success, the new ID is written into the navigation parameters object
 * before the page goes back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class AddPlantViewModel : PageBaseViewModel, AddPlantUseCase.ICallback
    {
        private readonly AddPlantUseCase _addPlantUseCase;
        private readonly PackageDropRepository _packageDropRepo;
        /// <summary>
        /// Taken from the navigation data in OnCreate; it is the caller's own instance, so the ID
        /// written on success is visible to the caller.
        /// </summary>
        private AddPlantParameters _parameters;

        public AddPlantViewModel(AddPlantUseCase addPlantUseCase, PackageDropRepository packageDropRepository) : base(false)
        {
            _addPlantUseCase = addPlantUseCase;
            _packageDropRepo = packageDropRepository;
            Plant = new PlantLocationModel();
            CreateCommand(CmdDoneAsync);
        }

        /// <summary>
        /// The dropdowns must load first, because InitLocationAsync looks up the detected country
        /// in Countries; reversing the order would leave Country unset.
        /// </summary>
        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            _parameters = navigationData as AddPlantParameters;
            await InitDropdownSourcesAsync();
            await InitLocationAsync();
        }

        private async Task CmdDoneAsync()
        {
            if (CheckInputsValidty())
            {
                var plant = new PlantResponse();

                plant.Address = Plant.Address;
                plant.City = Plant.City;
                plant.CountryCode = Plant.Country.UniqueId;
                plant.Country = Plant.Country.Label;
                plant.IndustryTypeName = Plant.Industry.Label;
                plant.IndustryTypeID = Plant.Industry.Id;
                plant.LocationLatitude = Plant.LocationLatitude;
                plant.LocationLongitude = Plant.LocationLongitude;
                // Falls back to 0 when there is no session or auth session.
                plant.OrganizationID = SessionStore?.AuthSession?.OrganizationID ?? 0;
                plant.PinNumber = Plant.ZipCode;
                plant.PlantName = Plant.Name;
                // A new GUID is created on every valid submission, so pressing Done twice produces
                // two distinct plant IDs.
                plant.UniqueID = Guid.NewGuid().ToString();
                await _addPlantUseCase.ExecuteAsync(plant, this);
            }
            else
            {
                // The page stays open so the user can complete the missing fields.
                await Popup.ShowMessageAsync(Localization.GetString("Dialog_Complete_All_Fields"), true, false);
            }
        }

        private async Task InitDropdownSourcesAsync()
        {
            var packageDrops = await _packageDropRepo.GetAllAsync();

            // Only the first package drop is used. A null or empty result, or missing lists,
            // leaves the dropdown null.
            Industries = packageDrops?.FirstOrDefault()?.IndustryTypes?.Select(x =>
                new MenuItemModel(x.IndustryTypeName, x.IndustryTypeID, MenuItemType.AddPlantDropdownItem)).ToList();

            // Countries are sorted alphabetically by name before they are wrapped as menu items.
            Countries = packageDrops?.FirstOrDefault()?.Countries?.OrderBy(x => x.CountryName)?.Select(x =>
                new MenuItemModel(x.CountryName, x.CountryCode, MenuItemType.AddPlantDropdownItem)).ToList();
        }

        private async Task InitLocationAsync()
        {
            try
            {
                // The finally block hides this indicator on every path, including errors.
                await Popup.ShowProgressAsync();

                var address = await LocationUtils.GetCurrentPositionAddressAsync();

                if (address != null)
                {
                    Plant.Address = GetAddressString(address);
                    // SubAdminArea is used when the geocoder gives no locality.
                    Plant.City = address.Locality ?? address.SubAdminArea;
                    // Stays null when Countries is null or no entry matches the country code, so
                    // validation fails until the user picks a country.
                    Plant.Country = Countries?.FirstOrDefault(c => c.UniqueId == address.CountryCode);
                    Plant.ZipCode = address.PostalCode;
                    // The invariant culture always uses a dot as the decimal separator, for
                    // example "48.137" rather than "48,137" under a German culture.
                    Plant.LocationLatitude = address.Latitude.ToString(CultureInfo.InvariantCulture);
                    Plant.LocationLongitude = address.Longitude.ToString(CultureInfo.InvariantCulture);
                }

                // couldn't fully determine the users' location -> show error and exit page
                if (address == null || address.Latitude == 0 || address.Longitude == 0)
                {
                    // A latitude or longitude of exactly 0 counts as unresolved, even though the
                    // fields above were already filled.
                    ShowErrorPopupAndGoBack();
                }
            }
            catch (Exception e)
            {
                // Any failure during geocoding is logged and then handled like a missing location.
                Logger.Log(e.ToString());
                ShowErrorPopupAndGoBack();
            }
            finally
            {
                await Popup.HideProgressAsync();
            }
        }

        /// <summary>
        /// Callers do not await this method, so HideProgressAsync in the finally block can run
        /// while this message is still pending.
        /// </summary>
        private async void ShowErrorPopupAndGoBack()
        {
            await Popup.ShowMessageAsync(
                Localization.GetString("Text_Error"),
                Localization.GetString("Text_LocationError"),
                dismissable: true);
            await Navigation.GoBackAsync();
        }

        /// <summary>
        /// Latitude and longitude are not checked here. A string of only spaces passes, because
        /// only null or empty strings are rejected.
        /// </summary>
        private bool CheckInputsValidty()
        {
            return !string.IsNullOrEmpty(Plant.ZipCode)
                   && !string.IsNullOrEmpty(Plant.Name)
                   && !string.IsNullOrEmpty(Plant.City)
                   && !string.IsNullOrEmpty(Plant.Address)
                   && Plant.Industry != null
                   && Plant.Country != null;
        }

        /// <summary>
        /// Joins the non-null parts with ", ", so street "Main St" and number "12" give "Main St,
        /// 12". If all parts are null the result is an empty string, and empty but non-null parts
        /// are still included.
        /// </summary>
        private string GetAddressString(Plugin.Geolocator.Abstractions.Address address)
        {
            var addressParts = new List<string>();

            if (address.Thoroughfare != null)
                addressParts.Add(address.Thoroughfare);

            if (address.SubThoroughfare != null)
                addressParts.Add(address.SubThoroughfare);

            if (address.SubLocality != null)
                addressParts.Add(address.SubLocality);

            return string.Join(", ", addressParts);
        }

        public async void OnAddPlantSuccess(string uniqueId)
        {
            // The ID is written before navigating back, so the caller can read it when the page
            // returns.
            _parameters.AddedPlantUniqueId = uniqueId;
            await Navigation.GoBackAsync();
        }

        public async void OnAddPlantError(string error)
        {
            // Shows the error text from the use case with an OK button. The page stays open so the
            // user can try again.
            await Popup.ShowMessageAsync(
                Localization.GetString("Text_Error"),
                error,
                null,
                Localization.GetString("Button_OK"),
                dismissable: true);
        }

        /// <summary>
        /// Created once in the constructor; the location setup and user input change its fields in
        /// place.
        /// </summary>
        public PlantLocationModel Plant
        {
            get => Get<PlantLocationModel>();
            set => Set(value);
        }

        public IEnumerable<IMenuItemModel> Industries
        {
            get => Get<IEnumerable<IMenuItemModel>>();
            set => Set(value);
        }

        public IEnumerable<IMenuItemModel> Countries
        {
            get => Get<IEnumerable<IMenuItemModel>>();
            set => Set(value);
        }
    }
}
