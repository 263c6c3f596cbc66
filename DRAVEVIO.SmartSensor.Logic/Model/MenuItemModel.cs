using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class MenuItemModel : IMenuItemModel
    {
        public MenuItemModel(string label, int id = -1, MenuItemType type = MenuItemType.Default, string icon = null, bool isEnabled = true,
            bool isVisible = true, bool isSelected = false, IEnumerable<IMenuItemModel> subItems = null, bool isSelectable = false)
        {
            Label = label;
            Id = id;
            Type = type;
            Icon = icon;
            IsEnabled = isEnabled;
            IsVisible = isVisible;
            IsSelected = isSelected;
            SubItems = subItems;
            IsSelectable = isSelectable;
        }

        public MenuItemModel(string label, string uniqueId, MenuItemType type = MenuItemType.Default, string icon = null, bool isEnabled = true,
            bool isVisible = true, bool isSelected = false, IEnumerable<IMenuItemModel> subItems = null, bool isSelectable = false)
            : this(label, -1, type, icon, isEnabled, isVisible, isSelected, subItems, isSelectable)
        {
            UniqueId = uniqueId;
        }

        public int Id { get; set; }
        public string UniqueId { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public MenuItemType Type { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsVisible { get; set; }
        public bool IsSelected { get; set; }
        public bool IsSelectable { get; set; }
        public IEnumerable<IMenuItemModel> SubItems { get; set; }

        public static MenuItemModel CreateSeparator() => new MenuItemModel(null, -1, MenuItemType.Separator, isEnabled: false);

        public override string ToString() => Label ?? UniqueId ?? Type.ToString();
    }
}
