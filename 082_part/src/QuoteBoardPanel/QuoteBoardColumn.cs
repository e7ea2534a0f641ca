/*
 * Declares eighteen column identifiers, numbered implicitly from zero in declaration order, so
 * reordering members changes their values.
 */
namespace QuoteBoardPanel
{
    internal enum QuoteBoardColumn
    {
        Symbol,
        Description,
        Exchange,
        Last,
        Change,
        ChangePercent,
        Bid,
        BidSize,
        Ask,
        AskSize,
        Open,
        High,
        Low,
        PreviousClose,
        Volume,
        Trades,
        Spread,
        /// <summary>
        /// Last member, implicitly valued 17.
        /// </summary>
        LastUpdate
    }
}
