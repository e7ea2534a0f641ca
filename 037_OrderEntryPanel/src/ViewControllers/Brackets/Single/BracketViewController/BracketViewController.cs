/*
 * Drives one stop-loss or take-profit input of an HTML order panel. The host sets order context
 * through bindable properties, while an IBracketBehavior supplies rule checks, tick direction and
 * bracket construction. Setters and quotes only raise a dirty flag, and OnTimerTick turns it into
 * one recomputation of the tick label and net PnL. Bracket, Value and IsTrailing feed each other,
 * and updatingFromEvent keeps copies from the holder from rebuilding it. Initialize binds the
 * view, Populate pushes state to the page, and Dispose drops the quote subscription.
 */
namespace OrderEntryPanel.ViewControllers.Brackets.Single.BracketViewController;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BindableAttribute = TradingPlatform.BusinessLayer.DataBinding.BindableAttribute;
using System.Linq;
using System.Windows.Input;
using OrderEntryPanel.ViewControllers.Brackets.Single.Behaviors;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

public class BracketViewController : BindableEntity, IBracketViewController
{
    #region Fields

    private Symbol symbol;
    private Account account;
    private OrderType orderType;
    private Side side;
    private double quantity;
    private double price;
    private double triggerPrice;
    private double value;
    private bool isTrailing;
    private bool isTrailingAllowed;
    private SlTpHolder bracket;
    private bool visible;
    private bool show;
    private decimal maximum;
    private decimal minimum;
    private decimal increment;
    private int decimalPlaces;
    private PnLItem pnl;
    private string ticksText;
    private readonly ICommand checkedChangedCommand;
    /// <summary>
    /// When true, the bracket is priced against a position: GetPriceMeasurement gives Absolute
    /// unless trailing, and GetPrimaryPrice uses a quote with no order price involved.
    /// </summary>
    private bool calculateForPosition;
    // UI control
    private readonly BracketView view;
    // Browser
    private readonly IHtmlBindable browser;
    // Element ID used to control the bracket view
    private readonly string elementId;
    // Bracket behavior
    private readonly IBracketBehavior behavior;
    // Update UI
    private bool shouldTimerTick;
    /// <summary>
    /// Set while OnBracketChanged copies the holder into Value and IsTrailing, so those setters
    /// don't build a new holder from values just read out of it.
    /// </summary>
    private bool updatingFromEvent;

    #endregion

    #region Properties

    [Bindable("symbol")]
    public Symbol Symbol
    {
        get
        {
            return this.symbol;
        }
        set
        {
            // The old symbol is read before SetValue so its NewQuote handler can be removed,
            // leaving one subscription at a time.
            var oldSymbol = this.Symbol;
            if (!this.SetValue(ref this.symbol, value))
                return;

            if (oldSymbol != null)
                oldSymbol.NewQuote -= this.OnSymbolQuote;

            if (this.Symbol != null)
                this.Symbol.NewQuote += this.OnSymbolQuote;

            // A new symbol can change rule results and tick size, so visibility is rechecked
            // before the bracket is reapplied to the input limits.
            this.UpdateVisibility();
            this.OnBracketChanged(this.Bracket);
            this.UpdateProperties();
        }
    }

    [Bindable("account")]
    public Account Account
    {
        get
        {
            return this.account;
        }
        set
        {
            if (!this.SetValue(ref this.account, value))
                return;

            this.UpdateVisibility();
            this.OnBracketChanged(this.Bracket);
        }
    }

    [Bindable("orderType")]
    public OrderType OrderType
    {
        get
        {
            return this.orderType;
        }
        set
        {
            if (!this.SetValue(ref this.orderType, value))
                return;

            // The order type affects rule results and the default price measurement, so both
            // visibility and input mode are refreshed.
            this.UpdateVisibility();
            this.OnBracketChanged(this.Bracket);
        }
    }

    [Bindable("side")]
    public Side Side
    {
        get => this.side;
        set
        {
            if (!this.SetValue(ref this.side, value))
                return;

            this.UpdateProperties();
        }
    }

    [Bindable("quantity")]
    public double Quantity
    {
        get => this.quantity;
        set
        {
            if (!this.SetValue(ref this.quantity, value))
                return;

            this.UpdateProperties();
        }
    }

