// Stand-in for the trading platform's API: the symbol lookup control of a plug-in's HTML view: it offers the platform's
// symbols that the filtration allows, found by their id or name; an empty text clears it.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SymbolLookupViewController : LookupViewController<Symbol>
    {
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
            get => this.Selected;
            set => this.Selected = value;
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

        protected override IEnumerable<Symbol> Offered => Core.Instance.Symbols.Where(s => this.Filtration?.Allows(s) ?? true);

        protected override string IdOf(Symbol item) => item.Id;

        protected override string NameOf(Symbol item) => item.Name;
    }
}
