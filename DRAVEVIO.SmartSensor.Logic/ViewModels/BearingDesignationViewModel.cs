/*
 * Lets the user build a bearing designation from separate parts and writes it back into a
 * nameplate item. OnCreate requires BearingDesignationParameters, parses the item's PrimaryValue
 * into a BearingDesignationModel and reads a sealed flag from TertiaryValue. The menu commands
 * each set one part of that model. BearingValue is recomputed from the model on every read.
 * Completing validates the model, matches BearingValue against the item's allowed values, stores
 * the match and the sealed flag in the item, and navigates back. Leaving by back asks for
 * confirmation when unsaved changes would be lost.
 */
using System;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Bearing Designation view model.
    /// </summary>
    public class BearingDesignationViewModel : PageBaseViewModel
    {
        #region Fields

        private BearingDesignationParameters _bearingDesignationParams;

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BearingDesignationViewModel()
            : base(false)
        {
            CreateCommand(CmdCompleteEditingBearingAsync, null, false);
            CreateCommand<IMenuItemModel>(CmdSelectBearingType, null, true);
            CreateCommand<IMenuItemModel>(CmdSelectBearingDimension, null, true);
            CreateCommand<IMenuItemModel>(CmdSelectBearingDiameter, null, true);
            CreateCommand(CmdSelectBearingSealedAsync, null, true);
            CreateCommand(CmdSelectBearingNonSealedAsync, null, true);
        }

        #endregion

        #region Methods

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            _bearingDesignationParams = navigationData as BearingDesignationParameters;
            // Every later method dereferences these parameters, so missing or mistyped navigation
            // data fails here.
            if (_bearingDesignationParams == null) throw new ArgumentException("Navigation data required: BearingDesignationParameters");

            NameplateTitle = _bearingDesignationParams.NameplateTitle;

            InitializeBearingValues();
        }

        private void InitializeBearingValues()
        {
            // A value that cannot be parsed yields a blank model rather than null, so the commands
            // always have a model to update.
            BearingDesignation = BearingDesignationUtils.ParseBearingValue(_bearingDesignationParams.BearingNameplateItem.PrimaryValue) ?? new BearingDesignationModel();
            BearingDesignation.IsSealed = ParseUtils.ParseBoolean(_bearingDesignationParams.BearingNameplateItem.TertiaryValue);

            // Each type item also gets a string built from its lower-cased label, so a label "X"
            // gives "bearing_type_x".
            BearingTypeValues = BearingDesignationUtils.BearingTypeValues.Select(p => new MenuItemModel(p, -1, MenuItemType.Default, "bearing_type_" + p.ToLowerInvariant()));
            BearingDimensionValues = BearingDesignationUtils.BearingDimensionValues.Select(p => new MenuItemModel(p, -1, MenuItemType.Default));
            BearingDiameterValues = BearingDesignationUtils.BearingDiameterValues.Select(p => new MenuItemModel(p, -1, MenuItemType.Default));
        }

        public override void OnBackRequested()
        {
            // Spaces are stripped and letters upper-cased before the comparison, so a stored "ab
            // c" counts as "ABC".
            var initialValue = _bearingDesignationParams.BearingNameplateItem.PrimaryValue?.Replace(" ", string.Empty)?.ToUpperInvariant();
            var isSealed = ParseUtils.ParseBoolean(_bearingDesignationParams.BearingNameplateItem.TertiaryValue);

            // && binds tighter than ||, so this warns when a non-empty BearingValue differs from
            // the initial value, or when the sealed flag changed; an empty BearingValue alone does
            // not warn.
            var needToShowWarning = !string.IsNullOrEmpty(BearingValue) && BearingValue != initialValue || isSealed != BearingDesignation.IsSealed;
            if (!needToShowWarning)
            {
                base.OnBackRequested();
                return;
            }

            // Not awaited; the page stays open unless the user picks Ok in the callback.
            Popup.ShowMessageAsync(null, Localization.GetString("Text_ChangeLostWarning"), Localization.GetString("Text_Cancel"), Localization.GetString("Text_Ok"), result =>
            {
                if (result == DialogResult.Ok) base.OnBackRequested();
            });
        }

        /// <summary>
        /// Method is called as a command for completed editing bearing command.
        /// </summary>
        private async System.Threading.Tasks.Task CmdCompleteEditingBearingAsync()
        {
            // Invalid parts stop completion before anything is written into the nameplate item.
            if (!BearingDesignationUtils.IsBearingDesignationValid(BearingDesignation))
            {
                await Popup.ShowMessageAsync(null, Localization.GetString("Text_CorrectRedFields"), null, Localization.GetString("Text_Ok"));
                return;
            }

            var nameplateItem = _bearingDesignationParams.BearingNameplateItem;
            // Only a value found among the labels of the item's allowed primary values is
            // accepted; a null list is passed on as null.
            var primaryValue = BearingDesignationUtils.FindBearingValue(nameplateItem.AvailablePrimaryValues?.Select(p => p.Label), BearingValue);
            if (primaryValue == null)
            {
                // The message key is built from the property type, as "NameplateError_" followed
                // by PropertyType.
                await Popup.ShowMessageAsync(null, Localization.GetString($"NameplateError_{nameplateItem.PropertyType}"), null, Localization.GetString("Text_Ok"));
                return;
            }

            // These writes go into the caller's own nameplate item object, which still holds them
            // after the page navigates back.
            nameplateItem.PrimaryValue = primaryValue;
            // Convert.ToInt32 of a bool gives 1 or 0, so the flag is stored as "1" or "0" in the
            // field that OnCreate and OnBackRequested read back.
            nameplateItem.TertiaryValue = Convert.ToInt32(BearingDesignation.IsSealed).ToString();

            await Navigation.GoBackAsync();
        }

        private void CmdSelectBearingType(IMenuItemModel value)
        {
            // Changes the model in place; BearingValue picks up the new part the next time it is
            // read.
            BearingDesignation.BearingType = value.Label;
        }

        private void CmdSelectBearingDimension(IMenuItemModel value)
        {
            BearingDesignation.Dimension = value.Label;
        }

        private void CmdSelectBearingDiameter(IMenuItemModel value)
        {
            BearingDesignation.Diameter = value.Label;
        }

        private async System.Threading.Tasks.Task CmdSelectBearingSealedAsync()
        {
            // Already sealed means there is nothing to confirm and no dialog appears.
            if (BearingDesignation.IsSealed)
                return;

            // Yes (Ok) sets sealed; No writes false, which leaves the flag as it was.
            await Popup.ShowMessageAsync(null, Localization.GetString("Text_ConfirmSetBearingSealed"), Localization.GetString("Button_No"),
                Localization.GetString("Button_Yes"), p => BearingDesignation.IsSealed = p == DialogResult.Ok);
        }

        private async System.Threading.Tasks.Task CmdSelectBearingNonSealedAsync()
        {
            if (!BearingDesignation.IsSealed)
                return;

            // Yes (Ok) clears sealed; No writes true, which leaves the flag as it was.
            await Popup.ShowMessageAsync(null, Localization.GetString("Text_ConfirmSetBearingNonSealed"), Localization.GetString("Button_No"),
                Localization.GetString("Button_Yes"), p => BearingDesignation.IsSealed = p != DialogResult.Ok);
        }

        #endregion

        #region Properties

        public string NameplateTitle
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public BearingDesignationModel BearingDesignation
        {
            get { return Get<BearingDesignationModel>(); }
            set { Set(value); }
        }

        public System.Collections.Generic.IEnumerable<MenuItemModel> BearingTypeValues
        {
            get { return Get<System.Collections.Generic.IEnumerable<MenuItemModel>>(); }
            set { Set(value); }
        }

        public System.Collections.Generic.IEnumerable<MenuItemModel> BearingDimensionValues
        {
            get { return Get<System.Collections.Generic.IEnumerable<MenuItemModel>>(); }
            set { Set(value); }
        }

        public System.Collections.Generic.IEnumerable<MenuItemModel> BearingDiameterValues
        {
            get { return Get<System.Collections.Generic.IEnumerable<MenuItemModel>>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Has no backing storage; it is rebuilt from BearingDesignation on every read.
        /// </summary>
        public string BearingValue => BearingDesignationUtils.GetBearingValue(BearingDesignation);

        #endregion
    }
}
