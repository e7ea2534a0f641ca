/*
 * Holds a replay symbol's quote-generation settings for the DOM, Last and Mark streams, plus its
 * clearing options, and maps them to and from the platform's setting items. The constructor fills
 * defaults, and the Settings getter builds the editable list on top of the base settings. The
 * setter reads an edited list back by item name, so names in both must match. Each generation
 * group delegates to its own parameters object, while the clearing fields become separate items
 * under a Clearing separator.
 */
using System.Collections.Generic;
using System.Linq;
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
using TradingPlatform.BusinessLayer;

namespace SimulationEnvironmentControls.Models;

public sealed partial class SymboltemMarketReplay : SymbolItem, IValidtaeParametrs
{
	public QuoteGenerationParametersDom DomQuoteGenerationParameters { get; set; }
	public QuoteGenerationParameters LastQuoteGenerationParameters { get; set; }
	public QuoteGenerationParameters MarkQuoteGenerationParameters { get; set; }
	/// <summary>
	/// Clearing fields are written one by one through the Settings setter, so this object is
	/// changed in place rather than replaced.
	/// </summary>
	public EmulatorBasedHelper.ClearingParameters ClearingParameters { get; set; }

	public SymboltemMarketReplay()
	{
		// Defaults: DOM quotes come only from bars, and every stream uses one-minute bars,
		// close-only modelling, a tick step of 1 and automatic direction.
		DomQuoteGenerationParameters = new QuoteGenerationParametersDom
		{
			HistoryType = EmulatorBasedHelper.HistoryPlayerSourceType.OnlyBars,
			Period = Period.MIN1,
			ModellingSchema = EmulatorBasedHelper.ModellingSchema.OnlyClose,
			TickSizeStep = 1,
			EveryPriceInsideBarDirection = EmulatorBasedHelper.EveryPriceInsideBarDirection.Auto
		};
		// Last generation follows the general settings while Mark starts disabled; SettingGroup
		// tells the two otherwise identical sets apart.
		LastQuoteGenerationParameters = new QuoteGenerationParameters
		{
			EnableGeneration = QuoteGenerationParametersGenerationType.UsingGeneralSettings,
			Period = Period.MIN1,
			ModellingSchema = EmulatorBasedHelper.ModellingSchema.OnlyClose,
			TickSizeStep = 1,
			EveryPriceInsideBarDirection = EmulatorBasedHelper.EveryPriceInsideBarDirection.Auto,
			SettingGroup = "Last"
		};
		MarkQuoteGenerationParameters = new QuoteGenerationParameters
		{
			EnableGeneration = QuoteGenerationParametersGenerationType.Disabled,
			Period = Period.MIN1,
			ModellingSchema = EmulatorBasedHelper.ModellingSchema.OnlyClose,
			TickSizeStep = 1,
			EveryPriceInsideBarDirection = EmulatorBasedHelper.EveryPriceInsideBarDirection.Auto,
			SettingGroup = "Mark"
		};
		// ClearingType is not set here, so it keeps the default of the ClearingParameters type.
		ClearingParameters = new EmulatorBasedHelper.ClearingParameters
		{
			GenerateAdditionalQuotesForClearing = true,
			SwapCalculationSettings = new EmulatorBasedHelper.FeeCalculationSettings(),
			DeliveryDays = 2
		};
	}

