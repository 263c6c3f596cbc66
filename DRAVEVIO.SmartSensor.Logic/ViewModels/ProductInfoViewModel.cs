/*
 * Shows product information for an asset whose serial number arrives as navigation data. The API
 * returns key/value pairs, and each pair becomes a DashboardDataField with a localized name that
 * is bound through AssetProperties. A missing serial number, a null or empty response, or an API
 * failure each show a "no product info" message. Its OK button, like the overridden back action,
 * returns to the asset list page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

using Microsoft.Extensions.Logging;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// View Model for Asset's Product information tab item.
    /// </summary>
    public class ProductInfoViewModel : PageBaseViewModel
    {
        public ProductInfoViewModel()
            : base(false)
        {
        }

        //
        // Template binding properties
        //

        public IEnumerable<DashboardDataField> AssetProperties
        {
            get => Get<IEnumerable<DashboardDataField>>();
            private set => Set(value);
        }

        #region Life cycle methods overrides

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // A non-string navigation argument makes this cast throw; null passes and goes to the
            // error branch.
            var serialNumber = (string)navigationData;

            if (string.IsNullOrEmpty(serialNumber) == false)
            {
                await Popup.ShowProgressAsync();

                await ApiInvoker.InvokeAsync(AssetApi.GetAssetProductInfo(serialNumber).OnSuccess(async response =>
                {
                    // The progress indicator is hidden in both the success and failure callbacks,
                    // because either one ends the request.
                    await Popup.HideProgressAsync();

                    if (response != null && response.Any())
                    {
                        // Select is lazy, so the projection runs each time AssetProperties is
                        // enumerated. If a key has no translation, its raw text is used, and a
                        // null value shows as "-": key "Weight" with a null value displays as
                        // Weight / -.
                        AssetProperties = response.Select(p => new DashboardDataField
                        {
                            Name = Localization.GetString(p.Key) ?? p.Key,
                            Value = p.Value ?? "-"
                        });
                    }
                    else
                    {
                        await ShowErrorMessageAsync();
                    }
                }).OnFailure(async (ApiError resposnse) =>
                {
                    await Popup.HideProgressAsync();

                    await ShowErrorMessageAsync();
                }));
            }
            else
            {
                await ShowErrorMessageAsync();
            }
        }

        public override async void OnBackRequested()
        {
            Logger.Log("Page OnBackRequested (overridden)", LogLevel.Debug, GetType().Name, nameof(OnBackRequested));

            await Navigation.ReturnPageAsync<IAssetListPage>(true);
        }

        #endregion

        #region Private methods

        private async Task ShowErrorMessageAsync()
        {
            await Popup.ShowMessageAsync(
                Localization.GetString("Title_NoProductInfo"),
                Localization.GetString("Text_NoProductInfo"),
                null,
                Localization.GetString("Button_OK"),
                r => OnBackRequested());
        }

        #endregion
    }
}
