/*
 * Builds a rollover settings panel from plugin view controllers on one HTML-bindable host, then
 * ties their values, texts and boolean states to context keys from StringTable through the base
 * view's Bind calls. The constructor creates each controller and calls Initialize, then Populate,
 * before BindContext attaches converters that turn enum values, collections and strings into
 * booleans, combo items or display text. The connections button rebuilds a native context menu on
 * every click, with one checkable item per connection bound to the selected collection, and those
 * per-item bindings are dropped when the menu closes. Localize fills the static labels, and
 * Dispose releases the base view and then the nine view controllers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Localization;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using 쓺.쓠;

namespace 쓺
{
	internal class RolloverSettingsView : TradingPlatform.BusinessLayer.DataBinding.Mvvm.BindableView, TradingPlatform.PresentationLayer.Plugins.ILocalizable
	{
		public RolloverSettingsView(TradingPlatform.PresentationLayer.Plugins.IHtmlBindable o)
		{
			// The same key later names the connections source in BindContext, so this button's
			// state and text follow that data.
			connectionsButton = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController(o, StringTable.쓺());
			connectionsButton.Initialize();
			connectionsButton.Populate();
			connectionsButton.Click += OnConnectionsButtonClick;
			// Offers every value of 쓠쓀 in declaration order, shown by its localized description
			// and carrying the enum value so EnumToComboItemConverter can match the bound
			// selection back to an item.
			modeDropDown = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.DropDownViewController(o, StringTable.쓠())
			{
				Items = Enum.GetValues(typeof(쓠쓀)).Cast<쓠쓀>().Select((쓠쓀 value) => new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem(loc._(value.GetDescription(), null, StringTable.쒄()), value)).ToList()
			};
			modeDropDown.Initialize();
			modeDropDown.Populate();
			// Whole numbers from 0 (the default of Minimum's type) to 365 in steps of 1;
			// visibility is tied to the same key as the element itself.
			var daysNumeric = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.NumericViewController(o, StringTable.쒤())
			{
				Minimum = default,
				Maximum = 365,
				Increment = 1,
				DecimalPlaces = 0,
				VisibilityElementId = StringTable.쒤()
			};
			cyclesNumeric = daysNumeric;
			cyclesNumeric.Initialize();
			cyclesNumeric.Populate();
			// Options are every value of 쓠쓢, built the same way as the mode list.
			perpetualConditionDropDown = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.DropDownViewController(o, StringTable.쓖())
			{
				Items = Enum.GetValues(typeof(쓠쓢)).Cast<쓠쓢>().Select((쓠쓢 value) => new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem(loc._(value.GetDescription(), null, StringTable.쒄()), value)).ToList()
			};
			perpetualConditionDropDown.Initialize();
			perpetualConditionDropDown.Populate();
			priceAdjustmentDropDown = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.DropDownViewController(o, StringTable.쓯())
			{
				Items = Enum.GetValues(typeof(TradingPlatform.PresentationLayer.Plugins.RolloverPriceAdjustment)).Cast<TradingPlatform.PresentationLayer.Plugins.RolloverPriceAdjustment>().Select((TradingPlatform.PresentationLayer.Plugins.RolloverPriceAdjustment value) => new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem(loc._(value.GetDescription(), null, StringTable.쒄()), value)).ToList()
			};
			priceAdjustmentDropDown.Initialize();
			priceAdjustmentDropDown.Populate();
			// Accepts any whole int, negative included; BindContext converts between the bound int
			// and the control's decimal with IntDecimalConverter.
			var valueNumeric = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.NumericViewController(o, StringTable.쒉())
			{
				Minimum = int.MinValue,
				Maximum = int.MaxValue,
				Increment = 1,
				DecimalPlaces = 0,
				VisibilityElementId = StringTable.쒉()
			};
			compensationNumeric = valueNumeric;
			compensationNumeric.Initialize();
			compensationNumeric.Populate();
			// Text and visibility both come from one context string in BindContext.
			var issueLabel = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.LabelViewController(o, StringTable.쒊())
			{
				VisibilityElementId = StringTable.쒊()
			};
			scheduleIssueLabel = issueLabel;
			scheduleIssueLabel.Initialize();
			scheduleIssueLabel.Populate();
			removeScheduleButton = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController(o, StringTable.쓏());
			removeScheduleButton.Initialize();
			removeScheduleButton.Populate();
			saveScheduleButton = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController(o, StringTable.쒹());
			saveScheduleButton.Initialize();
			saveScheduleButton.Populate();
			// Created once and reused for every menu opening; its bindings are set only in
			// BindContext, unlike the per-connection items.
			allConnectionsMenuItem = new TradingPlatform.PresentationLayer.Plugins.NativeMenuItem
			{
				IsCheckable = true,
				ClickType = TradingPlatform.PresentationLayer.Plugins.NativeMenuClickType.Click,
			};
			// Starts empty because the click handler replaces its items each time before opening
			// it.
			connectionsMenu = new TradingPlatform.PresentationLayer.Plugins.NativeContextMenu(Array.Empty<TradingPlatform.PresentationLayer.Plugins.NativeMenuItem>())
			{
				OnClosedCallback = OnConnectionsMenuClosed
			};
		}

		[TradingPlatform.BusinessLayer.DataBinding.Bindable("connections")]
		private TradingPlatform.BusinessLayer.Connection[] Connections
		{
			get => connections;
			// SetValue stores the array and raises change notification under the given key, so
			// bindings that read it reconvert.
			set => SetValue(ref connections, value, null, StringTable.쑻());
		}
		private TradingPlatform.BusinessLayer.Connection[] connections;

		[TradingPlatform.BusinessLayer.DataBinding.Bindable("isAllConnectionsSelected")]
		private bool IsAllConnectionsSelected
		{
			get => isAllConnectionsSelected;
			set => SetValue(ref isAllConnectionsSelected, value, null, StringTable.쒁());
		}
		private bool isAllConnectionsSelected;

		/// <summary>
		/// The base binding runs first, then each control binding reads its current value at once
		/// through ApplyValue.
		/// </summary>
		protected override void BindContext()
		{
			base.BindContext();
			Bind(StringTable.쓺()).ApplyValue();
			Bind(StringTable.쒜()).ApplyValue();
			// The 쒌 state is true only for a non-null, non-empty array: an empty array gives
			// false.
			Bind(connectionsButton, StringTable.쒌(), StringTable.쓺())
				.WithConvertor(new TradingPlatform.BusinessLayer.DataBinding.Converters.ValueConverter<TradingPlatform.BusinessLayer.Connection[]>((TradingPlatform.BusinessLayer.Connection[] o) => o != null && o.Any()))
				.ApplyValue();
			// Button text is the selected-connections collection formatted by
			// FormatConnectionsText.
			Bind(connectionsButton, StringTable.쒿(), StringTable.쓮())
				.WithConvertor(new TradingPlatform.BusinessLayer.DataBinding.Converters.ValueConverter<ObservableCollection<TradingPlatform.BusinessLayer.Connection>>(FormatConnectionsText))
				.ApplyValue();
			Bind(allConnectionsMenuItem, StringTable.쑾(), StringTable.쒜()).ApplyValue();
			Bind(allConnectionsMenuItem, StringTable.쓎(), StringTable.쓤()).ApplyValue();
			Bind(modeDropDown, StringTable.쒮(), StringTable.쓠())
				.WithConvertor(new TradingPlatform.PresentationLayer.Plugins.ViewControllers.EnumToComboItemConverter()).ApplyValue();
			// The cycles field's 쒏 state is true only while the mode equals 쓠쓀.쒯쒁; any other mode
			// gives false.
			Bind(cyclesNumeric, StringTable.쒏(), StringTable.쓠())
				.WithConvertor(new TradingPlatform.BusinessLayer.DataBinding.Converters.ValueConverter<쓠쓀>((쓠쓀 o) => o == 쓠쓀.쒯쒁)).ApplyValue();
			Bind(cyclesNumeric, StringTable.쒥(), StringTable.쒀())
				.WithConvertor(new TradingPlatform.BusinessLayer.DataBinding.Converters.IntDecimalConverter()).ApplyValue();
			// True for every mode except the default value of 쓠쓀.
			Bind(perpetualConditionDropDown, StringTable.쒌(), StringTable.쓠())
				.WithConvertor(new TradingPlatform.BusinessLayer.DataBinding.Converters.ValueConverter<쓠쓀>((쓠쓀 o) => o != default(쓠쓀))).ApplyValue();
			Bind(perpetualConditionDropDown, StringTable.쒮(), StringTable.쓖())
				.WithConvertor(new TradingPlatform.PresentationLayer.Plugins.ViewControllers.EnumToComboItemConverter()).ApplyValue();
			Bind(priceAdjustmentDropDown, StringTable.쒮(), StringTable.쒍())
				.WithConvertor(new TradingPlatform.PresentationLayer.Plugins.ViewControllers.EnumToComboItemConverter()).ApplyValue();
			// The compensation field's 쒏 state is true only for WithPriceAdjustment.
			Bind(compensationNumeric, StringTable.쒏(), StringTable.쒍())
				.WithConvertor(new TradingPlatform.BusinessLayer.DataBinding.Converters.ValueConverter<TradingPlatform.PresentationLayer.Plugins.RolloverPriceAdjustment>((TradingPlatform.PresentationLayer.Plugins.RolloverPriceAdjustment o) => o == TradingPlatform.PresentationLayer.Plugins.RolloverPriceAdjustment.WithPriceAdjustment)).ApplyValue();
			Bind(compensationNumeric, StringTable.쒥(), StringTable.쑽())
				.WithConvertor(new TradingPlatform.BusinessLayer.DataBinding.Converters.IntDecimalConverter()).ApplyValue();
			// A null or empty issue string gives false, so the label is driven both by whether the
			// string has text and by the text itself.
			Bind(scheduleIssueLabel, StringTable.쒏(), StringTable.쒊())
				.WithConvertor(new TradingPlatform.BusinessLayer.DataBinding.Converters.ValueConverter<string>((string o) => !string.IsNullOrEmpty(o)))
				.ApplyValue();
			Bind(scheduleIssueLabel, StringTable.쒿(), StringTable.쒊()).ApplyValue();
			Bind(removeScheduleButton, StringTable.쓎(), StringTable.쓈()).ApplyValue();
			Bind(saveScheduleButton, StringTable.쓎()).ApplyValue();
			// Both this binding and the next target the same 쒌 property of the save button, and
			// each converter yields true only for a null or empty string.
			Bind(saveScheduleButton, StringTable.쒌(), StringTable.쒊())
				.WithConvertor(new TradingPlatform.BusinessLayer.DataBinding.Converters.ValueConverter<string>((string o) => string.IsNullOrEmpty(o)))
				.ApplyValue();
			Bind(saveScheduleButton, StringTable.쒌(), StringTable.쓛())
				.WithConvertor(new TradingPlatform.BusinessLayer.DataBinding.Converters.ValueConverter<string>((string o) => string.IsNullOrEmpty(o)))
				.ApplyValue();
			// Shows the 쓛 string when it has text, otherwise the same localized save caption that
			// Localize assigns.
			Bind(saveScheduleButton, StringTable.쒿(), StringTable.쓛())
				.WithConvertor(new TradingPlatform.BusinessLayer.DataBinding.Converters.ValueConverter<string>((string o) => !string.IsNullOrEmpty(o) ? o : loc._(StringTable.쓝(), null, StringTable.쒄())))
				.ApplyValue();
		}

		public override void Dispose()
		{
			// The casts select BindableView's Dispose on each controller; the context menu and its
			// items are not disposed here.
			base.Dispose();
			((TradingPlatform.BusinessLayer.DataBinding.Mvvm.BindableView)connectionsButton).Dispose();
			((TradingPlatform.BusinessLayer.DataBinding.Mvvm.BindableView)modeDropDown).Dispose();
			((TradingPlatform.BusinessLayer.DataBinding.Mvvm.BindableView)cyclesNumeric).Dispose();
			((TradingPlatform.BusinessLayer.DataBinding.Mvvm.BindableView)perpetualConditionDropDown).Dispose();
			((TradingPlatform.BusinessLayer.DataBinding.Mvvm.BindableView)priceAdjustmentDropDown).Dispose();
			((TradingPlatform.BusinessLayer.DataBinding.Mvvm.BindableView)compensationNumeric).Dispose();
			((TradingPlatform.BusinessLayer.DataBinding.Mvvm.BindableView)scheduleIssueLabel).Dispose();
			((TradingPlatform.BusinessLayer.DataBinding.Mvvm.BindableView)removeScheduleButton).Dispose();
			((TradingPlatform.BusinessLayer.DataBinding.Mvvm.BindableView)saveScheduleButton).Dispose();
		}

		/// <summary>
		/// Sets only fixed captions; the connections button text is left to its binding.
		/// </summary>
		public void Localize()
		{
			allConnectionsMenuItem.Text = loc._(StringTable.쓸(), null, StringTable.쒄());
			modeDropDown.Label = loc._(StringTable.쒓(), null, StringTable.쒄());
			cyclesNumeric.Label = loc._(StringTable.쒦(), null, StringTable.쒄());
			perpetualConditionDropDown.Label = loc._(StringTable.쓧(), null, StringTable.쒄());
			priceAdjustmentDropDown.Label = loc._(StringTable.쓗(), null, StringTable.쒄());
			removeScheduleButton.Text = loc._(StringTable.쒷(), null, StringTable.쒄());
			saveScheduleButton.Text = loc._(StringTable.쓝(), null, StringTable.쒄());
		}

		/// <summary>
		/// Item order on each opening is the all-connections item, a separator, then one item per
		/// entry of Connections in array order.
		/// </summary>
		private void OnConnectionsButtonClick(object o, EventArgs p)
		{
			connectionsMenu.Items = new List<TradingPlatform.PresentationLayer.Plugins.NativeMenuItem> { allConnectionsMenuItem, new TradingPlatform.PresentationLayer.Plugins.NativeMenuSeparator() };

			foreach (var connection in Connections)
			{
				var menuItem = new TradingPlatform.PresentationLayer.Plugins.NativeMenuItem
				{
					Text = connection.Name,
					Tag = connection,
					IsCheckable = true,
					ClickType = TradingPlatform.PresentationLayer.Plugins.NativeMenuClickType.Click,
				};

				// Each foreach pass captures its own connection, so with connections A and B
				// selected as {B}, A's item converts to false and B's to true.
				Bind(menuItem, StringTable.쑾(), StringTable.쓮())
					.WithConvertor(new TradingPlatform.BusinessLayer.DataBinding.Converters.ValueConverter<ObservableCollection<TradingPlatform.BusinessLayer.Connection>>(selected => selected != null && selected.Contains(connection)))
					.ApplyValue();

				Bind(menuItem, StringTable.쓎(), StringTable.쓤()).ApplyValue();

				connectionsMenu.Items.Add(menuItem);
			}

			// Hands the prepared menu to the application as a plugin parameter instead of showing
			// it directly.
			TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand
			(
				new TradingPlatform.PresentationLayer.Plugins.ApplicationCommandOpenPlugin
				{
					Name = StringTable.쒙(),
					Parameters = new TradingPlatform.PresentationLayer.Plugins.PluginParameters(StringTable.쓍(), connectionsMenu)
				}
			);
		}

		/// <summary>
		/// Only per-connection items carry a Connection Tag; the all-connections item is created
		/// without one, so its BindContext bindings remain for the next opening.
		/// </summary>
		private void OnConnectionsMenuClosed()
		{
			foreach (var menuItem in connectionsMenu.Items.Where(item => item.Tag is TradingPlatform.BusinessLayer.Connection))
			{
				Unbind(menuItem);
			}
		}

		/// <summary>
		/// Null or empty input gives the localized empty caption; otherwise, if the all flag is
		/// set, the localized all caption; otherwise the names joined by the separator key, e.g. A
		/// and B give A, separator, B.
		/// </summary>
		private string FormatConnectionsText(IReadOnlyCollection<TradingPlatform.BusinessLayer.Connection> o)
		{
			if (o == null || !o.Any())
			{
				return loc._(StringTable.쓞(), null, StringTable.쒄());
			}

			// The flag is read at conversion time, so the text changes only when the collection
			// binding reconverts.
			if (IsAllConnectionsSelected)
			{
				return loc._(StringTable.쓐(), null, StringTable.쒄());
			}

			return string.Join(StringTable.쓄(), o.Select(connection => connection.Name));
		}

		/// <summary>
		/// All controllers are assigned once in the constructor and live until Dispose.
		/// </summary>
		private readonly TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController connectionsButton;
		private readonly TradingPlatform.PresentationLayer.Plugins.ViewControllers.DropDownViewController modeDropDown;
		private readonly TradingPlatform.PresentationLayer.Plugins.ViewControllers.NumericViewController cyclesNumeric;
		private readonly TradingPlatform.PresentationLayer.Plugins.ViewControllers.DropDownViewController perpetualConditionDropDown;
		private readonly TradingPlatform.PresentationLayer.Plugins.ViewControllers.DropDownViewController priceAdjustmentDropDown;
		private readonly TradingPlatform.PresentationLayer.Plugins.ViewControllers.NumericViewController compensationNumeric;
		private readonly TradingPlatform.PresentationLayer.Plugins.ViewControllers.LabelViewController scheduleIssueLabel;
		private readonly TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController removeScheduleButton;
		private readonly TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController saveScheduleButton;
		private readonly TradingPlatform.PresentationLayer.Plugins.NativeContextMenu connectionsMenu;
		private readonly TradingPlatform.PresentationLayer.Plugins.NativeMenuItem allConnectionsMenuItem;
	}
}
