using PriceActionPlugin.Controllers;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace PriceActionPlugin
{
    /// <summary>
    /// One instrument of the control panel: the folder's SymbolViewController, with the events the control panel follows
    /// (the user's click selects it, its check box checks it, its remove button removes it).
    /// </summary>
    internal sealed class HistoryItemSymbol : SymbolViewController
    {
        public HistoryItemSymbol(IHtmlBindable bindedObject, Symbol symbol) : base(bindedObject, symbol)
        {
            base.OnRemoveRequested += _ => this.OnRemoveRequested?.Invoke(this);
        }

        public new event Action<HistoryItemSymbol> OnRemoveRequested;
        public event Action<HistoryItemSymbol> OnChecked;
        public event Action<HistoryItemSymbol> OnSelected;

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            this.BindedObject.AddEventHandler(this.ElementId, JavaScriptEvent.Click, this.OnClick);
            this.BindedObject.AddEventHandler(this.ElementId, JavaScriptEvent.Change, this.OnChange);
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            this.BindedObject.RemoveEventHandler(this.ElementId, JavaScriptEvent.Click, this.OnClick);
            this.BindedObject.RemoveEventHandler(this.ElementId, JavaScriptEvent.Change, this.OnChange);
        }

        public void Remove() => this.RemoveView();

        private void OnClick(string elementId, object args) => this.OnSelected?.Invoke(this);

        private void OnChange(string elementId, object args) => this.OnChecked?.Invoke(this);
    }
}
