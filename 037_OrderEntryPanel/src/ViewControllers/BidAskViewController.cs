/*
 * Shows a symbol's bid, ask and spread as text in bound HTML elements and turns clicks on the bid
 * or ask price into a command call. Quote and day-bar events from the bound symbol only set a
 * flag. Prices are redrawn when the symbol changes, on populate, or when an outside caller invokes
 * RefreshIfChanged after new data has arrived. The symbol setter moves the event subscriptions
 * from the old symbol to the new one, and Dispose removes them.
 */
namespace OrderEntryPanel.ViewControllers;

using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Extensions;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

/// <summary>
/// Derives its element ids from its own ElementId in the constructor, so several panels can use the
/// same markup with different prefixes.
/// </summary>
internal class BidAskViewController : ViewController, ILocalizable
{
    private const int MaxPriceLength = 11; //tp.ttf not consist '₿' symbol for more length prices
    private const string SmallClassName = "small";
    private Symbol symbol;
    private ICommand setPriceCommand;
    private readonly string bidAskLabelId;
    private readonly string bidId;
    private readonly string askLabelId;
    private readonly string askId;
    private readonly string spreadId;
    /// <summary>
    /// Set from symbol event handlers and cleared only by RefreshIfChanged. Many quotes arriving
    /// between two refresh calls lead to one HTML update.
    /// </summary>
    private bool hasNewData;

    [Bindable("symbol")]
    private Symbol Symbol
    {
        get => symbol;
        // The order of these steps matters. Handlers must come off the old symbol before the field
        // changes, or that symbol keeps raising events into this controller. Prices are redrawn at
        // once so the new symbol shows without waiting for a quote.
        set
        {
            this.UnsubscribeSymbol();
            this.SetValue(ref symbol, value);
            this.SubscribeSymbol();
            this.UpdatePrices();
        }
    }

    [Bindable("setPriceCommand")]
    public ICommand SetPriceCommand { get => setPriceCommand; set => this.SetValue(ref setPriceCommand, value); }

    public BidAskViewController(IHtmlBindable bindedObject, string elementId)
        : base(bindedObject, elementId)
    {
        this.bidAskLabelId = this.ElementId + Z.쒿(Language.BidAsk);
        this.bidId = this.ElementId + Z.쑾(Language.Bid);
        this.askLabelId = this.ElementId + Z.쓕(Language.Ask);
        this.askId = this.ElementId + Z.쓉(Language.Spread);
        this.spreadId = this.ElementId + Z.쒘(Language.Spread);
    }

    protected override void OnPopulate()
    {
        this.UpdatePrices();
        base.OnPopulate();
    }

    protected override void SubscribeEvents()
    {
        base.SubscribeEvents();
        // Handlers are registered for only the bid and ask ids, which is what allows OnPriceClick
        // to tell the two apart with a single comparison.
        this.BindedObject.AddEventHandler(this.bidId, EventListeningType.Click, this.OnPriceClick, true, SubscribeOption.OnlyJavaScript);
        this.BindedObject.AddEventHandler(this.askId, EventListeningType.Click, this.OnPriceClick, true, SubscribeOption.OnlyJavaScript);
    }

    protected override void UnsubscribeEvents()
    {
        base.UnsubscribeEvents();
        this.BindedObject.RemoveEventHandler(this.bidId, EventListeningType.Click, this.OnPriceClick);
        this.BindedObject.RemoveEventHandler(this.askId, EventListeningType.Click, this.OnPriceClick);
    }

    public void RefreshIfChanged()
    {
        // Without new quote or day-bar data since the last refresh, the HTML is left untouched.
        if (!this.hasNewData)
        {
            return;
        }

        this.hasNewData = false;
        this.UpdatePrices();
    }

    public void Localize()
    {
        this.BindedObject.UpdateHtml(this.bidAskLabelId, HtmlAction.Text, loc._("Bid / Ask"));
        this.BindedObject.UpdateHtml(this.askLabelId, HtmlAction.Text, loc._("Ask"));
    }

    public override void Dispose()
    {
        this.UnsubscribeSymbol();
        base.Dispose();
    }

    private void OnPriceClick(string id, object @event)
    {
        // Any id other than the bid id is treated as Ask.
        var priceType = id == this.bidId ? PriceType.Bid : PriceType.Ask;
        this.TryExecuteCommand(this.SetPriceCommand, priceType);
    }

    private void SubscribeSymbol()
    {
        if (this.Symbol is null)
        {
            return;
        }

        this.Symbol.NewQuote += this.OnNewQuote;
        this.Symbol.NewDayBar += this.OnNewDayBar;
    }

    private void UnsubscribeSymbol()
    {
        if (this.Symbol is null)
        {
            return;
        }

        this.Symbol.NewQuote -= this.OnNewQuote;
        this.Symbol.NewDayBar -= this.OnNewDayBar;
    }

    private void OnNewQuote(Symbol newSymbol, Quote newQuote)
    {
        this.hasNewData = true;
    }

    private void OnNewDayBar(Symbol newSymbol, DayBar newDayBar)
    {
        this.hasNewData = true;
    }

    private void UpdatePrices()
    {
        this.GetPriceTexts(
            out var bid,
            out var ask,
            out var spread);

        this.BindedObject.UpdateHtml(this.bidId, HtmlAction.Text, bid);
        // The small class is added or removed on every update, so it goes away again once the
        // price becomes shorter. For example, a 12-character bid gets the class and a later
        // 9-character bid loses it. The spread element never receives this class.
        this.BindedObject.UpdateHtml(this.bidId, bid.Length > MaxPriceLength ? HtmlAction.AddClass : HtmlAction.RemoveClass, SmallClassName);
        this.BindedObject.UpdateHtml(this.askId, HtmlAction.Text, ask);
        this.BindedObject.UpdateHtml(this.askId, ask.Length > MaxPriceLength ? HtmlAction.AddClass : HtmlAction.RemoveClass, SmallClassName);
        this.BindedObject.UpdateHtml(this.spreadId, HtmlAction.Text, spread);
    }

    private void GetPriceTexts(out string bid, out string ask, out string spread)
    {
        // All three texts start as the same placeholder. A null symbol leaves all three as that
        // placeholder.
        bid = Z.쒞(569);
        ask = Z.쒞(569);
        spread = Z.쒞(569);

        if (this.Symbol is null)
        {
            return;
        }

        var bidValue = this.Symbol.Bid;
        var askValue = this.Symbol.Ask;
        var spreadValue = this.Symbol.Spread;
        bid = this.Symbol.FormatPrice(bidValue);
        ask = this.Symbol.FormatPrice(askValue);
        // Bid and ask are always passed to FormatPrice. A NaN spread keeps the placeholder instead
        // of being formatted.
        if (!double.IsNaN(spreadValue))
        {
            spread = spreadValue.Format(2);
        }
    }
}