    [Bindable("price")]
    public double Price
    {
        get => this.price;
        set
        {
            if (!this.SetValue(ref this.price, value))
                return;

            this.UpdateProperties();
        }
    }

    [Bindable("triggerPrice")]
    public double TriggerPrice
    {
        get => this.triggerPrice;
        set
        {
            if (!this.SetValue(ref this.triggerPrice, value))
                return;

            this.UpdateProperties();
        }
    }

    [Bindable("value")]
    public double Value
    {
        get => this.value;
        set
        {
            if (!this.SetValue(ref this.value, value))
                return;

            // Nothing is rebuilt while OnBracketChanged is copying from the holder. With no
            // bracket, Value is only the pending input that OnCommandChanged uses when the box is
            // checked.
            if (this.Bracket == null || this.updatingFromEvent)
                return;

            // An edited value replaces the holder while keeping its measurement and trailing flag.
            // The Bracket setter then runs OnBracketChanged again.
            this.Bracket = this.behavior.CreateBracket(this.Value, this.Bracket.PriceMeasurement, this.Bracket.IsTrailing);
            this.UpdateProperties();
        }
    }

    [Bindable("isTrailing")]
    public bool IsTrailing
    {
        get => this.isTrailing;
        set
        {
            if (!this.SetValue(ref this.isTrailing, value))
                return;

            if (this.Bracket == null || this.updatingFromEvent)
                return;

            // Trailing forces Offset, so the value is reset through GetValueToFill (1 in offset
            // mode) instead of reusing a price. An undetermined measurement leaves the bracket
            // unchanged.
            var priceMeasurement = GetPriceMeasurement(this.Symbol, this.Account, this.OrderType, this.CalculateForPosition, this.IsTrailing);
            if (priceMeasurement == null)
                return;

            this.Bracket = this.behavior.CreateBracket(this.GetValueToFill(), priceMeasurement.Value, this.IsTrailing);
        }
    }

    [Bindable("isTrailingAllowed")]
    public bool IsTrailingAllowed
    {
        get => this.isTrailingAllowed;
        set
        {
            if (!this.SetValue(ref this.isTrailingAllowed, value))
                return;
        }
    }

    [Bindable("bracket")] 
    public SlTpHolder Bracket
    {
        get => this.bracket;
        set
        {
            // Every new holder, null included, runs OnBracketChanged to refresh the input mode,
            // Value and IsTrailing.
            if (!this.SetValue(ref this.bracket, value))
                return;

            this.OnBracketChanged(this.Bracket);
        }
    }

    [Bindable("visible")]
    public bool Visible
    {
        get => this.visible;
        set
        {
            if (!this.SetValue(ref this.visible, value))
                return;

            // The page element is added or removed to match.
            this.UpdateBrowser();
        }
    }

    [Bindable("show")]
    public bool Show
    {
        get => this.show;
        set
        {
            if (!this.SetValue(ref this.show, value))
                return;

            this.UpdateVisibility();
        }
    }

    [Bindable("maximum")]
    public decimal Maximum
    {
        get => this.maximum;
        set => this.SetValue(ref this.maximum, value);
    }

    [Bindable("minimum")]
    public decimal Minimum
    {
        get => this.minimum;
        set => this.SetValue(ref this.minimum, value);
    }

    [Bindable("increment")]
    public decimal Increment
    {
        get => this.increment;
        set => this.SetValue(ref this.increment, value);
    }
        
    [Bindable("decimalPlaces")]
    public int DecimalPlaces
    {
        get => this.decimalPlaces;
        set => this.SetValue(ref this.decimalPlaces, value);
    }
        
    [Bindable("netPnl")]
    public PnLItem Pnl
    {
        get => this.pnl;
        set => this.SetValue(ref this.pnl, value);
    }
    
    [Bindable("ticks")]
    public string TicksText
    {
        get => this.ticksText;
        set => this.SetValue(ref this.ticksText, value);
    }
        
    /// <summary>
    /// Bound to the view's checkbox command. OnCommandChanged creates or clears the bracket from
    /// it.
    /// </summary>
    [Bindable("command")]
    private ICommand CheckedChangedCommand => this.checkedChangedCommand;
        
