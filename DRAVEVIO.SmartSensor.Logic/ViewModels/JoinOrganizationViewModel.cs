/*
 * Lets the user join or change an organization by typing a request string and choosing how it is
 * used (by name, by email, migrate or skip), then passes that choice to JoinOrganizationUseCase.
 * OnCreate reads a bool navigation flag that decides whether back navigation is allowed and which
 * title is shown. It also loads previously used organizations from the local history repository as
 * an alphabetical list. A back request without a current organization asks whether to proceed or
 * exit the app, and the help command opens the wizard page.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class JoinOrganizationViewModel : PageBaseViewModel
    {
        private readonly OrganizationHistoryRepository _organizationHistoryRepo;
        private readonly JoinOrganizationUseCase _joinOrganizationUseCase;
        private bool _navigateFromMainMenu;
        /// <summary>
        /// Starts as JoinViaName in the constructor and is overwritten by the four selection
        /// commands; CmdDoneAsync sends whichever was selected last.
        /// </summary>
        private JoinOrganizationType _joinOrganizationType;

        // **********************************
        // Construction
        // **********************************

        public JoinOrganizationViewModel(JoinOrganizationUseCase joinOrganizationUseCase, OrganizationHistoryRepository organizationHistoryRepository) : base(false)
        {
            _joinOrganizationUseCase = joinOrganizationUseCase;
            _organizationHistoryRepo = organizationHistoryRepository;
            _joinOrganizationType = JoinOrganizationType.JoinViaName;

            CreateCommand(CmdDoneAsync);
            // The selection commands only change a field and are created with doNotLock: true,
            // while the done and help commands use the default.
            CreateCommand(CmdSelectViaName, doNotLock: true);
            CreateCommand(CmdSelectViaEmail, doNotLock: true);
            CreateCommand(CmdSelectMigrate, doNotLock: true);
            CreateCommand(CmdSelectSkip, doNotLock: true);
            CreateCommand(CmdGoHelpAsync);
        }

        // **********************************
        // PageBaseViewModel
        // **********************************

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            // Any navigation data that is not a bool, including null, counts as false, so the page
            // behaves as a first join with back disabled; LoginViewModel.End passes false
            // explicitly.
            _navigateFromMainMenu = navigationData as bool? ?? false;
            AllowBack = _navigateFromMainMenu;
            IsPrivateOrganization = SessionStore.AuthSession.IsPrivateOrganization;
            NavigationBarTitle = AllowBack ? Localization.GetString("Title_ChangeOrganization") : Localization.GetString("Title_JoinNewOrganization");

            IEnumerable<UserOrganizationResponse> localOrganizations = await _organizationHistoryRepo.GetAllAsync();

            // If the repository returns null, OrganizationHistory becomes null rather than empty.
            // Duplicates are removed using the response type's own equality, and an organization
            // without an ID is listed with 0.
            OrganizationHistory = localOrganizations?.Distinct().OrderBy(p => p.OrganizationName)
                .Select(p => new MenuItemModel(p.OrganizationName, p.OrganizationID.GetValueOrDefault(), MenuItemType.Text,
                        null, true, true, false, null));
        }

        public override void OnBackRequested()
        {
            // Without a session there is no organization to check, so the back request is ignored.
            if (SessionStore.AuthSession == null)
            {
                return;
            }

            // With no organization yet, going back would leave the user without one, so a dialog
            // offers to proceed or exit instead.
            if (!SessionStore.AuthSession.OrganizationID.HasValue)
            {
                LeaveJoinOrganizationPageDialog();
            }
            else
            {
                // The navigation task is not awaited, so OnBackRequested returns before the page
                // change completes.
                Navigation.GoBackAsync();
            }
        }

        // **********************************
        // Commands
        // **********************************

        private async Task CmdDoneAsync()
        {
            await _joinOrganizationUseCase.ExecuteAsync(new JoinOrganizationUseCase.Parameter
            {
                IsFromWizard = false,
                JoinType = _joinOrganizationType,
                RequestString = OrganizationName
            });
        }

        private async Task CmdGoHelpAsync()
        {
            // The current title is passed as navigation data, and the wizard uses it as its own
            // title.
            await Navigation.GoPageAsync<IJoinOrganizationWizardPage>(NavigationBarTitle);
        }

        private void CmdSelectViaName()
        {
            _joinOrganizationType = JoinOrganizationType.JoinViaName;
        }

        private void CmdSelectViaEmail()
        {
            _joinOrganizationType = JoinOrganizationType.JoinViaMail;
        }

        private void CmdSelectMigrate()
        {
            _joinOrganizationType = JoinOrganizationType.Migrate;
        }

        private void CmdSelectSkip() { _joinOrganizationType = JoinOrganizationType.Skip; }

        // **********************************
        // Popup handling
        // **********************************

        private async void LeaveJoinOrganizationPageDialog()
        {
            // Only Cancel, the Exit button, closes the app; any other result keeps the user on
            // this page.
            await Popup.ShowMessageAsync(null, Localization.GetString("Text_NoOrganization"),
                Localization.GetString("Text_Proceed"), Localization.GetString("Text_Exit"),
                r => { if (r == Contracts.DialogResult.Cancel) Navigation.ExitApp(); });
        }

        // **********************************
        // Properties
        // **********************************

        public string OrganizationName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public IEnumerable<IMenuItemModel> OrganizationHistory
        {
            get { return Get<IEnumerable<IMenuItemModel>>(); }
            set { Set(value); }
        }

        public bool AllowBack
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool IsPrivateOrganization
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public string NavigationBarTitle
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }
}
