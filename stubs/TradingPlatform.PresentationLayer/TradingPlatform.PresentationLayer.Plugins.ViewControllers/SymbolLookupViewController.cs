// Stand-in for the trading platform's API: the symbol lookup control of a plug-in's HTML view. The user types or picks a
// symbol; its value element reports the symbol's id or name, which is looked up among the platform's symbols.
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SymbolLookupViewController : ViewController
    {
        private Symbol selectedSymbol;

        public SymbolLookupViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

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

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.WriteValue();
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange);

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, !this.Enabled);

        private void WriteValue() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValueString, this.selectedSymbol?.Name);

        private void OnUserChange(string elementId, object args)
        {
            string text = args?.ToString();
            if (!this.Enabled || string.IsNullOrEmpty(text))
                return;
            var symbol = Core.Instance.Symbols.FirstOrDefault(s => s.Id == text)
                ?? Core.Instance.Symbols.FirstOrDefault(s => string.Equals(s.Name, text, StringComparison.OrdinalIgnoreCase));
            if (symbol != null)
                this.SelectedSymbol = symbol;
        }
    }
}