    public bool CalculateForPosition { get => this.calculateForPosition; set => this.calculateForPosition = value; }

    public BracketViewController(IHtmlBindable browser, string elementId, IBracketBehavior behavior)
    {
        this.checkedChangedCommand = new BindingCommand(this.OnCommandChanged);
        this.view = new BracketView(browser, behavior, elementId);
        this.browser = browser;
        this.elementId = elementId;
        this.behavior = behavior;
        // Setting Show runs UpdateVisibility. With no symbol or account yet, the controller starts
        // hidden.
        this.Show = true;
    }

    /// <summary>
    /// The view must be initialized and bound before Populate pushes visibility, the element and
    /// the bracket state.
    /// </summary>
    public void Initialize()
    {
        this.view.Initialize();
        this.view.BindingContext = this;
    }

    public void Populate()
    {
        this.UpdateVisibility();
        this.UpdateBrowser();
        this.OnBracketChanged(this.Bracket);
    }

    public void Localize()
    {
        this.view.Localize();
    }

    #endregion

    #region IDisposable
        
    public void Dispose()
    {
        // Removes the handler that the Symbol setter added.
        if (this.Symbol != null)
            this.Symbol.NewQuote -= this.OnSymbolQuote;

        this.view?.Dispose();
    }
        
    #endregion

    #region ITimer
        
    public void OnTimerTick()
    {
        if (!this.Visible)
            return;

        // Changes between ticks collapse into one recompute, and the flag stays set while hidden.
        // It is cleared before the work, so a change made during the recompute schedules another.
        if (this.shouldTimerTick)
        {
            this.shouldTimerTick = false;
            this.OnTimerTickInternal();
        }
    }
        
    #endregion

    #region Methods

    private void OnBracketChanged(SlTpHolder holder)
    {
        // Hidden or symbol-less controllers skip this. Populate and the context setters call it
        // again later.
        if (!this.Visible)
            return;

        if (this.Symbol == null || this.Symbol.State == BusinessObjectState.Deleted)
            return;

        if (holder != null)
        {
            try
            {
                this.updatingFromEvent = true;

                // Offset holders use whole-number input. Absolute holders take the tick size and
                // precision found for the holder's price.
                if (holder.PriceMeasurement == PriceMeasurement.Offset)
                    this.SetPercentMode();
                else 
                    this.SetPriceMode(holder.Price);

                this.Value = holder.Price;
                this.IsTrailing = holder.IsTrailing;   
            }
            finally
            {
                this.updatingFromEvent = false;
            }
        }
        else
        {
            // With no bracket, the input is prefilled with a default: 1 in offset mode, otherwise
            // the primary price moved by the behavior's one-tick direction.
            var price = this.GetValueToFill();

            var priceMeasurement = GetPriceMeasurement(this.Symbol, this.Account, this.OrderType,
                this.CalculateForPosition, this.IsTrailing);

            switch (priceMeasurement)
            {
                case PriceMeasurement.Offset:
                    this.SetPercentMode();
                    this.Value = price;
                    break;
                default:
                    this.SetPriceMode(price);
                    this.Value = price;
                    break;
            }
        }

        // Input limits changed, so the labels are scheduled for the next tick.
        this.UpdateProperties();
    }
    
    private double GetValueToFill()
    {
        var priceMeasurement = GetPriceMeasurement(this.Symbol, this.Account, this.OrderType,
            this.CalculateForPosition, this.IsTrailing);

        // Example: trailing forces Offset and returns 1. For an absolute buy stop loss, the
        // primary price goes to Symbol.CalculatePrice with -1, or with +1 for a take profit.
        if (priceMeasurement == PriceMeasurement.Offset)
            return 1;

        var price = this.GetPrimaryPrice();
        var tickDirection = this.behavior.GetTicksDirection(this.Side);
        price = this.Symbol.CalculatePrice(price.ProcessNaN(), tickDirection);

        return price;
    }

