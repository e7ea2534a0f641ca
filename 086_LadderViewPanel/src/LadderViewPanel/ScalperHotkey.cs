/*
 * Binds keyboard shortcuts to the trading commands of a scalper panel. Each static factory builds
 * a ScalperHotkey with a default key and modifier combination, a display name from loc.key, an
 * identifier and a group name. When the hotkey fires, Action takes the sender, logs the trigger
 * and calls the panel method chosen by comparing the hotkey's Id with a fixed set of keys. Each
 * factory passes as its Id the same key that Action tests for that command, so a factory and its
 * branch must be changed together.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using LadderViewPanelPlugins;

namespace LadderViewPanel;
internal class ScalperHotkey : Hotkey
{
    protected const string TradingGroup = "Trading";
    protected const string SetOrderSize = "SET_ORDER_SIZE";
    protected const string SellMarket = "SELL_MARKET";
    protected const string SellBid = "SELL_BID";
    protected const string SellAsk = "SELL_ASK";
    protected const string BuyMarket = "BUY_MARKET";
    protected const string BuyBid = "BUY_BID";
    protected const string BuyAsk = "BUY_ASK";
    protected const string CancelAllOrders = "CANCEL_ALL_ORDERS";
    protected const string CancelBuyOrders = "CANCEL_BUY_ORDERS";
    protected const string CancelClosestBuyOrder = "CANCEL_CLOSEST_BUY_ORDER";
    protected const string CancelFurthestBuyOrder = "CANCEL_FURTHEST_BUY_ORDER";
    protected const string CancelSellOrders = "CANCEL_SELL_ORDERS";
    protected const string CancelClosestSellOrder = "CANCEL_CLOSEST_SELL_ORDER";
    protected const string CancelFurthestSellOrder = "CANCEL_FURTHEST_SELL_ORDER";
    protected const string CloseAllPositions = "CLOSE_ALL_POSITIONS";
    protected const string Flatten = "FLATTEN";
    protected const string ReversePosition = "REVERSE_POSITION";
    protected const string Breakeven = "BREAKEVEN";
    protected const string AdjustSlTp = "ADJUST SL/TP";
    protected const string ReverseAndCancel = "REVERSE_AND_CANCEL";
    protected const string CancelLimitOrders = "CANCEL_LIMIT_ORDERS";
    protected const string CancelStopOrders = "CANCEL_STOP_ORDERS";
    protected const string OrderSizeToMatchPositionSize = "ORDER_SIZE_TO_MATCH_POSITION_SIZE";
    protected const string ToggleKeyboardTrading = "TOGGLE_KEYBOARD_TRADING";
    protected const string ToggleTradingToolbar = "TOGGLE_TRADING_TOOLBAR";

    /// <summary>
    /// Wraps the given HotkeyInformation, whose Id later selects the command in Action.
    /// </summary>
    public ScalperHotkey(HotkeyInformation information)
            : base(information)
    {
    }

    /// <summary>
    /// The sender must be an IScalperTradingCommands panel. For any other sender, or for null, nothing is logged and
    /// nothing runs.
    /// </summary>
    public override void Action(object sender)
    {
        // The as cast gives null for a sender of any other type instead of throwing, which the
        // next check relies on.
        IScalperTradingCommands? panel = sender as IScalperTradingCommands;
        if (panel == null)
        {
            return;
        }

        // The log entry, at Trading level, joins the panel's short plugin name and the hotkey Id.
        // It is written before the Id null check, so a hotkey with a null Id is still logged.
        Core.Instance.Loggers.Log(panel.PluginShortName + a.k.쒵() + base.Information.Id, LoggingLevel.Trading, null);
        string id = base.Information.Id;
        // A null Id cannot match any command key, so the method stops here.
        if (id == null)
        {
            return;
        }

        // Compares the Id with each command key in turn using ordinal string equality. The first
        // match runs exactly one panel method, and an Id that matches none of the keys does
        // nothing.
        if (id == a.k.쓀())
        {
            panel.SellAtBid();
        }
        else if (id == a.k.쓴())
        {
            panel.SellAtAsk();
        }
        else if (id == a.k.쑻())
        {
            panel.BuyAtBid();
        }
        else if (id == a.k.쒁())
        {
            panel.BuyAtAsk();
        }
        else if (id == a.k.쓺())
        {
            panel.Flatten();
        }
        else if (id == a.k.쓠())
        {
            panel.CancelAllOrders();
        }
        else if (id == a.k.쒤())
        {
            panel.CancelBuyOrders();
        }
        else if (id == a.k.쓯())
        {
            panel.CancelFurthestBuyOrder();
        }
        else if (id == a.k.쒉())
        {
            panel.CancelClosestSellOrder();
        }
        else if (id == a.k.쒊())
        {
            panel.CancelSellOrders();
        }
        else if (id == a.k.쓏())
        {
            panel.ReverseAndCancelOrders();
        }
        else if (id == a.k.쒹())
        {
            panel.CancelStopOrders();
        }
        else if (id == a.k.쒌())
        {
            panel.CloseAllPositions();
        }
        else if (id == a.k.쒿())
        {
            panel.CancelLimitOrders();
        }
        else if (id == a.k.쓢())
        {
            panel.SellMarket();
        }
        else if (id == a.k.쒇())
        {
            panel.BuyMarket();
        }
        else if (id == a.k.쓖())
        {
            panel.CancelClosestBuyOrder();
        }
        else if (id == a.k.쒜())
        {
            panel.CancelFurthestSellOrder();
        }
        else if (id == a.k.쓮())
        {
            panel.ReversePosition();
        }
        else if (id == a.k.쑾())
        {
            panel.Breakeven();
        }
        else if (id == a.k.쓎())
        {
            panel.AdjustSlTp();
        }
        else if (id == a.k.쓤())
        {
            panel.ToggleKeyboardTrading();
        }
        else if (id == a.k.쒮())
        {
            panel.ToggleTradingToolbar();
        }
        else if (id == a.k.쒏())
        {
            // This is the last branch. A new command needs both a key test here and a factory that
            // passes the same key as its Id.
            panel.MatchOrderSizeToPosition();
        }
    }

    /// <summary>
    /// The sell hotkeys share the OemPipe key: no modifier sells at market, Alt sells at bid and
    /// Ctrl sells at ask. The Id a.k.쓢() is the value Action maps to SellMarket.
    /// </summary>
    public static Hotkey CreateSellMarket()
    {
        // Every factory takes its GroupName from the same a.k.쒀() call, so all of these hotkeys
        // fall in one group.
        return new ScalperHotkey(new HotkeyInformation(NativeKey.OemPipe, NativeModifierKeys.NONE, loc.key(a.k.쒥()), a.k.쓢()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateSellBid()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.OemPipe, NativeModifierKeys.ALT, loc.key(a.k.쒍()), a.k.쓀()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateSellAsk()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.OemPipe, NativeModifierKeys.CTRL, loc.key(a.k.쑽()), a.k.쓴()) { GroupName = a.k.쒀() });
    }

    /// <summary>
    /// The buy hotkeys mirror the sell set on OemClear: no modifier buys at market, Alt buys at bid
    /// and Ctrl buys at ask. The Id a.k.쒇() is the value Action maps to BuyMarket.
    /// </summary>
    public static Hotkey CreateBuyMarket()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.OemClear, NativeModifierKeys.NONE, loc.key(a.k.쓈()), a.k.쒇()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateBuyBid()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.OemClear, NativeModifierKeys.ALT, loc.key(a.k.쓛()), a.k.쑻()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateBuyAsk()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.OemClear, NativeModifierKeys.CTRL, loc.key(a.k.쓸()), a.k.쒁()) { GroupName = a.k.쒀() });
    }

    /// <summary>
    /// Three defaults share C and differ by modifier: Alt+C cancels all orders, plain C closes all
    /// positions and Alt+Shift+C flattens.
    /// </summary>
    public static Hotkey CreateCancelAllOrders()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.C, NativeModifierKeys.ALT, loc.key(a.k.쒄()), a.k.쓠()) { GroupName = a.k.쒀() });
    }

    /// <summary>
    /// Created with NativeKey.NONE and no modifiers, so it has no default key combination. The same
    /// holds for every later factory that passes NativeKey.NONE.
    /// </summary>
    public static Hotkey CreateCancelBuyOrders()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.NONE, NativeModifierKeys.NONE, loc.key(a.k.쒓()), a.k.쒤()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateCancelClosestBuyOrder()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.NONE, NativeModifierKeys.NONE, loc.key(a.k.쒦()), a.k.쓖()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateCancelFurthestBuyOrder()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.NONE, NativeModifierKeys.NONE, loc.key(a.k.쓧()), a.k.쓯()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateCancelSellOrders()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.NONE, NativeModifierKeys.NONE, loc.key(a.k.쓗()), a.k.쒊()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateCancelClosestSellOrder()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.NONE, NativeModifierKeys.NONE, loc.key(a.k.쒷()), a.k.쒉()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateCancelFurthestSellOrder()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.NONE, NativeModifierKeys.NONE, loc.key(a.k.쓝()), a.k.쒜()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateCloseAllPositions()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.C, NativeModifierKeys.NONE, loc.key(a.k.쒙()), a.k.쒌()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateFlatten()
    {
        // The modifier flags are combined with bitwise OR, so this default needs both Alt and
        // Shift held down with C.
        return new ScalperHotkey(new HotkeyInformation(NativeKey.C, NativeModifierKeys.ALT | NativeModifierKeys.SHIFT, loc.key(a.k.쓍()), a.k.쓺()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateReversePosition()
    {
        // Alt+V reverses the position; no other default in this class uses V.
        return new ScalperHotkey(new HotkeyInformation(NativeKey.V, NativeModifierKeys.ALT, loc.key(a.k.쓞()), a.k.쓮()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateBreakeven()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.NONE, NativeModifierKeys.NONE, loc.key(a.k.쓐()), a.k.쑾()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateAdjustSlTp()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.NONE, NativeModifierKeys.NONE, loc.key(a.k.쓄()), a.k.쓎()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateReverseAndCancel()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.NONE, NativeModifierKeys.NONE, loc.key(a.k.쒲()), a.k.쓏()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateCancelLimitOrders()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.NONE, NativeModifierKeys.NONE, loc.key(a.k.쒟()), a.k.쒿()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateCancelStopOrders()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.NONE, NativeModifierKeys.NONE, loc.key(a.k.쒫()), a.k.쒹()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateOrderSizeToMatchPositionSize()
    {
        // The Id a.k.쒏() is the value Action maps to MatchOrderSizeToPosition.
        return new ScalperHotkey(new HotkeyInformation(NativeKey.NONE, NativeModifierKeys.NONE, loc.key(a.k.쓳()), a.k.쒏()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateToggleKeyboardTrading()
    {
        return new ScalperHotkey(new HotkeyInformation(NativeKey.NONE, NativeModifierKeys.NONE, loc.key(a.k.쒑()), a.k.쓤()) { GroupName = a.k.쒀() });
    }

    public static Hotkey CreateToggleTradingToolbar()
    {
        // The Id a.k.쒮() is the value Action maps to ToggleTradingToolbar.
        return new ScalperHotkey(new HotkeyInformation(NativeKey.NONE, NativeModifierKeys.NONE, loc.key(a.k.쓌()), a.k.쒮()) { GroupName = a.k.쒀() });
    }
}
