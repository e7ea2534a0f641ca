using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace SymbolViews
{
    /// <summary>The manager's list item tells of its selection (the item made active) to the action assigned.</summary>
    internal sealed partial class HistoricalSymbolItemViewController
    {
        public void AssignSelectAction(Action<ViewController, HistoricalSymbol> action) => this.ActiveChanged += action;

        public void RemoveSelectAction(Action<ViewController, HistoricalSymbol> action) => this.ActiveChanged -= action;
    }
}
