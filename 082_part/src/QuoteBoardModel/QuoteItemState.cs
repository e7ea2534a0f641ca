/*
 * Mutable display state of one quote item; FromItem copies every field here except QuantityOfBars.
 */
namespace QuoteBoardModel
{
    using TradingPlatform.BusinessLayer;

    internal sealed class QuoteItemState
    {
        public int QuantityOfBars { get; set; }

        public QuoteItemStyle Style { get; set; }

        public QuoteRange Range { get; set; }

        public TradingPlatform.BusinessLayer.Symbol Symbol { get; set; }

        public System.Drawing.Color TextColor { get; set; }
    }
}