    private void OnTimerTickInternal()
    {
        if (!this.Visible || this.Bracket == null || this.Symbol == null || this.OrderType == null)
            return;

        var primaryPrice = this.GetPrimaryPrice();
        // Offset and trailing brackets hold a tick count. Value times the direction is applied to
        // the primary price and the resulting price is shown; for example, Value 5 on a buy stop
        // loss applies -5. Absolute brackets hold a price, so the tick distance to the primary
        // price is shown instead.
        if (this.Bracket.PriceMeasurement == PriceMeasurement.Offset || this.IsTrailing)
        {
            var ticks = this.behavior.GetTicksDirection(this.Side) * this.Value;
            var price = this.Symbol.CalculatePrice(primaryPrice.ProcessNaN(), ticks);
            this.TicksText = this.Symbol.FormatPrice(price);
            this.UpdatePnl(price);
        }
        else
        {
            var ticks = this.behavior.CalculateTicks(this.Side, this.Symbol, this.Value, primaryPrice);
            // A NaN tick count shows the not-available text instead of a formatted offset.
            if (double.IsNaN(ticks))
            {
                this.TicksText = Messages.KL_NA;
            }
            else
            {
                this.TicksText = this.Symbol.FormatOffset(ticks, "0");
            }

            // For absolute brackets, PnL is taken at the bracket price itself.
            this.UpdatePnl(this.Value);
        }
    }

    private void UpdatePnl(double closePrice)
    {
        double price;
        // The open price follows the order type. Market orders use Ask for buys and Bid for sells,
        // stop orders use the trigger price, and all other types use the order price.
        switch (this.OrderType.Behavior)
        {
            case OrderTypeBehavior.Market:
                price = this.Side == Side.Buy ? this.Symbol.Ask : this.Symbol.Bid;
                break;
            case OrderTypeBehavior.Stop:
                price = this.TriggerPrice;
                break;
            default:
                price = this.Price;
                break;
        }

        var parameters = new PnLRequestParameters { Account = this.Account, Symbol = this.Symbol, OpenPrice = price, ClosePrice = closePrice, Quantity = this.Quantity, Side = this.Side };

        var item = Core.Instance.CalculatePnL(parameters);
        // A null result from CalculatePnL leaves Pnl null.
        var netPnL = item?.NetPnL;
        this.Pnl = netPnL;
    }

    private void OnCommandChanged(object data)
    {
        // Data that isn't a checkbox view controller is ignored.
        if (data is not CheckBoxViewController viewController)
            return;

        var priceMeasurement = GetPriceMeasurement(this.Symbol, this.Account, this.OrderType,
            this.CalculateForPosition, this.IsTrailing);
        // If the measurement can't be determined, the checkbox change is ignored.
        if (priceMeasurement == null)
            return;

        if (viewController.Checked)
        {
            // Checking again while a bracket exists keeps it. A new holder takes Value as
            // currently entered.
            if (this.Bracket == null)
            {
                var bracket = this.behavior.CreateBracket(this.Value, priceMeasurement.Value, this.IsTrailing);
                this.Bracket = bracket;
            }
        }
        else
        {
            this.Bracket = null;
        }
    }

    private void OnSymbolQuote(Symbol symbol, Quote quote)
    {
        // Quotes mark the controller dirty only for market and trailing-stop orders. For other
        // types, labels refresh on property or bracket changes.
        switch (this.OrderType?.Behavior)
        {
            case OrderTypeBehavior.Market:
            case OrderTypeBehavior.TrailingStop:
                this.UpdateProperties();
                break;
        }
    }

    private void UpdateVisibility()
    {
        bool visible = true;

        try
        {
            // Hidden without a symbol or account, or when symbol, account and order type are on
            // different connections. The return still passes through finally.
            if (this.Symbol == null || 
                this.Account == null || 
                this.Symbol.ConnectionId != this.Account.ConnectionId ||
                this.OrderType != null && this.Symbol.ConnectionId != this.OrderType.ConnectionId)
            {
                visible = false;
                return;
            }

            this.IsTrailingAllowed = this.behavior.IsTrailingAllowed(this.Symbol, this.Account, this.OrderType);
            // Trailing is cleared when rules forbid it, before visibility is taken from it, so
            // the field follows the normal bracket rule and a later bracket is never built as
            // trailing.
            if (!this.IsTrailingAllowed)
            {
                this.IsTrailing = false;
            }

            // A trailing bracket needs only the trailing rule. Otherwise, the behavior's SL/TP
            // rule decides.
            visible = this.IsTrailing
                ? this.IsTrailingAllowed
                : this.behavior.IsAllowed(this.Symbol, this.Account, this.OrderType);
        }
        catch
        {
        }
        finally
        {
            // Show overrides everything: with Show false, the bracket is hidden even when rules
            // allow it. A swallowed exception leaves the local value as it was when the throw
            // happened.
            this.Visible = this.Show && visible;
        }
    }
        
