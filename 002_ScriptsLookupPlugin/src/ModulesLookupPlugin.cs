/*
 * Abstract base for a lookup window that lists items of type T in a single-selection tree and
 * returns the chosen item to a caller-supplied handler. Initialize builds the tree in a rendering
 * panel and wires the search box and the collapse and expand buttons; Localize uses those button
 * controllers, so it relies on Initialize having run. Populate and every search change cancel the
 * previous CancellationTokenSource, create a new one and have the subclass fill the tree through
 * PopulateScripts with its token. Typing is debounced by 500 ms on a background task, and the
 * actual repopulation is marshalled back to the window's thread. Enter or a double click applies
 * the selection, Escape closes the window, and F2 moves focus from the page into the tree.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;

namespace ScriptsLookupPlugin
{
    /// <summary>
    /// T is the type expected in a tree node's Tag; ApplySelection ignores nodes whose tag is not a
    /// T.
    /// </summary>
    public abstract class ModulesLookupPlugin<T> : Plugin
    {
        /// <summary>
        /// Height of bottom buttons panel
        /// </summary>
        private const int ButtonsHeight = 29;

        /// <summary>
        /// Element id of the search input, used both as the source of change events and as the
        /// target for value, focus and placeholder updates.
        /// </summary>
        private const string IndicatorSearchId = "indicator_search";

        protected Tree tree;
        protected IRenderingNativeControl nativeControlTree;

        /// <summary>
        /// Read from the "SelectionHandler" parameter on each Populate; when null, applying a
        /// selection only closes the window.
        /// </summary>
        private Action<T> selectionHandler;
        private ButtonViewController collapseButtonController;
        private ButtonViewController expandButtonController;

        /// <summary>
        /// Cancellation of the running scripts search.
        /// </summary>
        private CancellationTokenSource searchTaskCancellationToken;

        /// <summary>
        /// Called with an empty filter from Populate and with the typed text after the debounce;
        /// implementations can check the token to stop early.
        /// </summary>
        protected abstract void PopulateScripts(string filterReq, CancellationToken token);

        public override Size DefaultSize { get => new Size(330, 475); }

        public override void Initialize()
        {
            base.Initialize();

            this.nativeControlTree = this.Window.CreateRenderingControl("panel");
            this.tree = new Tree(this.nativeControlTree)
            {
                SelectionType = TreeSelectionMode.Single,
            };
            this.tree.NodeDoubleClick += this.OnTreeNodeDoubleClick;
            // The same id and method name are passed to RemoveEventHandler in Dispose, so they
            // must stay in step with this registration.
            this.Window.Browser.AddEventHandler(IndicatorSearchId, nameof(SerchValueChanged), this.SerchValueChanged, true, 150);

            this.collapseButtonController = new ButtonViewController(this.Window.Browser, "btnReduceLookupTree");
            this.collapseButtonController.Initialize();
            this.collapseButtonController.Click += this.OnCollapseButtonClick;

            this.expandButtonController = new ButtonViewController(this.Window.Browser, "btnExpandLookupTree");
            this.expandButtonController.Initialize();
            this.expandButtonController.Click += this.OnExpandButtonClick;
        }

        public override void Dispose()
        {
            if (this.tree != null)
            {
                this.tree.NodeDoubleClick -= this.OnTreeNodeDoubleClick;
                this.tree.Dispose();
            }

            this.Window.Browser.RemoveEventHandler(IndicatorSearchId, nameof(this.SerchValueChanged), this.SerchValueChanged);

            if (this.collapseButtonController != null)
            {
                this.collapseButtonController.Click -= this.OnCollapseButtonClick;
                this.collapseButtonController.Dispose();
            }

            if (this.expandButtonController != null)
            {
                this.expandButtonController.Click -= this.OnExpandButtonClick;
                this.expandButtonController.Dispose();
            }
            base.Dispose();
        }

        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            if (this.tree == null)
                return;

            // F2 only acts while the page part has focus: with no selection the first node is
            // selected, otherwise the key is forwarded so the tree can move its selection, and
            // focus then moves to the tree.
            if (ev.Key == NativeKey.F2 && this.Window.Browser.FocusedNative)
            {
                if (this.tree.Nodes.Count > 0)
                {
                    if (this.tree.SelectedNodes == null || this.tree.SelectedNodes.Count == 0)
                        this.tree.SelectedNode = this.tree.Nodes[0];
                    else
                        this.tree.ProcessKeyDown(ev);

                    this.tree.RedrawBuffer();
                }

                this.tree.Focus();
                ev.Handled = true;
            }
            else if (ev.Key == NativeKey.Enter)
            {
                this.ApplySelection();
                ev.Handled = true;
            }
            else if (ev.Key == NativeKey.Escape)
            {
                this.Window.Close();
                ev.Handled = true;
            }
            else
            {
                // Keys other than F2, Enter and Escape, such as arrows, go to the tree;
                // base.OnKeyDown runs in every branch, even when the event is marked handled.
                this.tree.ProcessKeyDown(ev);
            }

            base.OnKeyDown(ev);
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            this.selectionHandler = args?.GetParam("SelectionHandler") as Action<T>;

            // Cancelling first stops a debounced search that is still waiting from later
            // overwriting the fresh unfiltered list.
            if (this.searchTaskCancellationToken != null)
            {
                this.searchTaskCancellationToken.Cancel();
                this.searchTaskCancellationToken.Dispose();
            }
            this.searchTaskCancellationToken = new CancellationTokenSource();
            CancellationToken token = this.searchTaskCancellationToken.Token;
            // The tree is filled before the search box is cleared and focused, so the input is
            // empty and ready for typing when the list appears.
            this.PopulateScripts(string.Empty, token);
            this.Window.Browser.UpdateHtml(IndicatorSearchId, HtmlAction.Value, string.Empty);
            this.Window.Browser.UpdateHtml(IndicatorSearchId, HtmlAction.Focus);
        }

        public override void Localize()
        {
            base.Localize();

            this.Window.Browser.UpdateHtml("#resetBtn", HtmlAction.Attribute, TradingPlatform.BusinessLayer.loc.@_("LookupIndicator.SearchReset", (string)null, "Reset"));
            this.Window.Browser.UpdateHtml(IndicatorSearchId, HtmlAction.Placeholder, TradingPlatform.BusinessLayer.loc.@_("LookupIndicator.IndicatorSearchHolder", (string)null, "Indicator Name"));

            this.collapseButtonController.Tooltip = TradingPlatform.BusinessLayer.loc.@_("LookupIndicator.ReduceTree", (string)null, "Reduce");
            this.expandButtonController.Tooltip = TradingPlatform.BusinessLayer.loc.@_("LookupIndicator.ExpandTree", (string)null, "Expand");
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();

            if (this.tree != null)
                this.tree.Layout.Margin = this.NonClientMargin.Add(0, 30, 0, ButtonsHeight);
        }

        /// <summary>
        /// The count is inserted into a localized template, e.g. 12 gives "Indicators: 12" with the
        /// fallback text.
        /// </summary>
        protected void UpdateItemsCount(int itemsCount) => this.Window.Browser.UpdateHtml("#itemsCount", HtmlAction.Attribute, string.Format(TradingPlatform.BusinessLayer.loc.@_("LookupIndicator.IndicatorsCount", (string)null, "Indicators: {0}"), (object)itemsCount.ToString()));

        private void OnCollapseButtonClick(object sender, EventArgs e) => this.tree?.CollapseAll();

        private void OnExpandButtonClick(object sender, EventArgs e) => this.tree?.ExpandAll();

        private void OnTreeNodeDoubleClick(object sender, TreeNodeMouseEventArgs e) => this.ApplySelection();

        protected virtual void ApplySelection()
        {
            // Returns with the window still open when nothing is selected or the selected node's
            // tag is not a T.
            if (!(this.tree.SelectedNode?.Tag is T tag))
                return;

            this.selectionHandler?.Invoke(tag);
            this.Window.Close();
        }

        private void SerchValueChanged(string id, object value)
        {
           // Values that are not strings are ignored, leaving the current search running.
           if (!(value is string filterReq))
                return;

            // Each change replaces the token, so the task started by the previous keystroke is
            // cancelled while it waits.
            if (this.searchTaskCancellationToken != null)
            {
                this.searchTaskCancellationToken.Cancel();
                this.searchTaskCancellationToken.Dispose();
            }

            this.searchTaskCancellationToken = new CancellationTokenSource();
            CancellationToken token = this.searchTaskCancellationToken.Token;

            Task.Factory.StartNew(() =>
            {
                // The 500 ms wait is the debounce: typing "r", "s", "i" less than 500 ms apart
                // leaves only the "rsi" search to run. Wait(token) throws when the token is
                // cancelled, which ends the task as cancelled.
                Task.Delay(500, token).Wait(token);

                // Covers a cancellation that arrives right after the delay finishes but before the
                // tree update is queued.
                if (token.IsCancellationRequested)
                    return;

                // PopulateScripts fills the tree, so it runs on the window's thread; it gets the token,
                // so a search cancelled while it waits there stops early.
                this.Window.InvokeAsync(() => this.PopulateScripts(filterReq, token));

            }, token);
        }
    }
}
