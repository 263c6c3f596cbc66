/*
 * Runs the five-step introduction, which can be shown without signing in, and lets the user choose
 * a unit standard. Done and Skip behave the same. On the first run they store the chosen standard
 * and the tutorial flags, then make the login page the root. Once UserSawTutorial is stored, both
 * only go back.
 */
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class TutorialViewModel : PageBaseViewModel
    {
        /// <summary>
        /// Metric until the user picks another standard; it is kept only in memory until the
        /// first-run Done.
        /// </summary>
        private MeasurementUnitStandard _selectedUnitStandard;

        #region [ Properties ]

        /// <summary>
        /// Filled once, in the order shown by the page.
        /// </summary>
        public ObservableCollection<TutorialStepModel> TutorialSteps { get; }

        #endregion

        public TutorialViewModel() : base(false)
        {
            IsAuthenticationRequired = false;
            _selectedUnitStandard = MeasurementUnitStandard.Metric;
            TutorialSteps = new ObservableCollection<TutorialStepModel>();

            CreateCommand(CmdDoneAsync);
            CreateCommand(CmdSkipAsync);
            CreateCommand<MeasurementUnitStandard>(CmdSelectUnitStandart);
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            InitTutorialSteps();
        }

        private void InitTutorialSteps()
        {
            // The guard keeps a repeated OnCreate from adding the steps twice.
            if (!TutorialSteps.Any())
            {
                // The last argument is false for every step except AddEditNameplate. There it is
                // true until UserSawTutorial has been stored.
                EnumerableUtils.AddAll(TutorialSteps, new[]
                {
                    new TutorialStepModel(TutorialStep.DetectSelectSensor, Localization.GetString("Tutorial_DetectSelectSensor_Title"), Localization.GetString("Tutorial_DetectSelectSensor_Description"), false),
                    new TutorialStepModel(TutorialStep.ActivateSensor, Localization.GetString("Tutorial_ActivateSensor_Title"), Localization.GetString("Tutorial_ActivateSensor_Description"), false),
                    new TutorialStepModel(TutorialStep.TakeAPhoto, Localization.GetString("Tutorial_TakeAPhoto_Title"), Localization.GetString("Tutorial_TakeAPhoto_Description"), false),
                    new TutorialStepModel(TutorialStep.AddEditNameplate, Localization.GetString("Tutorial_AddEditNameplate_Title"), Localization.GetString("Tutorial_AddEditNameplate_Description"), !LocalStorage.GetData<bool>("UserSawTutorial")),
                    new TutorialStepModel(TutorialStep.Measure, Localization.GetString("Tutorial_Measure_Title"), Localization.GetString("Tutorial_Measure_Description"), false)
                });
            }
        }

        /// <summary>
        /// The choice is kept in memory only; persisting it happens in CmdDoneAsync, and only on
        /// the first run.
        /// </summary>
        private void CmdSelectUnitStandart(MeasurementUnitStandard unitStandard)
        {
            _selectedUnitStandard = unitStandard;
        }

        /// <summary>
        /// Skipping still saves the current unit standard and marks the tutorial seen on the first
        /// run.
        /// </summary>
        private async Task CmdSkipAsync() => await CmdDoneAsync();

        /// <summary>
        /// A repeat visit just goes back. On the first run the unit standard and both flags are
        /// stored before navigation. GoPageAsRootAsync then opens the login page as the new root.
        /// </summary>
        private async Task CmdDoneAsync()
        {
            if (LocalStorage.GetData<bool>("UserSawTutorial"))
            {
                await CmdNavigateBackAsync();
            }
            else
            {
                LocalStorage.PutData("MeasurementUnitStandard", _selectedUnitStandard);
                LocalStorage.PutData("UserSawTutorial", true);
                LocalStorage.PutData("SaveTutorialSettings", true);
                await Navigation.GoPageAsRootAsync<ILoginPage>();
            }
        }

        private async Task CmdNavigateBackAsync() => await Navigation.GoBackAsync();

    }
}
