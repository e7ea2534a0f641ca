// Stand-in for the trading platform's API: an alert raised by its text, symbol and connection (and what runs when the user
// confirms it), with the value that made it fire.
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public void Alert(string text, string symbolName, string connectionName, Action actionOnConfirm, string value) =>
            this.SendAlert(new Alert { Text = text, SymbolName = symbolName, ConnectionName = connectionName, ActionOnConfirm = actionOnConfirm, Value = value });
    }
}
