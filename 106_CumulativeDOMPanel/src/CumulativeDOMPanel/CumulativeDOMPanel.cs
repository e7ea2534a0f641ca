/*
 * Hosts a panel plugin whose web page shows the aggregated order book of one chosen symbol.
 * Initialize binds a symbol lookup and a checkbox-style button to elements of the panel's browser
 * page, and it must run before CurrentSymbol is assigned, because the setter writes straight to
 * the lookup. A symbol change, a button click and a throttled async timer all call
 * SendDepthOfMarket, which serializes tick size, last price and the aggregated asks and bids to
 * JSON and runs it as a script in the page. Dispose detaches each handler it attached before
 * disposing the controllers.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

using Newtonsoft.Json;
using Localization;

namespace CumulativeDOMPanel;

public sealed class CumulativeDOMPanel : Plugin
{
	/// <summary>
	/// Bound to Ctrl+F9. Its action runs a fixed script in the panel's browser instead of sending
	/// fresh book data.
	/// </summary>
	private class RefreshHotkey : Hotkey
	{
		public RefreshHotkey()
			: base(new HotkeyInformation(NativeKey.F9, NativeModifierKeys.Ctrl, loc.key(StringResources.HotkeyName()), StringResources.HotkeyDescription()))
		{
		}

		public override void Action(object sender)
		{
			// The sender is expected to be the panel itself. Any other sender makes the action do
			// nothing.
			CumulativeDOMPanel cumulativeDOMPanel = sender as CumulativeDOMPanel;
			if (!(cumulativeDOMPanel == null))
			{
				cumulativeDOMPanel.Window.Browser.UpdateHtml(StringResources.ScriptTarget(), HtmlAction.JavaScript, StringResources.HotkeyScript());
			}
		}
	}

	/// <summary>
	/// The custom properties carry a list selection mode and a boolean flag, under keys taken from
	/// StringResources.
	/// </summary>
	public static PluginInfo GetInfo()
	{
		return new PluginInfo
		{
			Name = StringResources.PluginName(),
			Title = StringResources.PluginTitle(),
			Group = (PluginGroup)99,
			ShortName = StringResources.PluginShortName(),
			SortIndex = 10,
			AllowSettings = false,
			CustomProperties = new Dictionary<string, object>
			{
				{
					StringResources.SelectionModePropertyKey(),
					SelectionMode.List
				},
				{
					StringResources.FlagPropertyKey(),
					true
				}
			}
		};
	}

	public override Symbol CurrentSymbol
	{
		get
		{
			// This read tolerates a missing lookup, so the property can be queried before
			// Initialize. The setter has no such guard.
			SymbolLookupViewController obj = symbolLookup;
			return (obj == null) ? null : obj.SelectedSymbol;
		}
		set
		{
			symbolLookup.SelectedSymbol = value;
		}
	}

	/// <summary>
	/// Two layout units wide and one unit high.
	/// </summary>
	public override Size DefaultSize => new Size(2 * base.UnitSize.Width, base.UnitSize.Height);

	private const string ShowOeKey = "showOe";

	private SymbolLookupViewController symbolLookup;

	private ButtonViewController displayButton;

	private JsonSerializerSettings jsonSettings;

	/// <summary>
	/// The symbol whose NewLevel2 event currently has this panel's handler attached, kept so that
	/// handler can be removed on a symbol change or in Dispose.
	/// </summary>
	private Symbol subscribedSymbol;

	/// <summary>
	/// The number of async timer ticks still to skip before the next push. See OnAsyncTimer.
	/// </summary>
	private int timerSkipCount;

	private static readonly List<Hotkey> hotkeys = new List<Hotkey>
	{
		new RefreshHotkey()
	};

	public static List<Hotkey> Hotkeys => hotkeys;

	public override IList<SettingItem> Settings
	{
		get
		{
			IList<SettingItem> settings = base.Settings;
			// The toggle item exists only after InitializeVolumesControl has run. It mirrors the
			// button's checked state so the setter can restore it.
			if (displayButton != null)
			{
				IList<SettingItem> list = settings;
				SettingItemBoolean obj = new SettingItemBoolean(StringResources.ToggleSettingName(), displayButton.Checked)
				{
					Text = loc._(StringResources.ToggleSettingText(), null, StringResources.ToggleSettingDescription())
				};
				list.Add(obj);
			}
			return settings;
		}
		set
		{
			base.Settings = value;
			SettingsHolder settingsHolder = new SettingsHolder(value);
			// Restoring the button needs both the button and an item with the same name the getter
			// writes. Otherwise only the base settings are applied.
			if (displayButton == null || !settingsHolder.TryGetValue(StringResources.ToggleSettingName(), out var toggleItem))
			{
				return;
			}
			displayButton.Checked = (bool)toggleItem.Value;
		}
	}

	public override void Initialize()
	{
		base.Initialize();
		InitializeSymbolLookup();
		InitializeVolumesControl();
		jsonSettings = new JsonSerializerSettings
		{
			StringEscapeHandling = StringEscapeHandling.EscapeHtml
		};
		base.CustomPluginTitle = new SymbolInPluginTitle(this);
	}

	public override void Populate(PluginParameters args = null)
	{
		base.Populate(args);
		if (symbolLookup != null)
		{
			symbolLookup.Populate();
			if (CurrentSymbol == null)
			{
				// If nothing is selected after the lookup is filled, the first symbol known to
				// Core is chosen. With no symbols, FirstOrDefault gives null and the selection
				// stays empty.
				CurrentSymbol = Core.Instance.Symbols.FirstOrDefault();
			}
		}
	}

	private void SendDepthOfMarket(bool symbolChanged = false)
	{
		// With no selection nothing is sent, so the page keeps its previous content.
		if (CurrentSymbol == null)
		{
			return;
		}
		DepthOfMarketAggregatedCollections depthOfMarketAggregatedCollections = CurrentSymbol.DepthOfMarket.GetDepthOfMarketAggregatedCollections();
		// A NaN last price is sent as JSON null rather than as text. Other values use ToString,
		// which formats with the current culture.
		string item = double.IsNaN(CurrentSymbol.Last) ? null : CurrentSymbol.Last.ToString();
		string value = JsonConvert.SerializeObject(new
		{
			tickSize = CurrentSymbol.TickSize,
			SymbolChanged = symbolChanged,
			Last = item,
			Asks = depthOfMarketAggregatedCollections.Asks,
			Bids = depthOfMarketAggregatedCollections.Bids
		}, jsonSettings);
		// The JSON object is placed between the script prefix and suffix and executed as
		// JavaScript in the page.
		base.Window.Browser.UpdateHtml(StringResources.ScriptTarget(), HtmlAction.JavaScript, StringResources.ScriptPrefix() + value + StringResources.ScriptSuffix());
	}

	private void InitializeSymbolLookup()
	{
		symbolLookup = new SymbolLookupViewController(base.Window.Browser, StringResources.SymbolLookupId());
		symbolLookup.Initialize();
		symbolLookup.ValueChanged += SymbolController_ValueChanged;
	}

	protected void InitializeVolumesControl()
	{
		displayButton = new ButtonViewController(base.Window.Browser, StringResources.ToggleButtonId());
		displayButton.Initialize();
		displayButton.Behavior = ButtonViewControllerBehavior.Checkbox;
		displayButton.Click += DisplayButton_Click;
	}

	/// <summary>
	/// A click re-sends the current book at once instead of waiting for the timer.
	/// </summary>
	private void DisplayButton_Click(object sender, System.EventArgs e)
	{
		SendDepthOfMarket();
	}

	protected void SymbolController_ValueChanged(ViewController viewController)
	{
		// The handler is removed from the previous symbol first, so at most one symbol has it
		// attached at any time.
		if (subscribedSymbol != null)
		{
			subscribedSymbol.NewLevel2 -= Symbol_NewLevel2;
		}
		if (symbolLookup.SelectedSymbol != null)
		{
			subscribedSymbol = symbolLookup.SelectedSymbol;
			subscribedSymbol.NewLevel2 += Symbol_NewLevel2;
		}
		else
		{
			subscribedSymbol = null;
		}
		// Passing symbolChanged as true lets the page tell a new symbol from a periodic refresh.
		// The plugin title is refreshed afterwards.
		SendDepthOfMarket(symbolChanged: true);
		base.UpdateTitle();
	}

	private void Symbol_NewLevel2(Symbol symbol, Level2Quote level2, DOMQuote dom)
	{
	}

	public override void OnAsyncTimer()
	{
		base.OnAsyncTimer();
		// After each send, the next five ticks only count down. Starting at 0, tick 1 sends and
		// sets the counter to 5, ticks 2 to 6 count it down to 0, and tick 7 sends again, giving
		// one push every six ticks.
		if (timerSkipCount > 0)
		{
			timerSkipCount--;
			return;
		}
		SendDepthOfMarket();
		timerSkipCount = 5;
	}

	public override void Dispose()
	{
		// The null checks let Dispose run even if Initialize never created these objects. Handlers
		// are detached before disposal so no event reaches a disposed controller.
		if (symbolLookup != null)
		{
			symbolLookup.ValueChanged -= SymbolController_ValueChanged;
			symbolLookup.Dispose();
		}
		if (subscribedSymbol != null)
		{
			subscribedSymbol.NewLevel2 -= Symbol_NewLevel2;
			subscribedSymbol = null;
		}
		if (displayButton != null)
		{
			displayButton.Click -= DisplayButton_Click;
			displayButton.Dispose();
		}
		base.Dispose();
	}
}
