/*
 * Defines the row model for time-and-sales entries and the concrete panel class the platform
 * loads. A row is built from a live quote, a live trade, or a historical trade or quote tick.
 * Trade-based rows fill the price, size, aggressor and trade fields and leave bid and ask null;
 * quote-based rows do the reverse, so the null columns show which kind a row is. The panel
 * describes itself to the platform, registers the linking service, publishes symbol changes to
 * linked panels, and exposes a static hotkey list.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;

namespace TimeAndSalesPanel;

public class TimeAndSalesBusinessObject
{
    public Symbol Symbol { get; }

    public DateTime? Time { get; }

    public double? Last { get; }

    /// <summary>
    /// Size is the only property with a setter; every other value is fixed when the row is created.
    /// </summary>
    public double? Size { get; set; }

    public AggressorFlag? AggressorFlag { get; }

    public double? Bid { get; }

    public double? BidSize { get; }

    public double? Ask { get; }

    public double? AskSize { get; }

    public double? OpenInterest { get; }

    public TickDirection? TickDirection { get; }

    public TickDirection? BidTickDirection { get; }

    public TickDirection? AskTickDirection { get; }

    public string Seller { get; }

    public string Buyer { get; }

    public string TradeID { get; }

    public TimeAndSalesBusinessObject(Quote quote, Symbol symbol)
    {
        Ask = quote.Ask;
        AskSize = quote.AskSize;
        AskTickDirection = quote.AskTickDirection;
        Bid = quote.Bid;
        BidSize = quote.BidSize;
        BidTickDirection = quote.BidTickDirection;
        Time = quote.Time;
        Symbol = symbol;
    }

    /// <summary>
    /// Only this constructor sets TradeID. A historical trade leaves it null.
    /// </summary>
    public TimeAndSalesBusinessObject(Last last, Symbol symbol)
    {
        Last = last.Price;
        Size = last.Size;
        Time = last.Time;
        AggressorFlag = last.AggressorFlag;
        Symbol = symbol;
        TickDirection = last.TickDirection;
        OpenInterest = last.OpenInterest;
        Buyer = last.Buyer;
        Seller = last.Seller;
        TradeID = last.TradeId;
    }

    /// <summary>
    /// A historical trade takes its size from Volume and its time from TimeLeft.
    /// </summary>
    public TimeAndSalesBusinessObject(HistoryItemLast lastTick, Symbol symbol)
    {
        Last = lastTick.Price;
        Size = lastTick.Volume;
        Time = lastTick.TimeLeft;
        AggressorFlag = lastTick.AggressorFlag;
        TickDirection = lastTick.TickDirection;
        OpenInterest = lastTick.OpenInterest;
        Symbol = symbol;
        Buyer = lastTick.Buyer;
        Seller = lastTick.Seller;
    }

    /// <summary>
    /// Mirrors the live quote constructor, but takes its time from TimeLeft.
    /// </summary>
    public TimeAndSalesBusinessObject(HistoryItemTick tick, Symbol symbol)
    {
        Ask = tick.Ask;
        AskSize = tick.AskSize;
        AskTickDirection = tick.AskTickDirection;
        Bid = tick.Bid;
        BidSize = tick.BidSize;
        BidTickDirection = tick.BidTickDirection;
        Time = tick.TimeLeft;
        Symbol = symbol;
    }
}

/// <summary>
/// Panel that enable access plugin functionality.
/// </summary>
public class TimeAndSalesPanel : TimeAndSales, ILinkable
{
    /// <summary>
    /// Get information about plugin.
    /// </summary>
    public static PluginInfo GetInfo()
    {
        // Starts from the platform's panel window defaults, then turns on drag-and-drop and turns
        // off browser use.
        NativeWindowParameters windowParameters = NativeWindowParameters.Panel;
        windowParameters.AllowDrop = true;
        windowParameters.BrowserUsageType = BrowserUsageType.None;

        // The custom properties mark the panel to be restored on startup and allowed to save and
        // restore.
        PluginInfo info = new()
        {
            Name = nameof(TimeAndSalesPanel),
            Title = loc.key("TIME_AND_SALES"),
            Group = PluginGroup.LastUpdates,
            ShortName = "TS",
            SortIndex = 30,
            WindowParameters = windowParameters,
            HelpURL = "https://trading-help.selverel.com/en/docs/charts-guide/trading-panels/time-_-sales-panel",
            CustomProperties = new Dictionary<string, object>
            {
                {PluginInfo.Keys.RESTORE_ON_STARTUP, true},
                {PluginInfo.Keys.ALLOW_SAVE_RESTORE, true},
            }
        };

        return info;
    }

    /// <summary>
    /// Initialize plugin.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        // This registration happens after base setup. LinkingState and the LinkingStateChanged
        // accessors below look up this service on every call, so they depend on it.
        base.RegisterService<LinkingPluginService>(null);
    }

    private protected override void SymbolController_ValueChanged()
    {
        base.SymbolController_ValueChanged();
        // The base handler runs first, and then the current Symbol is published to the symbol
        // linking scope.
        this.PublishLinking(LinkingScope.Symbol, Symbol);
    }

    public LinkingState LinkingState => base.GetService<LinkingPluginService>().LinkingState;

    public event EventHandler<LinkingEntityEventArgs> LinkingStateChanged
    {
        // Handlers are stored on the service, not on this panel.
        add => base.GetService<LinkingPluginService>().LinkingStateChanged += value;
        remove => base.GetService<LinkingPluginService>().LinkingStateChanged -= value;
    }

    public static List<Hotkey> Hotkeys => hotkeys;

    /// <summary>
    /// One static list, built once for the type, is shared by all panel instances, and Hotkeys
    /// returns that same mutable list.
    /// </summary>
    private static readonly List<Hotkey> hotkeys = new()
    {
        TimeAndSalesHotkey.ClearAllHotkey(),
        TimeAndSalesHotkey.AggregateTradesHotkey()
    };

}
