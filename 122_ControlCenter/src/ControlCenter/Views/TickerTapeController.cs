/*
 * Drives a ticker tape view. It keeps a list of symbol data providers and builds a ticker item for
 * each one in the tape container. When the tape is wider than its container, it adds a second set
 * of items in another container so the tape can scroll. While the view is visible and has symbols,
 * a background loop refreshes every item about every 500 ms, then measures the tape and container
 * to turn animation on or off and set its attributes. Symbols and the change type come back
 * through Settings or from a symbol selector plugin, which calls ApplySymbols. Clicking an empty
 * tape opens that selector.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ControlCenter.Views
{
    internal class TickerTapeController : ViewController, ICustomizable
    {
        private const string TapeInId = "tapeIn";
        private const string TapeId = "tape";
        private const string MidBlockId = "midBlock";
        private const string TickersListLeftId = "tickersList_left";
        private const string TickersListRightId = "tickersList_right";
        private const string EmptyMessageId = "emptyMessage";
        private const string EmptySubMessageId = "emptySubMessage";
        private const string TickersListId = "tickersList";
        private const string EmptyId = "empty";
        /// <summary>
        /// Pause between passes of the update loop. Each pass also runs a layout measurement, so
        /// layout is rechecked at the same pace.
        /// </summary>
        private const int UpdateIntervalMs = 500;
        private TickerValueType changeType;
        private bool isAnimated;
        private bool isEmpty;
        /// <summary>
        /// One main ticker item per entry of symbolItems, in the same order; AddSymbols adds to
        /// both lists together and ClearSymbols clears both.
        /// </summary>
        private readonly List<TickerItemController> tickerItems;
        /// <summary>
        /// Second copies of the items, built from symbolItems only while IsAnimated is true and
        /// disposed as a group by RemoveAnimatedItems.
        /// </summary>
        private readonly List<TickerItemController> animatedTickerItems;
        /// <summary>
        /// Data sources owned by this controller: both item lists read from them, and ClearSymbols
        /// disposes them.
        /// </summary>
        private readonly List<SymbolDataProvider> symbolItems;
        /// <summary>
        /// Replaced by StopUpdates after every cancel, so a fresh source is ready for the next
        /// StartUpdates.
        /// </summary>
        private CancellationTokenSource updatesCancellation;

        public TickerValueType ChangeType
        {
            get
            {
                return changeType;
            }
            private set
            {
                changeType = value;
            }
        }

        /// <summary>
        /// Setting true inserts a template, fills it with an animated copy of every item and
        /// appends markup; setting false disposes those copies and removes the same markup.
        /// </summary>
        public bool IsAnimated
        {
            get
            {
                return isAnimated;
            }
            private set
            {
                // Layout passes assign this on every measurement, so the equality check keeps the
                // copies from being rebuilt or removed when nothing changed.
                if (isAnimated == value)
                {
                    return;
                }

                isAnimated = value;

                if (value)
                {
                    // The template is inserted under the same id that CreateAnimatedItems then
                    // passes to each new copy as its container.
                    BindedObject.InsertTemplate(a.n.쓢쒬(), a.n.쓢쒨(), a.n.쓢쓱(), HtmlInsertPosition.AfterBegin);
                    CreateAnimatedItems();
                    BindedObject.UpdateHtml(ElementId, HtmlAction.Append, a.n.쓢쓃());
                    BindedObject.UpdateHtml(a.n.쓢쒨(), HtmlAction.Append, a.n.쓢쒡());
                }
                else
                {
                    RemoveAnimatedItems();
                    BindedObject.UpdateHtml(ElementId, HtmlAction.RemoveChild, a.n.쓢쓃());
                    BindedObject.UpdateHtml(a.n.쓢쒨(), HtmlAction.Remove, string.Empty);
                }
            }
        }

        /// <summary>
        /// Toggles markup inside the element named in the constructor: appended when the tape
        /// becomes empty, removed when it gains symbols, and written only on an actual change.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return isEmpty;
            }
            private set
            {
                if (isEmpty == value)
                {
                    return;
                }

                isEmpty = value;
                BindedObject.UpdateHtml(a.n.쓢쓱(), value ? HtmlAction.Append : HtmlAction.RemoveChild, a.n.쓢쒪());
            }
        }

        /// <summary>
        /// Only sets up state; the HTML is built later in OnInitialize, and the change type stays
        /// ChangePercentage until settings or the selector change it.
        /// </summary>
        public TickerTapeController(IHtmlBindable bindedObject)
            : base(bindedObject, a.n.쓢쓱())
        {
            ChangeType = TickerValueType.ChangePercentage;
            tickerItems = new List<TickerItemController>();
            animatedTickerItems = new List<TickerItemController>();
            symbolItems = new List<SymbolDataProvider>();
            updatesCancellation = new CancellationTokenSource();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            BindedObject.InsertTemplate(a.n.쓢쒬(), a.n.쓢쓟(), a.n.쓢쓱(), HtmlInsertPosition.AfterBegin);
            // Because isEmpty starts false, this assignment passes the equality check and appends
            // the empty-state markup.
            IsEmpty = true;
        }

        protected override void SubscribeEvents()
        {
            BindedObject.AddEventHandler(ElementId, a.n.쓂(), OnClick, true, a.n.쒫());
            base.SubscribeEvents();
        }

        protected override void UnsubscribeEvents()
        {
            BindedObject.RemoveEventHandler(ElementId, a.n.쓂(), OnClick);
            base.UnsubscribeEvents();
        }

        /// <summary>
        /// Rewrites the two text elements with localized strings; does nothing when no binding is
        /// set.
        /// </summary>
        internal void UpdateLocalization()
        {
            if (BindedObject == null)
            {
                return;
            }

            BindedObject.UpdateHtml(a.n.쓢쒣(), HtmlAction.Update, loc._(a.n.쓢쓆(), null, a.n.쓢쓲()));
            BindedObject.UpdateHtml(a.n.쓢쓥(), HtmlAction.Update, loc._(a.n.쓢쒺(), null, a.n.쓢쓲()));
        }

        /// <summary>
        /// The getter stores each symbol as a hidden setting named by a shared prefix plus its
        /// index (0, 1, 2...) inside one group, and the change type as a hidden integer. The setter
        /// reads both back by name, applying the change type first so the items AddSymbols then
        /// creates receive it.
        /// </summary>
        public IList<SettingItem> Settings
        {
            get
            {
                List<SettingItem> settings = new List<SettingItem>();
                List<SettingItem> symbolSettings = new List<SettingItem>();

                for (int i = 0; i < symbolItems.Count; i++)
                {
                    symbolSettings.Add(new SettingItemSymbol($"{a.n.쓢쒧()}{i}", symbolItems[i].Symbol, 0)
                    {
                        VisibilityMode = VisibilityMode.Hidden
                    });
                }

                settings.Add(new SettingItemGroup(a.n.쓢쓚(), symbolSettings, 0));
                settings.Add(new SettingItemInteger(a.n.쓢쓣(), (int)ChangeType, 0)
                {
                    VisibilityMode = VisibilityMode.Hidden
                });
                return settings;
            }
            set
            {
                if (value.GetItemByName(a.n.쓢쓣())?.Value is int savedChangeType)
                {
                    ChangeType = (TickerValueType)savedChangeType;
                }

                // Entries that are not symbol settings or hold no Symbol are skipped; if none
                // remain nothing is added, otherwise the symbols are appended to any already
                // present.
                if (value.GetItemByName(a.n.쓢쓚())?.Value is IList<SettingItem> symbolSettings)
                {
                    List<Symbol> symbols = new List<Symbol>();

                    foreach (SettingItem item in symbolSettings)
                    {
                        if (item is SettingItemSymbol symbolSetting && symbolSetting.Value is Symbol symbol)
                        {
                            symbols.Add(symbol);
                        }
                    }

                    if (symbols.Count > 0)
                    {
                        AddSymbols(symbols.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Clicks act only while the tape is empty; with symbols present they do nothing.
        /// </summary>
        private void OnClick(string eventName, object args)
        {
            if (IsEmpty)
            {
                OpenSymbolSelector();
            }
        }

        /// <summary>
        /// Creates a provider and a main item for each symbol, plus an animated copy when animation
        /// is already on, so both item lists stay in step with symbolItems. Updates start here only
        /// when visible; otherwise UpdateVisibility starts them once the view is shown.
        /// </summary>
        private void AddSymbols(params Symbol[] symbols)
        {
            foreach (Symbol symbol in symbols)
            {
                SymbolDataProvider symbolItem = new SymbolDataProvider(symbol);
                symbolItems.Add(symbolItem);
                tickerItems.Add(CreateTickerItem(symbolItem, a.n.쓢쓟()));

                if (IsAnimated)
                {
                    animatedTickerItems.Add(CreateTickerItem(symbolItem, a.n.쓢쒨()));
                }
            }

            // Follows the length of this call's array: adding 3 symbols sets it false, an empty
            // array sets it true.
            IsEmpty = symbols?.Length == 0;

            if (Visible)
            {
                if (!IsEmpty)
                {
                    StartUpdates();
                }

                // An empty tape that is still animated gets one layout pass on a background task
                // so IsAnimated is recomputed from the measured widths.
                if (IsEmpty && IsAnimated)
                {
                    Task.Factory.StartNew(UpdateLayoutInBackground);
                }
            }
        }

        /// <summary>
        /// Cancels the update loop first, then disposes the main items and the animated copies
        /// before the providers they were built from, and finally sets the empty state.
        /// </summary>
        private void ClearSymbols()
        {
            StopUpdates();

            foreach (TickerItemController tickerItem in tickerItems)
            {
                DisposeTickerItem(tickerItem);
            }

            RemoveAnimatedItems();

            foreach (SymbolDataProvider symbolItem in symbolItems)
            {
                ((IDisposable)symbolItem).Dispose();
            }

            symbolItems.Clear();
            tickerItems.Clear();
            IsEmpty = true;
        }

        private void StartUpdates()
        {
            // The token is captured here because StopUpdates replaces updatesCancellation. A
            // running loop therefore keeps watching its own token and ends only when that source
            // is cancelled. Any loop already running is cancelled first, so only one loop is active.
            StopUpdates();
            CancellationToken token = updatesCancellation.Token;

            Task.Factory.StartNew(() =>
            {
                // A pass refreshes main items, then animated copies, then remeasures layout; the
                // token is checked between stages so a cancel ends the loop before it writes
                // layout.
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        if (symbolItems.Count == 0)
                        {
                            continue;
                        }

                        foreach (TickerItemController tickerItem in tickerItems)
                        {
                            tickerItem.UpdateData();
                        }

                        if (IsAnimated)
                        {
                            if (token.IsCancellationRequested)
                            {
                                break;
                            }

                            foreach (TickerItemController animatedItem in animatedTickerItems)
                            {
                                animatedItem.UpdateData();
                            }
                        }

                        if (token.IsCancellationRequested)
                        {
                            break;
                        }

                        UpdateLayout();
                        Thread.Sleep(UpdateIntervalMs);
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged and the loop goes on to its next pass; only the
                        // token ends it.
                        Core.Instance.Loggers.Log(ex, a.n.쓢쓁());
                    }
                }
            });
        }

        /// <summary>
        /// Cancelling the old source ends the loop that captured its token; calling this with no
        /// loop running only swaps the source.
        /// </summary>
        private void StopUpdates()
        {
            updatesCancellation?.Cancel();
            updatesCancellation = new CancellationTokenSource();
        }

        /// <summary>
        /// Blocks on two bound queries for the bounds of the container and the tape, and changes
        /// nothing unless both return a Rectangle.
        /// </summary>
        private void UpdateLayout()
        {
            try
            {
                object containerValue = BindedObject.GetHtmlValue(a.n.쒲(), HtmlGetValueAction.Bounds).Result;
                object tapeValue = BindedObject.GetHtmlValue(a.n.쓢쓟(), HtmlGetValueAction.Bounds).Result;

                if (tapeValue is Rectangle tapeBounds)
                {
                    if (containerValue is Rectangle containerBounds)
                    {
                        // Animation turns on when the container has width and the tape is wider
                        // than the container minus 10: for a 400-wide container, a 395-wide tape
                        // animates and a 390-wide one does not.
                        IsAnimated = containerBounds.Width > 0 && tapeBounds.Width > containerBounds.Width - 10;

                        if (IsAnimated)
                        {
                            // For a 1000-wide tape, offset is 1000 / 50 = 20 by integer division;
                            // one attribute gets 998, the other (1000 + 3) * 2 = 2006 together
                            // with the offset.
                            int offset = tapeBounds.Width / 50;
                            BindedObject.UpdateHtml(a.n.쓢쒼(), HtmlAction.Attribute, $"{a.n.쓢쓰()}{tapeBounds.Width - 2}{a.n.쓢쒶()}");
                            BindedObject.UpdateHtml(a.n.쓢쓱(), HtmlAction.Attribute, $"{a.n.쓢쓰()}{(tapeBounds.Width + 3) * 2}{a.n.쓢쒛()}{offset}{a.n.쓢쒕()}");
                        }
                        else
                        {
                            // Empty values clear the attributes the animated branch wrote.
                            BindedObject.UpdateHtml(a.n.쓢쒼(), HtmlAction.Attribute, string.Empty);
                            BindedObject.UpdateHtml(a.n.쓢쓱(), HtmlAction.Attribute, string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex, a.n.쓢쓙());
            }
        }

        private void CreateAnimatedItems()
        {
            foreach (SymbolDataProvider symbolItem in symbolItems)
            {
                animatedTickerItems.Add(CreateTickerItem(symbolItem, a.n.쓢쒨()));
            }
        }

        private void RemoveAnimatedItems()
        {
            foreach (TickerItemController animatedItem in animatedTickerItems)
            {
                DisposeTickerItem(animatedItem);
            }

            animatedTickerItems.Clear();
        }

        /// <summary>
        /// Each item is initialized and populated before it is stored, and takes the current
        /// ChangeType, which is why ApplySymbols sets that before AddSymbols.
        /// </summary>
        private TickerItemController CreateTickerItem(SymbolDataProvider symbolItem, string containerId)
        {
            TickerItemController tickerItem = new TickerItemController(BindedObject, symbolItem, ChangeType, a.n.쓢쒔(), containerId);
            tickerItem.Initialize();
            tickerItem.Populate();
            return tickerItem;
        }

        private void DisposeTickerItem(TickerItemController tickerItem)
        {
            tickerItem.Dispose();
        }

        /// <summary>
        /// Lists the enum member names in enum order for the selector; ParseChangeType maps one of
        /// them back.
        /// </summary>
        private string[] GetChangeTypeNames()
        {
            return Enum.GetValues(typeof(TickerValueType)).Cast<TickerValueType>().Select(type => type.GetEnumMember()).ToArray();
        }

        /// <summary>
        /// Returns the first value whose enum member name equals the given name; an unmatched or
        /// null name, or a failure while comparing, yields ChangePercentage.
        /// </summary>
        private TickerValueType ParseChangeType(string name)
        {
            try
            {
                foreach (var item in Enum.GetValues(typeof(TickerValueType)).Cast<TickerValueType>().ToList())
                {
                    if (item.GetEnumMember().Equals(name))
                    {
                        return item;
                    }
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex, a.n.쓢쒾());
            }

            return TickerValueType.ChangePercentage;
        }

        /// <summary>
        /// Callback handed to the symbol selector: it replaces the whole set rather than appending,
        /// and sets the change type before the items are built.
        /// </summary>
        private void ApplySymbols(IEnumerable<Symbol> symbols, string changeTypeName)
        {
            ClearSymbols();
            ChangeType = ParseChangeType(changeTypeName);
            AddSymbols(symbols.ToArray());
        }

        /// <summary>
        /// Gives Task.Factory.StartNew a method without arguments.
        /// </summary>
        private void UpdateLayoutInBackground()
        {
            UpdateLayout();
        }

        /// <summary>
        /// The update loop is cancelled, and the items disposed, before the base disposes the
        /// binding it writes to.
        /// </summary>
        public override void Dispose()
        {
            // The update loop is cancelled, and the items disposed, before the base disposes the
            // binding it writes to.
            ClearSymbols();
            base.Dispose();
        }

        /// <summary>
        /// Ties the update loop to visibility: shown with symbols starts it, and StartUpdates
        /// cancels any earlier loop first; hidden stops it. Symbols and items are kept while
        /// hidden.
        /// </summary>
        protected override void UpdateVisibility()
        {
            base.UpdateVisibility();

            if (Visible)
            {
                if (!IsEmpty)
                {
                    StartUpdates();
                }
            }
            else
            {
                StopUpdates();
            }
        }

        /// <summary>
        /// Opens the selector plugin with the change type names, the current symbols, the current
        /// change type name and ApplySymbols as the callback that receives the chosen symbols and
        /// change type name.
        /// </summary>
        internal void OpenSymbolSelector()
        {
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = a.n.쓢쒭(),
                Marker = a.n.쓢쓇(),
                Parameters = new PluginParameters().Add(a.n.쓢쒚(), GetChangeTypeNames()).Add(a.n.쓢쓊(), symbolItems.Select(item => item.Symbol).ToArray()).Add(a.n.쓢쒈(), ChangeType.GetEnumMember()).Add(a.n.쒰(), new Action<IEnumerable<Symbol>, string>(ApplySymbols))
            });
        }
    }
}
