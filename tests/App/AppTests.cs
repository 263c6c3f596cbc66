using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Tests.SensorScreens;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.App
{
    /// <summary>
    /// Classes in this collection run one at a time and never beside another collection, because
    /// they change the process environment and the shared BLE simulation.
    /// </summary>
    [CollectionDefinition(nameof(AppTests), DisableParallelization = true)]
    public class AppCollection
    {
    }

    /// <summary>
    /// The app from its start, through App, the navigation and the popups, against the cloud replacement.
    /// </summary>
    [Collection(nameof(AppTests))]
    public class AppTests : SensorScreenHost
    {
        [Fact]
        public void A_user_starts_the_app_signs_in_joins_an_organization_sees_the_assets_uses_the_menu_skips_back_to_a_private_organization_and_logs_out()
        {
            Start();

            // Sign-in is offered only after the first-start popups and the tutorial are answered
            // in this order.
            Answer("End user license agreement", "Accept");
            Answer("Language", "1");
            Answer("Jurisdiction", "No");
            Page<ITutorialPage>().Commands["Done"].Execute(null);
            Page<ILoginPage>().Commands["Login"].Execute(null);
            Shown("Synchronisation finished");
            Page<IAssetListPage>();

            Navigation.ShowNavigationMenu();
            Navigation.NavigationMenu.Commands["GoJoinOrganization"].Execute(null);
            var join = (JoinOrganizationViewModel)Page<IJoinOrganizationPage>();
            join.OrganizationName = "Acme";
            join.Commands["Done"].Execute(null);
            // Joining a name that doesn't exist yet creates that organization, so three popups
            // come before the switch.
            Answer("Beware", "1");
            Answer("Acme not found", "1");
            Answer("Acme created", "1");
            var session = DependencyManager.Resolve<ISessionStore>();
            // The organization switch completes asynchronously after the popups close.
            Until(() => session.AuthSession?.OrganizationName == "Acme");
            Shown("Synchronisation finished");
            var list = (AssetListViewModel)Page<IAssetListPage>();
            // A newly created organization starts without assets.
            Assert.DoesNotContain(list.Assets, a => a.AssetName == "Pump 7");

            PostAsset("Pump 7", session.AuthSession.OrganizationID.Value);
            list.Commands["Sync"].Execute(null);
            Shown("Synchronisation finished");
            Until(() => list.Assets.Any(a => a.AssetName == "Pump 7"));
            PostAsset("Pump 8", session.AuthSession.OrganizationID.Value);
            list.Commands["Sync"].Execute(null);
            Shown("Synchronisation finished");
            Until(() => list.Assets.Any(a => a.AssetName == "Pump 8"));
            Assert.Single(list.Assets, a => a.AssetName == "Pump 7"); // a later sync reloads the list: each asset once

            // Each menu page must go back to the asset list before the menu can be opened again.
            foreach (var (command, page) in new[] { ("GoSettings", typeof(ISettingsPage)), ("GoAbout", typeof(IAboutPage)), ("GoHelp", typeof(IHelpPage)) })
            {
                Navigation.ShowNavigationMenu();
                Navigation.NavigationMenu.Commands[command].Execute(null);
                Until(() => Navigation.CurrentPage == page);
                Navigation.RequestBack();
                Page<IAssetListPage>();
            }

            Navigation.ShowNavigationMenu();
            Navigation.NavigationMenu.Commands["GoJoinOrganization"].Execute(null);
            join = (JoinOrganizationViewModel)Page<IJoinOrganizationPage>();
            // Skipping joins no organization, so the user falls back to a private one rather than
            // Acme.
            join.Commands["SelectSkip"].Execute(null);
            join.Commands["Done"].Execute(null);
            Answer("Beware", "1");
            Until(() => session.AuthSession.IsPrivateOrganization && session.AuthSession.OrganizationName != "Acme");
            Page<IAssetListPage>();

            Navigation.ShowNavigationMenu();
            Navigation.NavigationMenu.Commands["Logout"].Execute(null);
            Answer("Log out", "Yes");
            Page<ILoginPage>();
            // Logging out clears the stored session.
            Assert.Null(session.AuthSession);
        }

        private DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels.IPageViewModel Page<TPage>()
        {
            // A page counts as reached only once no popup covers it, so callers can act on its
            // view model straight away.
            Until(() => Navigation.CurrentPage == typeof(TPage) && !Popups.OpenPopups.Any());
            return Navigation.CurrentViewModel;
        }
    }
}
