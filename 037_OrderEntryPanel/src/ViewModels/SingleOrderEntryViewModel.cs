/*
 * Adds a margin-info panel, a command that copies bid or ask into the order's price item, and a
 * one-time fill of default prices once quotes arrive. Margin info is rebuilt on population, symbol
 * and account changes, and its values are refreshed on each tick while it is visible. Visibility
 * is the user's flag combined with whether margin info is available, and each of those two setters
 * recomputes it. A static per-symbol cache holds the last edited quantity setting. It is written
 * when that setting changes and read back when the symbol is selected, so every instance shares
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.ViewModels
{
    public class SingleOrderEntryViewModel : RegularOrderEntryViewModel
	{
		private IList<SettingItem> marginInfoParameters;

		private bool marginInfoVisible;

		private ICommand setPriceCommand;

		private bool showMarginInfo;

		private bool isMarginInfoAllowed;

		private bool defaultPricesPending;

		[Bindable("marginInfoParameters")]
		private IList<SettingItem> MarginInfoParameters
		{
			get
			{
				return this.marginInfoParameters;
			}
			set
			{
				base.SetValue<IList<SettingItem>>(ref this.marginInfoParameters, value, null, a.bm.쒇쒃());
			}
		}

		[Bindable("marginInfoVisible")]
		private bool MarginInfoVisible
		{
			get
			{
				return this.marginInfoVisible;
			}
			set
			{
				base.SetValue<bool>(ref this.marginInfoVisible, value, null, a.bm.쒇쓅());
			}
		}

		[Bindable("setPriceCommand")]
		public ICommand SetPriceCommand
		{
			get
			{
				// Created on first read and reused afterwards.
				return this.setPriceCommand ?? (this.setPriceCommand = new BindingCommand(new System.Action<object>(this.SetPrice), null));
			}
		}

		public override IList<SettingItem> Settings
		{
			get
			{
				IList<SettingItem> settings = base.Settings;
				// Sort index 1100 places this flag after the symbol-lookup flag at 1000.
				settings.Add(new SettingItemBoolean(a.bm.쒇쒣(), ShowMarginInfo, 0)
				{
					Text = loc._(a.bm.쒇쓬(), null, a.bm.쒇쒰()),
					SortIndex = 1100
				});
				return settings;
			}
			set
			{
				base.Settings = value;
				ShowMarginInfo = value.GetValueOrDefault<bool>(ShowMarginInfo, new string[]
				{
					a.bm.쒇쒣()
				});
			}
		}

		/// <summary>
		/// Static, so one plain dictionary is shared by every instance. Keys are Symbol objects.
		/// </summary>
		public static IDictionary<Symbol, IList<SettingItem>> SettingsForSymbolCache
		{
			get
			{
				return SingleOrderEntryViewModel.settingsForSymbolCache;
			}
			set
			{
				SingleOrderEntryViewModel.settingsForSymbolCache = value;
			}
		}

		[Bindable("showMarginInfo")]
		private bool ShowMarginInfo
		{
			get
			{
				return this.showMarginInfo;
			}
			set
			{
				base.SetValue<bool>(ref this.showMarginInfo, value, null, a.bm.쒇쓁());
				this.UpdateMarginInfoVisibility();
			}
		}

		[Bindable("marginInfoAllowed")]
		private bool IsMarginInfoAllowed
		{
			get
			{
				return this.isMarginInfoAllowed;
			}
			set
			{
				base.SetValue<bool>(ref this.isMarginInfoAllowed, value, null, a.bm.쒇쒝());
				this.UpdateMarginInfoVisibility();
			}
		}

		public SingleOrderEntryViewModel()
		{
			this.ShowMarginInfo = true;
		}

		private protected override void PopulateSettings(OrderEntryModel orderEntryModel)
		{
			base.PopulateSettings(orderEntryModel);
			this.RefreshMarginInfo();
		}

		public override void OnTimerTick()
		{
			// The whole tick is skipped during population, including the base handling that
			// recomputes the trading-enabled flag.
			if (base.IsPopulatingNow)
			{
				return;
			}
			base.OnTimerTick();
			this.UpdateMarginInfo();
			// Default prices wait until the symbol has both a bid and an ask. They are applied
			// only once after each SetSymbol call.
			if (!this.defaultPricesPending || this.Symbol == null || double.IsNaN(this.Symbol.Bid) || double.IsNaN(this.Symbol.Ask))
			{
				return;
			}
			// The flag is cleared before applying, so default prices are written only once per
			// symbol selection, even if later ticks bring new quotes.
			this.defaultPricesPending = false;
			if (base.PriceApplyingBehavior == 0)
			{
				OrderType orderType = this.OrderType;
				if (orderType != null)
				{
					orderType.SetDefaultPrices(this.AdditionalParameters.ToArray<SettingItem>(), this.GetOrderParameters());
				}
			}
			// After the first quote-driven pass, ExecutionPriceBehaviorSupported is reset to None.
			if (base.PriceApplyingBehavior == PriceApplyingBehavior.ExecutionPriceBehaviorSupported)
			{
				base.PriceApplyingBehavior = PriceApplyingBehavior.None;
			}
		}

		private protected override void SetSymbol()
		{
			base.SetSymbol();
			IList<SettingItem> settingItems;
			// By this point the base class has rebuilt the parameters for the new symbol. Values
			// cached for that symbol are then copied into them by name.
			if (this.Symbol != null && SingleOrderEntryViewModel.SettingsForSymbolCache.TryGetValue(this.Symbol, out settingItems))
			{
				IList<SettingItem> additionalParameters = this.AdditionalParameters;
				if (additionalParameters != null)
				{
					additionalParameters.UpdateValues(settingItems, false, new string[0]);
				}
			}
			this.RefreshMarginInfo();
			this.defaultPricesPending = true;
		}

		private protected override void SetAccount()
		{
			base.SetAccount();
			this.RefreshMarginInfo();
		}

		/// <summary>
		/// A null element goes straight to caching. A non-null element is cached only when it is a
		/// view controller for the quantity-defining setting.
		/// </summary>
		private protected override void SettingItemChanged(object element)
		{
			base.SettingItemChanged(element);
			if (element != null)
			{
				SettingItemViewController settingItemViewController = element as SettingItemViewController;
				if (settingItemViewController == null || settingItemViewController.SettingItem == null || settingItemViewController.SettingItem.Name != this.QuantityDefiningSettingName)
				{
					return;
				}
			}
			SettingItem settingItem = this.AdditionalParameters?.GetItemByName(this.QuantityDefiningSettingName);
			if (settingItem == null)
			{
				// When the quantity-defining item is absent, a second named item is cached
				// instead.
				settingItem = this.AdditionalParameters?.GetItemByName(a.bm.쒢());
			}
			if (settingItem == null || this.Symbol == null)
			{
				return;
			}
			// The live item object is stored, not a copy, and it replaces any earlier entry for
			// the symbol.
			SingleOrderEntryViewModel.SettingsForSymbolCache[this.Symbol] = new List<SettingItem>
			{
				settingItem
			};
		}

		/// <summary>
		/// Nothing happens unless a symbol and a type exist, the type names a price item, the
		/// argument is a PriceType, the chosen quote is a number and the item exists.
		/// </summary>
		private void SetPrice(object settingValue)
		{
			PriceType priceType;
			if (this.Symbol == null || this.OrderType == null || string.IsNullOrEmpty(this.OrderType.PriceItemId) || !(settingValue is PriceType))
			{
				return;
			}
			priceType = (PriceType)settingValue;
			// Price type 7 takes the bid; every other price type takes the ask.
			double price = (priceType == (PriceType)7) ? this.Symbol.Bid : this.Symbol.Ask;
			if (double.IsNaN(price))
			{
				return;
			}
			SettingItem itemByName = this.AdditionalParameters.GetItemByName(this.OrderType.PriceItemId);
			if (itemByName == null)
			{
				return;
			}
			itemByName.Value = price;
		}

		/// <summary>
		/// This replaces the whole list, while UpdateMarginInfo updates values in place. With no
		/// symbol or no margin info, IsMarginInfoAllowed becomes false and the list is empty.
		/// </summary>
		private void RefreshMarginInfo()
		{
			MarginInfo marginInfo = (this.Symbol != null) ? this.Symbol.GetMarginInfo(this.GetOrderParameters()) : null;
			this.IsMarginInfoAllowed = (marginInfo != null);
			IList<SettingItem> marginInfoParameters;
			if (marginInfo == null)
			{
				marginInfoParameters = null;
			}
			else
			{
				marginInfoParameters = marginInfo.Parameters;
			}
			this.MarginInfoParameters = (marginInfoParameters ?? new List<SettingItem>());
		}

		private void UpdateMarginInfo()
		{
			if (!this.MarginInfoVisible)
			{
				return;
			}
			MarginInfo marginInfo = (this.Symbol != null) ? this.Symbol.GetMarginInfo(this.GetOrderParameters()) : null;
			SettingItem[] array = (marginInfo != null) ? marginInfo.Parameters : null;
			if (array == null)
			{
				this.MarginInfoParameters = new List<SettingItem>();
				return;
			}
			// Values are matched by name. Visibility is copied separately in the loop below.
			this.MarginInfoParameters.UpdateValues(array, false, Array.Empty<string>());
			foreach (SettingItem settingItem in this.MarginInfoParameters)
			{
				SettingItem itemByName = array.GetItemByName(settingItem.Name);
				if (itemByName != null)
				{
					settingItem.Visible = itemByName.Visible;
				}
			}
		}

		private void UpdateMarginInfoVisibility()
		{
			this.MarginInfoVisible = (this.ShowMarginInfo && this.IsMarginInfoAllowed);
		}

		private static IDictionary<Symbol, IList<SettingItem>> settingsForSymbolCache = new Dictionary<Symbol, IList<SettingItem>>();
	}
}
