using System.Collections.ObjectModel;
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
            var plant = new AddPlantViewModel(null, null) { Industries = new IMenuItemModel[] { new MenuItemModel("Mining", 1), new MenuItemModel("Pulp and paper", 2) } };
            Program.Apply(plant, "Plant.Industry=Pulp and paper");
            Program.Apply(plant, "Plant.Name=Works North");
            Assert.Equal((2, "Works North"), (plant.Plant.Industry.Id, plant.Plant.Name));

            var nameplate = new SmartSensor.Logic.ViewModels.SetNameplateViewModel(null, null) { NameplateList = new ObservableCollection<NameplateModel> { new NameplateModel { PropertyName = "Voltage" } } };
            Program.Apply(nameplate, "NameplateList[Voltage].PrimaryValue=400");
            Assert.Equal("400", nameplate.NameplateList[0].PrimaryValue);
        }
    }
}
