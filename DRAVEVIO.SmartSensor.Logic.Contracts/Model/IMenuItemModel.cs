/*
 * Menu item contract plus the MenuItemType enum, where each item carries identity, label, icon,
 * type, enabled, visible and selected flags, and nested SubItems that form a tree.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
	public enum MenuItemType
	{
		Header,
		Item,
		Selectable,
		Group,
		Separator,
		Text,
		Button,
		Radio,
		Plant,
		AddPlantDropdownItem,
		ClosingReason,
		/// <summary>
		/// Default shares Item's underlying value, so the two compare equal.
		/// </summary>
		Default = Item
	}

	public interface IMenuItemModel
	{
		int Id { get; set; }

		string UniqueId { get; set; }

		string Label { get; set; }

		string Icon { get; set; }

		MenuItemType Type { get; set; }

		bool IsEnabled { get; set; }

		bool IsVisible { get; set; }

		bool IsSelected { get; set; }

		IEnumerable<IMenuItemModel> SubItems { get; set; }
	}
}
