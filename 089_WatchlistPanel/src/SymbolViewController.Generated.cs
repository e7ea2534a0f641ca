/*
 * Shows one watchlist symbol as an HTML view controller that owns a nested button on the same
 * element id and writes the symbol's short name into a suffixed child element. A button click
 * raises SelectedChanged with this controller; a page click on the suffixed element raises
 * SymbolClicked with the symbol. Every lifecycle override calls the base first, then acts on the
 * button or the suffixed element.
 */
using System;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace WatchlistPanel
{
    internal class SymbolViewController : TemplateViewController
    {
        internal readonly WatchlistSymbol Symbol;
        internal readonly TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController SymbolButton;
        private System.Action<ViewController> _SelectedChanged;
        public event System.Action<ViewController> SelectedChanged
        {
            add { _SelectedChanged += value; }
            remove { _SelectedChanged -= value; }
        }
        private System.Action<WatchlistSymbol> _SymbolClicked;
        public event System.Action<WatchlistSymbol> SymbolClicked
        {
            add { _SymbolClicked += value; }
            remove { _SymbolClicked -= value; }
        }
        public SymbolViewController(TradingPlatform.PresentationLayer.Plugins.IHtmlBindable container, string id, WatchlistSymbol value, string template = null) : base(container, id, template)
        {
            Symbol = value;
            // The button is built on the same container and this controller's ElementId, so both
            // target one HTML element.
            SymbolButton = new ButtonViewController(container, ElementId);
        }
        protected override void OnInitialize()
        {
            base.OnInitialize();
            SymbolButton.Initialize();
        }
        protected override void OnPopulate()
        {
            base.OnPopulate();
            SymbolButton.Populate();
            // The text lands in the element ElementId plus the symbol suffix, the same id that
            // gets the click handler in SubscribeEvents.
            BindedObject.UpdateHtml(ElementId + ElementNames.SymbolSuffix(), HtmlAction.SetInnerText, Symbol.ShortName);
        }
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            SymbolButton.Click += OnButtonClick;
            BindedObject.AddEventHandler(ElementId + ElementNames.SymbolSuffix(), ElementNames.ClickEventName(), OnButtonJavaScriptHandler, true, ElementNames.ClickHandlerArgument());
        }
        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            SymbolButton.Click -= OnButtonClick;
            // Removal must use the same id, event name and handler as the registration in
            // SubscribeEvents.
            BindedObject.RemoveEventHandler(ElementId + ElementNames.SymbolSuffix(), ElementNames.ClickEventName(), OnButtonJavaScriptHandler);
        }
        public override void Dispose()
        {
            base.Dispose();
            SymbolButton.Dispose();
            // Clearing the inner HTML removes the rendered name from the page after disposal.
            BindedObject.UpdateHtml(ElementId, HtmlAction.SetInnerHtml, string.Empty);
        }
        private void OnButtonClick(object s, EventArgs e)
        {
            // With no subscribers the null-conditional call does nothing.
            _SelectedChanged?.Invoke(this);
        }
        private void OnButtonJavaScriptHandler(string s, object value)
        {
            _SymbolClicked?.Invoke(Symbol);
        }
    }
}
