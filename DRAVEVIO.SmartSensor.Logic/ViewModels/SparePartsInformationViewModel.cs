/*
 * Shows the spare parts for the asset whose serial number arrives as navigation data, and filters
 * them by a search text. OnCreate shows progress and awaits RetrieveSparePartsAsync. On success
 * that method sorts the parts, strips bracketed text from their names, fills the unfiltered
 * _sparePartsList and builds the displayed SparePartsList. On failure it shows an error and
 * navigates back. The search command is registered only after loading. It refills the displayed
 * collection from the master list by matching product name or part code.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class SparePartsInformationViewModel : PageBaseViewModel
    {
        /// <summary>
        /// Remains null when the request fails or returns no parts.
        /// </summary>
        public ObservableCollection<SparePartResponse> SparePartsList
        {
            get => Get<ObservableCollection<SparePartResponse>>();
            set => Set(value);
        }

        private string _serialNumber;
        /// <summary>
        /// Unfiltered master copy that every search starts from, so narrowing a search never loses
        /// parts.
        /// </summary>
        private List<SparePartResponse> _sparePartsList;

        public SparePartsInformationViewModel() : base(false)
        {
        }

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            _serialNumber = navigationData as string;
            _sparePartsList = new List<SparePartResponse>();

            await Popup.ShowProgressAsync();
            await RetrieveSparePartsAsync();

            // Created only after retrieval has been awaited, so searching always has the loaded
            // list to filter.
            CreateCommand<string>(CmdSetSearchInput);
        }

        private void CmdSetSearchInput(string searchText)
        {
            // A part matches when its product name or part code contains the text, ignoring case.
            // Null entries and null fields never match.
            var sparePartFilter = _sparePartsList?
                .Where(x => x != null)
                .Where(x => (x.ProductName?.ContainsIgnoreCase(searchText) ?? false)
                         || (x.PartCode?.ContainsIgnoreCase(searchText) ?? false));
            // If nothing was loaded, SparePartsList is null and the search does nothing.
            SparePartsList?.Clear();
            SparePartsList?.AddAll(sparePartFilter);
        }

        private async Task RetrieveSparePartsAsync()
        {
            await ApiInvoker.InvokeAsync(AssetApi.GetAssetSparePartsInfo(_serialNumber)
                .OnSuccess((List<SparePartResponse> response) =>
                {
                    // An empty response leaves the list null rather than creating an empty
                    // collection.
                    if (response.Any())
                    {
                        // Sorting happens before bracketed text is stripped, so order follows the
                        // raw names.
                        response = response.OrderBy(o => o.ProductName).ToList();
                        foreach (var item in response)
                        {
                            // The pattern is greedy and spans from the first '[' to the last ']'.
                            // For example, "Bearing [A] kit [B]" becomes "Bearing ".
                            item.ProductName = item.ProductName == null ? null : Regex.Replace(item.ProductName, @"(\[.*\])", string.Empty);
                            _sparePartsList.Add(item);
                        }

                        SparePartsList = new ObservableCollection<SparePartResponse>();
                        SparePartsList.AddAll(_sparePartsList);
                    }
                })
                .OnFailure(async apiError =>
                {
                    // The only button's callback navigates back, so the page closes after the
                    // error is acknowledged.
                    await Popup.ShowMessageAsync(
                            Localization.GetString("Text_Error"),
                            Localization.GetString("Error_Common"),
                            null,
                            Localization.GetString("Button_OK"),
                            r => Navigation.GoBackAsync());
                }));
            // Runs once InvokeAsync returns, after either the success or the failure handler.
            await Popup.HideProgressAsync();
        }
    }
}
