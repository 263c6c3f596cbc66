using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DRAVEVIO.Connectivity.SDK.Tests.SensorScreens;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.ConsoleScreens
{
    /// <summary>
    /// The console front end showing the app's pages.
    /// </summary>
    [Collection("AppTests")]
    public class ConsoleScreenTests : SensorScreenHost
    {
        [Fact]
        public void A_page_shows_while_the_app_adds_to_its_list()
        {
            // The asset list must hold at least one item, so a "  - " line gets written.
            StartToAssetList();
            var list = (AssetListViewModel)Navigation.CurrentViewModel;
            Until(() => list.MenuItems.Any());
            var console = Console.Out;
            // An item is added while the first item line is written. Show has to cope with the
            // list changing under it.
            var shown = new AddingWriter(() => list.MenuItems.Add(new MenuItemModel("Added while shown")));
            Console.SetOut(shown);
            try
            {
                // Show is private and static, so it is reached by reflection.
                typeof(Program).GetMethod("Show", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { Navigation });
            }
            finally
            {
                // The real console comes back even if Show throws.
                Console.SetOut(console);
            }
            Assert.Contains("Commands:", shown.ToString());
        }

        /// <summary>A console the app adds a list item to while the first item of a list is written.</summary>
        private class AddingWriter : StringWriter
        {
            private Action _add;

            public AddingWriter(Action add) => _add = add;

            public override void WriteLine(string value)
            {
                base.WriteLine(value);
                if (value.StartsWith("  - ") && _add != null)
                {
                    _add();
                    // Cleared so the item is added only once.
                    _add = null;
                }
            }
        }
    }
}
