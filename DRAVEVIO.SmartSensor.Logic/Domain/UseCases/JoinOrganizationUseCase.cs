/*
 * Moves the signed-in user into an organization in one of several ways: creating one, joining by
 * name or by email, converting the current private organization, or switching to a private one.
 * ExecuteAsync checks the Parameter and then picks a private handler. Each handler goes through
 * GetConfirmation, which may ask the user in a dialog, shows progress and then sends one request
 * through IApiInvoker. Success copies the returned organization into the session store and ends on
 * the asset list page as root. Failure hides progress and turns the error code into a localized
 * message.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class JoinOrganizationUseCase : IUseCase<JoinOrganizationUseCase.Parameter>
    {
        /// <summary>
        /// Receives each organization returned by a successful create, join or migrate request
        /// through OnSuccess; the skip path never writes here.
        /// </summary>
        private readonly OrganizationHistoryRepository _organizationHistoryRepo;

        private readonly IApiInvoker _apiInvoker;
        private readonly INavigationManager _navigation;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        /// <summary>
        /// Its AuthSession decides whether a confirmation is asked at all and which text it shows,
        /// and it is overwritten by SaveNewOrganizationData after every success.
        /// </summary>
        private readonly ISessionStore _sessionStore;

        //This is set at ExecuteAsync beginning
        private Parameter _input;

        public JoinOrganizationUseCase(
            IApiInvoker apiInvoker,
            INavigationManager navigation, 
            IPopupManager popup, 
            ILocalization localization,
            ISessionStore sessionStore,
            OrganizationHistoryRepository organizationHistoryRepository)
        {
            _apiInvoker = apiInvoker;
            _navigation = navigation;
            _popup = popup;
            _localization = localization;
            _sessionStore = sessionStore;
            _organizationHistoryRepo = organizationHistoryRepository;
        }

        /// <summary>
        /// Only the default branch is awaited. Every other branch starts async void work through
        /// GetConfirmation, so the returned task completes before the dialog is answered or the
        /// request finishes.
        /// </summary>
        public async Task ExecuteAsync(Parameter input)
        {
            _input = input;

            // When validation fails, the failing check has already shown its own message, so
            // nothing else happens here.
            if (CheckRequiredFields())
            {
                switch (input.JoinType)
                {
                    case JoinOrganizationType.CreateNew:
                        // Creating a new organization from the wizard while the session is in a
                        // private organization sends the convert request instead. The user then
                        // sees the migration text rather than the leaving text.
                        if (_input.IsFromWizard && _sessionStore.AuthSession.IsPrivateOrganization)
                            MigratePrivateOrganization(input.RequestString);
                        else
                            CreateNewOrganization(input.RequestString, true);
                        break;

                    case JoinOrganizationType.JoinViaName:
                        JoinOrganizationViaName(input.RequestString, input.IsFromWizard);
                        break;

                    case JoinOrganizationType.JoinViaMail:
                        JoinOrganizationViaEmail(input.RequestString);
                        break;

                    case JoinOrganizationType.Migrate:
                        MigratePrivateOrganization(input.RequestString);
                        break;

                    case JoinOrganizationType.Skip:
                        SkipJoiningAnOrganization();
                        break;

                    // RequestMoreInfo passes CheckRequiredFields without a request string and
                    // reaches this branch, so it only navigates back.
                    default:
                        await _navigation.GoBackAsync();
                        break;
                }
            }
        }

        /// <summary>
        /// Does nothing; requests and dialogs that are already running are not cancelled.
        /// </summary>
        public void Stop()
        {
        }

        /// <summary>
        /// Values are compared against the API error code cast to int. Two pairs share a value (409
        /// and 412), so which constant applies depends on the request that failed; the create and
        /// migrate paths test OrganizationAlreadyExist before OrganizationNotPrivate.
        /// </summary>
        private static class Errors
        {
            public const int OrganizationDoesNotExist = 406;
            public const int OrganizationAlreadyExist = 409;
            public const int AdminCannotJoinPrivate = 409;
            public const int OrganizationNotPrivate = 412;
            public const int InvalidEmailAddress = 412;

        }

        /// <summary>
        /// Of all the failure codes, only 406 is handled apart from the server message. The wizard
        /// gets a plain not-found message, while other callers are offered to create the
        /// organization under the same name.
        /// </summary>
        private void JoinOrganizationViaName(string organizationName, bool isFromWizard)
        {
            GetConfirmation(async () =>
            {
                var request = new UserOrganizationRequest
                {
                    OrganizationName = organizationName,
                };

                await _apiInvoker.InvokeAsync<UserOrganizationResponse>(
                    UserApi.JoinOrganizationViaName(request)
                        .OnSuccess(organization => OnSuccess(organization))
                        .OnFailure(async apiError =>
                        {
                            // Progress was shown by GetConfirmation before the request, so every
                            // failure path hides it before any dialog appears.
                            await _popup.HideProgressAsync();

                            if ((int)apiError.ErrorCode == Errors.OrganizationDoesNotExist)
                            {
                                if (isFromWizard)
                                    ShowOrganizationNotFoundDialog();
                                else
                                    ShowOrganizationNotFoundAndTryCreatingDialog(organizationName);

                                return;
                            }

                            await _popup.ShowMessageAsync(apiError.Message);
                        })
                );
            });
        }

        private void JoinOrganizationViaEmail(string email)
        {
            GetConfirmation(async () =>
            {
                var request = new UserOrganizationReferenceRequest
                {
                    EmailAddress = email
                };

                await _apiInvoker.InvokeAsync<UserOrganizationResponse>(
                    UserApi.JoinOrganizationViaEmail(request)
                        .OnSuccess(organization => OnSuccess(organization))
                        .OnFailure(async apiError =>
                        {
                            await _popup.HideProgressAsync();

                            // A 412 here is read as the email not belonging to any organization
                            // the user can join and gets its own message; any other code shows the
                            // server text.
                            if ((int)apiError.ErrorCode == Errors.InvalidEmailAddress)
                            {
                                ShowInvalidEmailAddressDialog();
                                return;
                            }

                            await _popup.ShowMessageAsync(apiError.Message);
                        })
                );
            });
        }

        /// <param name="askConfirmation">If true, shows confirmation dialog. In some cases you don't want this, for example when you manually navigates user to join organization if it does not exist.</param>
        private void CreateNewOrganization(string organizationName, bool askConfirmation)
        {
            // ShowOrganizationNotFoundAndTryCreatingDialog passes false here, so the user who
            // already agreed to create is not asked to confirm again.
            GetConfirmation(async () =>
            {
                var request = new UserOrganizationRequest
                {
                    OrganizationName = organizationName
                };

                // Only this request sets isNewOrganizationCreated, which chooses the
                // create-success dialog over the join-success one.
                await _apiInvoker.InvokeAsync<UserOrganizationResponse>(
                    UserApi.CreateOrganization(request)
                        .OnSuccess(organization => OnSuccess(organization, isNewOrganizationCreated: true))
                        .OnFailure(apiError => OnCreateOrganizationFail(apiError))
                );
            }, askConfirmation);
        }

        /// <summary>
        /// Always asks for confirmation with the migration text, unless the session has no
        /// OrganizationID, in which case GetConfirmation skips the dialog.
        /// </summary>
        private void MigratePrivateOrganization(string organizationName)
        {
            GetConfirmation(async () =>
            {
                var request = new UserOrganizationRequest
                {
                    OrganizationName = organizationName
                };

                await _apiInvoker.InvokeAsync<UserOrganizationResponse>(
                    UserApi.ConvertPrivateOrganization(request)
                        .OnSuccess(organization => OnSuccess(organization))
                        .OnFailure(apiError => OnCreateOrganizationFail(apiError))
                );
            }, true, askForMigration: true);
        }

        /// <summary>
        /// Unlike the other paths, success here neither records history nor shows a success dialog;
        /// it updates the session, hides progress and goes straight to the asset list.
        /// </summary>
        private void SkipJoiningAnOrganization()
        {
            GetConfirmation(async () =>
            {
                await _apiInvoker.InvokeAsync<UserOrganizationResponse>(
                    UserApi.JoinPrivateOrganization()
                        .OnSuccess(async organization => {

                            //Save new organization data
                            SaveNewOrganizationData(organization);

                            //Hide progress
                            await _popup.HideProgressAsync();

                            //Go to application
                            await _navigation.GoPageAsRootAsync<IAssetListPage>();
                        })
                        .OnFailure(async apiError => {
                            await _popup.HideProgressAsync();

                            // The literal 409 equals Errors.AdminCannotJoinPrivate.
                            if ((int)apiError.ErrorCode == 409)
                            {
                                ShowAdminCannotJoinPrivateDialog();
                            }
                            else
                            {
                                await _popup.ShowMessageAsync(apiError.Message);
                            }
                        })
                );
            });
        }

        /// <summary>
        /// Shared by the join, create and migrate paths. Progress stays visible until the user
        /// closes the success dialog, whose callback hides it and navigates.
        /// </summary>
        private async void OnSuccess(UserOrganizationResponse organization, bool isNewOrganizationCreated = false)
        {
            // The history entry is awaited before the session changes, so the session is only
            // updated after the repository write completes.
            await _organizationHistoryRepo.PutAsync(organization);

            //Save new organization data
            SaveNewOrganizationData(organization);

            if (isNewOrganizationCreated)
            {
                ShowCreateOrganizationSuccessDialog(organization.OrganizationName);
            }
            else
            {
                ShowJoinOrganizationSuccessDialog(organization.OrganizationName);
            }
        }

        /// <summary>
        /// Shared by create and convert. With a 409 the user sees the already-exists message, with
        /// a 412 the not-private message, and with any other code the server message.
        /// </summary>
        private async void OnCreateOrganizationFail(ApiError apiError)
        {
            await _popup.HideProgressAsync();

            if ((int)apiError.ErrorCode == Errors.OrganizationAlreadyExist)
            {
                ShowOrganizationAlreadyExistsDialog();
            }
            else if ((int)apiError.ErrorCode == Errors.OrganizationNotPrivate)
            {
                ShowOrganizationNotPrivateDialog();
            }
            else
            {
                await _popup.ShowMessageAsync(apiError.Message);
            }
        }

        /// <summary>
        /// Title and text both format the organization name into the localized strings.
        /// </summary>
        private async void ShowOrganizationNotFoundAndTryCreatingDialog(string organizationName)
        {
            await _popup.ShowMessageAsync(string.Format(_localization.GetString("Title_OrganizationNotFound"), organizationName),
                string.Format(_localization.GetString("Text_OrganizationNotFound"), organizationName),
                _localization.GetString("Text_Cancel"),
                _localization.GetString("Text_Ok"),
                result =>
                {
                    // Reads _input.RequestString, which is the name this dialog was shown for.
                    // Cancel does nothing more, and progress stays hidden from the earlier
                    // failure.
                    if (result == DialogResult.Ok)
                        CreateNewOrganization(_input.RequestString, false);
                },
                dismissable: false,
                cancelable: true);
        }

        private async void ShowOrganizationNotFoundDialog()
        {
            await _popup.ShowMessageAsync( _localization.GetString("Error_OrganizationNotFound"));
        }

        /// <summary>
        /// Both buttons are null, so any result from this dialog hides progress and resets
        /// navigation to the asset list.
        /// </summary>
        private async void ShowCreateOrganizationSuccessDialog(string organizationName)
        {
            await _popup.ShowMessageAsync(string.Format(_localization.GetString("Title_CreateOrganizationSuccess"), organizationName),
                _localization.GetString("Text_CreateOrganizationSuccess"),
                null,
                null,
                async result =>
                {
                    //Hide progress
                    await _popup.HideProgressAsync();

                    //Go to application
                    await _navigation.GoPageAsRootAsync<IAssetListPage>();
                },
                dismissable: false, 
                cancelable: true);
        }

        /// <summary>
        /// Shown for joins by name or email and for migrations, and behaves exactly like the
        /// create-success dialog on close.
        /// </summary>
        private async void ShowJoinOrganizationSuccessDialog(string organizationName)
        {
            await _popup.ShowMessageAsync(string.Format(_localization.GetString("Title_JoinOrganizationSuccess"), organizationName),
                _localization.GetString("Text_JoinOrganizationSuccess"),
                null,
                null,
                async result =>
                {
                    //Hide progress
                    await _popup.HideProgressAsync();

                    //Go to application
                    await _navigation.GoPageAsRootAsync<IAssetListPage>();
                },
                dismissable: false,
                cancelable: true);
        }

        private async void ShowOrganizationAlreadyExistsDialog()
        {
            await _popup.ShowMessageAsync(_localization.GetString("Text_OrganizationExists"));
        }

        private async void ShowMissingFieldDialog()
        {
            await _popup.ShowMessageAsync(_localization.GetString("Error_JoinOrganization"));
        }

        private async void ShowInvalidEmailAddressDialog()
        {
            await _popup.ShowMessageAsync(_localization.GetString("Error_UserNotPartOfOrganization"));
        }

        private async void ShowOrganizationNotPrivateDialog()
        {
            await _popup.ShowMessageAsync(_localization.GetString("Error_OrganizationNotPrivate"));
        }

        private async void ShowAdminCannotJoinPrivateDialog()
        {
            await _popup.ShowMessageAsync(_localization.GetString("Error_AdminCannotJoinPrivate"));
        }

        /// <summary>
        /// Used by CheckRequiredFields for a badly formed address before any request is sent;
        /// ShowInvalidEmailAddressDialog covers the server's 412 reply instead.
        /// </summary>
        private async void ShowInvalidEmailAddress()
        {
            await _popup.ShowMessageAsync(_localization.GetString("Error_EnterEmail"));
        }

        /// <summary>
        /// Ask the confirmation if user leaving from private or public organization
        /// also if user wants to migrate organization
        /// </summary>
        /// <param name="confirmCallback"> Method to execute When user clicks OK</param>
        /// <param name="askConfirmation"> If false, runs the method without asking</param>
        /// <param name="askForMigration"> Determine the user wants to migrate the organization or not</param>
        private async void GetConfirmation(Action confirmCallback, bool askConfirmation = true, bool askForMigration = false)
        {
            // A user without an OrganizationID is leaving nothing, so the warning is skipped even
            // when askConfirmation is true.
            if (!askConfirmation || _sessionStore.AuthSession.OrganizationID == null)
            {
                await _popup.ShowProgressAsync();
                // The callback is an async lambda turned into an Action, so Invoke returns at its
                // first await and the request continues without being awaited here.
                confirmCallback?.Invoke();
                return;
            }

            // askForMigration wins over the session flag. For example, a private-organization user
            // who creates from the wizard sees the migration text, while the same user joining by
            // name sees the leaving-private text.
            string message = askForMigration
                ? _localization.GetString("Text_ConfirmForOrganizationMigration")
                : _sessionStore.AuthSession.IsPrivateOrganization
                    ? _localization.GetString("Text_ConfirmForLeavingFromPrivateOrg")
                    : _localization.GetString("Text_ConfirmForLeavingFromPublicOrg");

            await _popup.ShowMessageAsync(_localization.GetString("Text_Beware"),
                 message,
                _localization.GetString("Text_Cancel"),
                _localization.GetString("Text_Ok"),
                async result =>
                {
                    // Progress is shown only after Ok, so cancelling leaves the screen as it was
                    // and sends nothing.
                    if (result == DialogResult.Ok)
                    {
                        await _popup.ShowProgressAsync();
                        confirmCallback?.Invoke();
                    }
                },
                dismissable: false,
                cancelable: true);
        }

        private bool CheckRequiredFields()
        {
            // Skip needs no request string, and RequestMoreInfo only navigates back, so both skip
            // validation.
            if (_input.JoinType != JoinOrganizationType.RequestMoreInfo && _input.JoinType != JoinOrganizationType.Skip)
            {
                //check if request text is null
                if (string.IsNullOrEmpty(_input.RequestString))
                {
                    ShowMissingFieldDialog();
                    return false;
                }

                //check if request text is a email address
                if (_input.JoinType == JoinOrganizationType.JoinViaMail)
                {
                    // For example, JoinViaMail with "abc" passes the empty check but fails here,
                    // shows the enter-email message and returns false, so ExecuteAsync sends
                    // nothing.
                    if (!_input.RequestString.IsValidEmail())
                    {
                        ShowInvalidEmailAddress();
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Update current session with the new organization data
        /// </summary>
        private void SaveNewOrganizationData(UserOrganizationResponse organization)
        {
            // The response property is spelled IsPrivateOrgarnization and is used as it stands.
            var session = _sessionStore.AuthSession;
            session.IsPrivateOrganization = organization.IsPrivateOrgarnization;
            session.OrganizationID = organization.OrganizationID;
            session.OrganizationName = organization.OrganizationName;
            _sessionStore.AuthSession = session; //I could not find an elegant way to update only few properties, that's why I get and set session
        }

        /// <summary>
        /// Input for one ExecuteAsync call; the same instance is kept in _input and read again by
        /// later dialog callbacks.
        /// </summary>
        public class Parameter
        {
            public JoinOrganizationType JoinType { get; set; }
            /// <summary>
            /// Holds an organization name or an email address depending on JoinType, and is ignored
            /// for Skip.
            /// </summary>
            public string RequestString { get; set; }
            public bool IsFromWizard { get; set; }
        }
    }
}
