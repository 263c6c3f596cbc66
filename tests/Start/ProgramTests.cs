using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Start
{
    public class ProgramTests
    {
        [Fact]
        public void A_line_sets_a_value_to_a_listed_item_and_a_value_inside_a_value_or_a_listed_item()
        {
            // Industry is looked up by its text in this list, so the list must be set before
            // Apply.
            var plant = new AddPlantViewModel(null, null) { Industries = new IMenuItemModel[] { new MenuItemModel("Mining", 1), new MenuItemModel("Pulp and paper", 2) } };
            Program.Apply(plant, "Plant.Industry=Pulp and paper");
            Program.Apply(plant, "Plant.Name=Works North");
            Assert.Equal((2, "Works North"), (plant.Plant.Industry.Id, plant.Plant.Name));

            var nameplate = new SmartSensor.Logic.ViewModels.SetNameplateViewModel(null, null) { NameplateList = new ObservableCollection<NameplateModel> { new NameplateModel { PropertyName = "Voltage" } } };
            // The key in brackets matches PropertyName, not a position.
            Program.Apply(nameplate, "NameplateList[Voltage].PrimaryValue=400");
            Assert.Equal("400", nameplate.NameplateList[0].PrimaryValue);
        }

        [Fact]
        public void A_command_argument_given_as_a_json_string_is_that_string()
        {
            var mounting = new SetAssetMountingViewModel(null)
            {
                MountingNameplateItems = new[] { "AssetMountingType", "TerminalBoxPosition", "SensorMountingOrientation" }
                    .Select(t => new NameplateModel { PropertyType = t, SuggestedPrimaryValues = new ObservableCollection<string> { "Top", "Bottom" } }).ToList()
            };
            // The quoted JSON argument arrives without its quotes and sets the first item and its
            // image.
            Program.Apply(mounting, "SetMountingValue \"FootMount\"");
            Assert.Equal(("FootMount", "mounting_foot.png"), (mounting.MountingNameplateItems.First().PrimaryValue, mounting.MountingImage));
        }

        [Fact]
        public void A_list_header_or_a_disabled_item_can_not_be_picked()
        {
            var info = new SetAssetInfoViewModel(null, null, null, null, null, null)
            {
                AssetGroupList = new IMenuItemModel[] { new MenuItemModel("Asset group", -1, MenuItemType.Header), new MenuItemModel("Main group", 7) }
            };
            // A header can not be picked, so nothing is selected.
            Program.Apply(info, "SelectedAssetGroup=Asset group");
            Assert.Null(info.SelectedAssetGroup);

            var settings = new SettingsViewModel(null, null, null, null) { Languages = new List<MenuItemModel> { new MenuItemModel("English", "en"), MenuItemModel.CreateSeparator() } };
            Program.Apply(settings, "SelectedLanguage=English");
            // Picking the separator is ignored and the earlier choice stays.
            Program.Apply(settings, "SelectedLanguage=Separator");
            Assert.Equal("en", settings.SelectedLanguage.UniqueId);
        }
    }
}
