// Stand-in for the trading platform's API: the symbol lookup control of a plug-in's HTML view. The user types or picks a
// symbol; its value element reports the symbol's id or name, which is looked up among the platform's symbols that
// the filtration allows.
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SymbolLookupViewController : ViewController
    {
        private Symbol selectedSymbol;
        private string label;

        public SymbolLookupViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public SymbolLookupViewControllerFiltration Filtration { get; set; }

        /// <summary>Whether the lookup also lists the symbols of the history storages.</summary>
        public bool AddHistoricaSymbols { get; set; }

        public Symbol SelectedSymbol
        {
            get => this.selectedSymbol;
            set
            {
                if (!this.SetValue(ref this.selectedSymbol, value))
                    return;
                this.WriteValue();
                this.OnValueChanged();
            }
        }

        public string Label
        {
            get => this.label;
            set
            {
                if (this.SetValue(ref this.label, value))
                    this.BindedObject.UpdateHtml(this.LabelId, HtmlAction.SetInnerHtml, value);
            }
        }

        public virtual void Localize() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetPlaceholder, loc._("Symbol"));

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.WriteValue();
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange);

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, !this.Enabled);

        private void WriteValue() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValueString, this.selectedSymbol?.Name);

        /// <summary>The user's pick: an empty text clears the lookup; a symbol that the filtration refuses isn't taken.</summary>
        private void OnUserChange(string elementId, object args)
        {
            if (!this.Enabled)
                return;
            string text = args?.ToString();
            if (string.IsNullOrEmpty(text))
            {
                this.SelectedSymbol = null;
                return;
            }
            var offered = Core.Instance.Symbols.Where(s => this.Filtration?.Allows(s) ?? true).ToList();
            var symbol = offered.FirstOrDefault(s => s.Id == text)
                ?? offered.FirstOrDefault(s => string.Equals(s.Name, text, StringComparison.OrdinalIgnoreCase));
            if (symbol != null)
                this.SelectedSymbol = symbol;
            else
                this.WriteValue();
        }
    }
}
