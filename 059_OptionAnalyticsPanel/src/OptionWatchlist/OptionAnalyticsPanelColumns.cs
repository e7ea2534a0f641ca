using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OptionAnalyticsPanel
{
    /// <summary>
    /// The option watchlist row's columns (the folder lacked them; written from their callers): the row's cells in the
    /// order that its GetCellValue takes them, from 1, with the selection column first. The panel's column numbers fall
    /// on them (strike 6, side 7, quantity 8, the greeks 10-14, note 39, buttons 45-48, strategy group 49, step 50, book 51).
    /// </summary>
    internal enum OptionAnalyticsPanelColumnCodes
    {
        Select,
        Symbol, Description, Type, Expiration, DTE, Strike, Side, Size, IV, Delta, Gamma, Theta, Vega, Rho, Exchange,
        Last, LastSize, LastTime, QuoteTime, Bid, BidSize, Ask, AskSize, Spread, SpreadPerc, Open, High, Low, PrevClose,
        PrevSettlement, Volume, OpenInterest, AverageTradedPrice, Trades, Ticks, OpenQuantity, OpenPrice, UnrealizedPL,
        PaperPositionComment, Connection, Underlying, UnderlyingLast, UnderlyingBid, UnderlyingAsk, ButtonOne, ButtonTwo,
        ButtonThree, ButtonFour, StrategyID, Quantity, ActiveFuturesSymbols
    }

    /// <summary>
    /// The option watchlist row's column definitions, one a code; each header is its code's key (the texts are not in
    /// the repo).
    /// </summary>
    internal static class OptionAnalyticsPanelDefaultValues
    {
        private static readonly OptionAnalyticsPanelColumnCodes[] TextColumns =
        {
            OptionAnalyticsPanelColumnCodes.Symbol, OptionAnalyticsPanelColumnCodes.Description, OptionAnalyticsPanelColumnCodes.Type,
            OptionAnalyticsPanelColumnCodes.Expiration, OptionAnalyticsPanelColumnCodes.Side, OptionAnalyticsPanelColumnCodes.Exchange,
            OptionAnalyticsPanelColumnCodes.PaperPositionComment, OptionAnalyticsPanelColumnCodes.Connection,
            OptionAnalyticsPanelColumnCodes.Underlying, OptionAnalyticsPanelColumnCodes.ButtonOne, OptionAnalyticsPanelColumnCodes.ButtonTwo,
            OptionAnalyticsPanelColumnCodes.ButtonThree, OptionAnalyticsPanelColumnCodes.ButtonFour, OptionAnalyticsPanelColumnCodes.StrategyID,
            OptionAnalyticsPanelColumnCodes.ActiveFuturesSymbols, OptionAnalyticsPanelColumnCodes.Select
        };

        internal static List<TableColumnDefinition> ColumnsDefinition { get; } = Enum.GetValues<OptionAnalyticsPanelColumnCodes>()
            .Select(code => new TableColumnDefinition(loc.key(code.ToString()),
                TextColumns.Contains(code) ? TableComparingType.String
                : code is OptionAnalyticsPanelColumnCodes.LastTime or OptionAnalyticsPanelColumnCodes.QuoteTime ? TableComparingType.DateTime
                : TableComparingType.Numeric, 70))
            .ToList();
    }
}
