/*
 * Guides the user through yes/no questions to decide how to join an organization, then submits the
 * result through JoinOrganizationUseCase with IsFromWizard set to true. WizardState holds the
 * current question and JoinOrganizationType holds the outcome. Each confirm or decline either
 * advances to the next question or sets a join type. CmdDoneAsync sends that type together with
 * OrganizationName, and OnCreate resets both values whenever the page is created.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class JoinOrganizationWizardViewModel : PageBaseViewModel
    {
        private readonly JoinOrganizationUseCase _joinOrganizationUseCase;

        // **********************************
        // Construction
        // **********************************

        public JoinOrganizationWizardViewModel(JoinOrganizationUseCase joinOrganizationUseCase) : base(false)
        {
            _joinOrganizationUseCase = joinOrganizationUseCase;

            CreateCommand(CmdConfirmState);
            CreateCommand(CmdDeclineState);
            CreateCommand(CmdDoneAsync);
        }

        // **********************************
        // PageBaseViewModel
        // **********************************

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // A non-null navigation object that is not a string gives a null title, not the
            // fallback title.
            if (navigationData != null)
                NavigationBarTitle = navigationData as string;
            else
                NavigationBarTitle = Localization.GetString("Title_ChangeOrganization");

            // None marks that no answer has produced a join type yet.
            JoinOrganizationType = JoinOrganizationType.None;
            WizardState = JoinOrganizationWizardState.OtherColleaguesUsingApp;
        }

        // **********************************
        // Commands
        // **********************************

        private void CmdConfirmState()
        {
            // Confirming moves from OtherColleaguesUsingApp to OrganizationNameKnown, then sets
            // JoinViaName. From EmailAdressKnown it sets JoinViaMail. Once a type is set the state
            // no longer advances, so pressing confirm again on the same question only sets the
            // same type again.
            switch (WizardState)
            {
                case JoinOrganizationWizardState.OtherColleaguesUsingApp:
                    WizardState = JoinOrganizationWizardState.OrganizationNameKnown;
                    break;

                case JoinOrganizationWizardState.OrganizationNameKnown:
                    JoinOrganizationType = JoinOrganizationType.JoinViaName;
                    break;

                case JoinOrganizationWizardState.EmailAdressKnown:
                    JoinOrganizationType = JoinOrganizationType.JoinViaMail;
                    break;
            }
        }

        private void CmdDeclineState()
        {
            // Declining at the first question sets CreateNew straight away, an unknown name moves
            // to EmailAdressKnown, and an unknown email sets RequestMoreInfo. For example,
            // confirm, decline, confirm runs OtherColleaguesUsingApp to OrganizationNameKnown to
            // EmailAdressKnown and ends with JoinViaMail.
            switch (WizardState)
            {
                case JoinOrganizationWizardState.OtherColleaguesUsingApp:
                    JoinOrganizationType = JoinOrganizationType.CreateNew;
                    break;

                case JoinOrganizationWizardState.OrganizationNameKnown:
                    WizardState = JoinOrganizationWizardState.EmailAdressKnown;
                    break;

                case JoinOrganizationWizardState.EmailAdressKnown:
                    JoinOrganizationType = JoinOrganizationType.RequestMoreInfo;
                    break;
            }
        }

        private async Task CmdDoneAsync()
        {
            // JoinType is still None if Done runs before any answer has set a type.
            await _joinOrganizationUseCase.ExecuteAsync(new JoinOrganizationUseCase.Parameter
            {
                IsFromWizard = true,
                JoinType = JoinOrganizationType,
                RequestString = OrganizationName
            });
        }

        // **********************************
        // Properties
        // **********************************

        public JoinOrganizationType JoinOrganizationType
        {
            get { return Get<JoinOrganizationType>(); }
            set { Set(value); }
        }

        public JoinOrganizationWizardState WizardState
        {
            get { return Get<JoinOrganizationWizardState>(); }
            set { Set(value); }
        }

        public string OrganizationName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string NavigationBarTitle
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }
}