    private double GetPrimaryPrice()
    {
        double price;
        // For a position, Bid is used when Side is Buy and Ask otherwise. A missing symbol gives
        // NaN.
        if (this.CalculateForPosition)
        {
            var positionPrice = this.Side == Side.Buy ? this.Symbol?.Bid : this.Symbol?.Ask;
            return positionPrice ?? double.NaN;
        }

        price = this.Side == Side.Buy ? this.Symbol.Bid : this.Symbol.Ask;
        // A zero trigger or order price counts as unset and falls back to the quote. A null order
        // type takes the default branch; for example, a sell limit with Price 0 uses Ask.
        var priceResult = this.OrderType?.Behavior switch
        {
            OrderTypeBehavior.Market => price,
            OrderTypeBehavior.Stop => this.TriggerPrice == 0d ? price : this.TriggerPrice,
            _ => this.Price == 0d ? price : this.Price,
        };

        return priceResult;
    }
        
    private void UpdateProperties()
    {
        // Only schedules work for OnTimerTick. New labels appear after the next visible tick.
        this.shouldTimerTick = true;
    }
        
    private void SetPercentMode()
    {
        // Offset input accepts whole numbers from 1 up, matching the tick count Value stands for
        // in OnTimerTickInternal.
        this.Minimum = 1;
        this.Maximum = int.MaxValue;
        this.Increment = 1;
        this.DecimalPlaces = 0;
    }

    private void SetPriceMode(double price = double.NaN)
    {
        // Limits come from the variable tick that the symbol finds for the given price. The NaN
        // default leaves that choice to FindVariableTick.
        var coreVariableTick = this.Symbol.FindVariableTick(price);
        var tickSize = (decimal)coreVariableTick.TickSize;
        var precision = coreVariableTick.Precision;

        this.Minimum = tickSize;
        this.Maximum = int.MaxValue;
        this.Increment = tickSize;
        this.DecimalPlaces = precision;
    }
        
    /// <summary>
    /// Precedence runs from trailing (Offset), to position (Absolute), to the order type's own
    /// setting. Without an order type, the connection's order-usable types decide: one shared
    /// measurement is returned, while differing measurements or no such types give null. The
    /// IsTrailing setter and OnCommandChanged stop on null, while OnBracketChanged and
    /// GetValueToFill treat it as absolute.
    /// </summary>
    internal static PriceMeasurement? GetPriceMeasurement(Symbol symbol, Account account, OrderType orderType, bool calculateForPosition, bool isTrailing)
    {
        if (isTrailing)
            return PriceMeasurement.Offset;
            
        if (calculateForPosition)
            return PriceMeasurement.Absolute;

        if (orderType != null)
            return orderType.SLTPPriceMeasurement;
            
        // The account's connection is preferred over the symbol's.
        var connectionId = account?.ConnectionId ?? symbol?.ConnectionId;
        var connection = Core.Instance.Connections[connectionId];
        var orderTypes = connection?.BusinessObjects?.OrderTypes?
            .Where(x => x.Usage.HasFlag(OrderTypeUsage.Order))
            .ToList();
        var allowedMeasurement = orderTypes?.FirstOrDefault()?.SLTPPriceMeasurement;
        if (allowedMeasurement != null &&
            orderTypes.Any(x => x.SLTPPriceMeasurement != allowedMeasurement))
        {
            return null;
        }

        return allowedMeasurement;
    }
        
    private void UpdateBrowser()
    {
        this.browser.UpdateHtml(this.elementId, this.Visible ? HtmlAction.Add : HtmlAction.Remove, Messages.Point);
    }
    #endregion
}