	public override IList<SettingItem> Settings
	{
		get
		{
			// Each generation group is added as a named group, and the setter matches on that
			// name.
			IList<SettingItem> settings = base.Settings;
			IList<SettingItem> domSettings = DomQuoteGenerationParameters.Settings;
			// The separators are ordered 10, 20 and 30, putting DOM, Last and Mark in that order;
			// Last and Mark have empty captions.
			SettingItemSeparatorGroup domSeparatorGroup = new SettingItemSeparatorGroup("DOM generation parameters", 10);
			foreach (SettingItem item in domSettings)
			{
				item.SeparatorGroup = domSeparatorGroup;
			}
			settings.Add(new SettingItemGroup("DomQuoteGenerationParameters", domSettings));
			IList<SettingItem> lastSettings = LastQuoteGenerationParameters.Settings;
			SettingItemSeparatorGroup lastSeparatorGroup = new SettingItemSeparatorGroup("", 20);
			foreach (SettingItem item in lastSettings)
			{
				item.SeparatorGroup = lastSeparatorGroup;
			}
			settings.Add(new SettingItemGroup("LastQuoteGenerationParameters", lastSettings));
			IList<SettingItem> markSettings = MarkQuoteGenerationParameters.Settings;
			SettingItemSeparatorGroup markSeparatorGroup = new SettingItemSeparatorGroup("", 30);
			foreach (SettingItem item in markSettings)
			{
				item.SeparatorGroup = markSeparatorGroup;
			}
			settings.Add(new SettingItemGroup("MarkQuoteGenerationParameters", markSettings));
			SettingItemSeparatorGroup clearingSeparatorGroup = new SettingItemSeparatorGroup("Clearing", 1000);
			// The select values are the enum values cast to int, and the setter casts them back
			// the same way.
			List<SelectItem> clearingTypeSelectList = new List<SelectItem>
			{
				new SelectItem(TradingPlatform.BusinessLayer.loc._("None"), (int)ClearingType.None),
				new SelectItem(TradingPlatform.BusinessLayer.loc._("Close"), (int)ClearingType.Close),
				new SelectItem(TradingPlatform.BusinessLayer.loc._("Swap"), (int)ClearingType.Swap),
				new SelectItem(TradingPlatform.BusinessLayer.loc._("Delivery"), (int)ClearingType.Delivery)
			};
			// If the current clearing type matches no listed item, FirstOrDefault passes null as
			// the selection.
			settings.Add(new SettingItemSelectorLocalized("ClearingType", clearingTypeSelectList.FirstOrDefault((SelectItem i) => (ClearingType)i.Value == ClearingParameters.ClearingType), clearingTypeSelectList, 0)
			{
				SortIndex = 110,
				Text = TradingPlatform.BusinessLayer.loc._("Clearing type"),
				SeparatorGroup = clearingSeparatorGroup
			});
			// The visibility relations pick the list item with numeric value 1, 2 or 3, so they
			// depend on ClearingType's numbers; First throws if none matches.
			settings.Add(new SettingItemBoolean("GenerateAdditionalQuotesForClearing", ClearingParameters.GenerateAdditionalQuotesForClearing)
			{
				SortIndex = 120,
				Text = TradingPlatform.BusinessLayer.loc._("Generate additional quotes for clearing"),
				Relation = new SettingItemRelationVisibility("ClearingType", clearingTypeSelectList.First((SelectItem m) => (int)m.Value == 1)),
				SeparatorGroup = clearingSeparatorGroup
			});
			// One relation instance is shared by the swap value and swap measurement items, so
			// they show and hide together.
			SettingItemRelationVisibility swapVisabilityRelation = new SettingItemRelationVisibility("ClearingType", clearingTypeSelectList.First((SelectItem m) => (int)m.Value == 2));
			// Without a symbol or quoting currency, the increment falls back to 2.0 and the
			// precision to 2 places.
			settings.Add(new SettingItemDouble("SwapValue", ClearingParameters.SwapCalculationSettings.FeeValue)
			{
				Text = TradingPlatform.BusinessLayer.loc._("Swap value"),
				Increment = Symbol?.QuotingCurrency?.MinimumChange ?? 2.0,
				SortIndex = 130,
				DecimalPlaces = (Symbol?.QuotingCurrency?.Precision ?? 2),
				Relation = swapVisabilityRelation,
				SeparatorGroup = clearingSeparatorGroup
			});
			SelectItem[] swapMeasurmentsOrigin = new SelectItem[4]
			{
				new SelectItem(TradingPlatform.BusinessLayer.loc._("None"), (int)FeeMeasurement.None),
				new SelectItem(TradingPlatform.BusinessLayer.loc._("Absolute"), (int)FeeMeasurement.Absolute),
				new SelectItem(TradingPlatform.BusinessLayer.loc._("Absolute per lot"), (int)FeeMeasurement.AbsolutePerLot),
				new SelectItem(TradingPlatform.BusinessLayer.loc._("Percent"), (int)FeeMeasurement.Percent)
			};
			settings.Add(new SettingItemSelectorLocalized("SwapMeasurement", swapMeasurmentsOrigin.FirstOrDefault((SelectItem i) => (FeeMeasurement)i.Value == ClearingParameters.SwapCalculationSettings.Measurement), new List<SelectItem>(swapMeasurmentsOrigin))
			{
				Text = TradingPlatform.BusinessLayer.loc._("SwapMeasurement"),
				SortIndex = 140,
				Relation = swapVisabilityRelation,
				SeparatorGroup = clearingSeparatorGroup
			});
			// The editor limits delivery days to 1 through 100.
			settings.Add(new SettingItemInteger("DeliveryDays", ClearingParameters.DeliveryDays)
			{
				Text = TradingPlatform.BusinessLayer.loc._("Days to delivery"),
				SortIndex = 150,
				Minimum = 1,
				Maximum = 100,
				Relation = new SettingItemRelationVisibility("ClearingType", clearingTypeSelectList.First((SelectItem m) => (int)m.Value == 3)),
				SeparatorGroup = clearingSeparatorGroup
			});
			return settings;
		}
		set
		{
			// Base settings are applied first; the loop then handles only the names this class
			// adds and ignores the rest.
			base.Settings = value;
			foreach (SettingItem item in value)
			{
				switch (item.Name)
				{
				case "DomQuoteGenerationParameters":
					// The as cast yields null when the group value is not a setting list, and that
					// null is passed on.
					DomQuoteGenerationParameters.Settings = item.Value as IList<SettingItem>;
					break;
				case "LastQuoteGenerationParameters":
					LastQuoteGenerationParameters.Settings = item.Value as IList<SettingItem>;
					break;
				case "MarkQuoteGenerationParameters":
					MarkQuoteGenerationParameters.Settings = item.Value as IList<SettingItem>;
					break;
				case "ClearingType":
					// Selector values arrive as a SelectItem holding a boxed int, so both casts
					// are needed before the enum conversion.
					ClearingParameters.ClearingType = (ClearingType)(int)((SelectItem)item.Value).Value;
					break;
				case "GenerateAdditionalQuotesForClearing":
					ClearingParameters.GenerateAdditionalQuotesForClearing = (bool)item.Value;
					break;
				case "SwapValue":
					ClearingParameters.SwapCalculationSettings.FeeValue = (double)item.Value;
					break;
				case "SwapMeasurement":
					ClearingParameters.SwapCalculationSettings.Measurement = (FeeMeasurement)(int)((SelectItem)item.Value).Value;
					break;
				case "DeliveryDays":
					ClearingParameters.DeliveryDays = (int)item.Value;
					break;
				}
			}
		}
	}

	private static HistoryType Convert(EmulatorBasedHelper.HistoryPlayerSourceType x)
	{
		// A value outside the listed cases throws instead of mapping to a default.
		return x switch
		{
			EmulatorBasedHelper.HistoryPlayerSourceType.BarsIfNoTickInActiveSession => HistoryType.Bid, 
			EmulatorBasedHelper.HistoryPlayerSourceType.OnlyTick => HistoryType.Last, 
			EmulatorBasedHelper.HistoryPlayerSourceType.OnlyBidTick => HistoryType.MarkPrice, 
			EmulatorBasedHelper.HistoryPlayerSourceType.OnlyBars => HistoryType.BidAsk, 
			EmulatorBasedHelper.HistoryPlayerSourceType.OnlyBidAskTick => HistoryType.Mark, 
			EmulatorBasedHelper.HistoryPlayerSourceType.OnlyAskTick => HistoryType.Ask, 
			_ => throw new System.Exception("Unknown history type"), 
		};
	}
}
