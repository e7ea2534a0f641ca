// Stand-in for the trading platform's API: a toolbar's symbol selector: it shows the current symbol, opens its lookup on
// a click, tells when the user picks another (from its lookup, or by dropping one) and starts a drag of its symbol.
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererSymbolItem : ToolBarRendererBaseItem
    {
        private Symbol currentSymbol;

        public bool AddHistoricaSymbols { get; set; }

        public SymbolLookupViewControllerFiltration Filtration { get; set; }

        /// <summary>True while the symbol lookup is open for the user to pick from.</summary>
        public bool LookupShown { get; private set; }

        public Symbol CurrentSymbol
        {
            get => this.currentSymbol;
            set
            {
                this.LookupShown = false;
                if (this.currentSymbol == value)
                    return;
                this.currentSymbol = value;
                this.Text = value?.Name;
                this.ValueChanged?.Invoke();
            }
        }

        public event Action ValueChanged;

        public event Action<object[]> OnDoDragDrop;

        public void ShowLookup() => this.LookupShown = true;

        /// <summary>The user's click on the item opens its symbol lookup.</summary>
        public override void Click()
        {
            base.Click();
            if (this.Visible && this.Enabled)
                this.ShowLookup();
        }

        /// <summary>The user drags the symbol from the item.</summary>
        public void DoDragDrop()
        {
            if (this.currentSymbol != null)
                this.OnDoDragDrop?.Invoke(new object[] { this.currentSymbol });
        }
    }
}
