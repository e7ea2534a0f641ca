/*
 * Gives rendering code the terminal settings and the display name of a symbol's connection.
 */
namespace QuoteBoardModel
{
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using Strings = a.t;

    internal sealed class RenderingContext
    {
        public TerminalSettings TerminalSettings { get; private set; }

        public RenderingContext(TerminalSettings terminalSettings)
        {
            TerminalSettings = terminalSettings;
        }

        /// <summary>
        /// Searches only connections that are connected now, so a symbol whose connection is
        /// offline gets the dynamic-symbol text if it is dynamic, and an empty string otherwise.
        /// </summary>
        public string GetConnectionName(TradingPlatform.BusinessLayer.Symbol symbol)
        {
            var connection = Core.Instance.Connections.Connected.FirstOrDefault(connected => symbol.ConnectionId == connected.Id);
            if (connection != null)
            {
                return connection.Name;
            }
            else if (symbol.SymbolType == TradingPlatform.BusinessLayer.SymbolType.Dynamic)
            {
                return Strings.쓢쒑();
            }

            return string.Empty;
        }
    }
}
