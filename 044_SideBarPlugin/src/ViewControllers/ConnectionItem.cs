/*
 * Pairs a connection's display name with the delegate that searches its symbols by filter text.
 * ConnectionInstrumentsController shows Name and calls SearchSymbols from a background task.
 */
namespace SideBarPlugin.ViewControllers
{
    using System;
    using System.Collections.Generic;
    using TradingPlatform.BusinessLayer;

    internal class ConnectionItem
    {
        private string name;
        private Func<string, IList<Symbol>> searchSymbols;

        public string Name
        {
            get => this.name;
            set => this.name = value;
        }

        public Func<string, IList<Symbol>> SearchSymbols
        {
            get => this.searchSymbols;
            set => this.searchSymbols = value;
        }
    }
}
