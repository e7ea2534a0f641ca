/*
 * Four internal wrappers let the panel call the matrix under short names, each passing its
 * argument on to the matching method elsewhere in this class.
 */
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using CorrelationColumn = CorrelationMatrixPanel.CorrelationMatrixPanelItem;

namespace StatMatrixPanel.ObjectStrategy
{
    /// <summary>The names under which the panel (its Matrix) calls the matrix.</summary>
    internal sealed partial class CorrelationFunction
    {
        internal void Stop() => Cancel();

        internal void Remove(string symbolName) => RemoveSymbol(symbolName);

        internal void SetColumns(List<CorrelationColumn> columns) => ReplaceColumns(columns);

        internal void AddHistory(HistoricalData historicalData) => AddHistoricalData(historicalData);
    }
}
