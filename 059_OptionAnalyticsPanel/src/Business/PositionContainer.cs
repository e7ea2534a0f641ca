/*
 * Wraps either a live Position or a PaperRequest behind one read-only view of symbol, side,
 * quantity, open price and implied volatility. Each constructor sets just one source. Every member
 * checks the position first and then the paper request, falling back to Buy, 0, NaN or 0 when
 * neither is set.
 */
using System.Collections.Concurrent;
using TradingPlatform.BusinessLayer.Options;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Business
{
    public class PositionContainer
    {
        private readonly Position position;
        private readonly PaperRequest paperRequest;
        public Symbol Symbol { get; private set; }

        public Side Side
        {
            get
            {
                if (position != null)
                {
                    return position.Side;
                }
                if (paperRequest != null)
                {
                    return paperRequest.Side;
                }
                return Side.Buy;
            }
        }

        public PositionContainer(Position pos)
        {
            position = pos;
            // Reads pos.Symbol at once, so a null position throws here.
            Symbol = pos.Symbol;
        }

        public PositionContainer(PaperRequest paperRequest)
        {
            this.paperRequest = paperRequest;
            Symbol = paperRequest.Symbol;
        }

        public double Quantity
        {
            get
            {
                if (position != null)
                {
                    return position.Quantity;
                }
                if (paperRequest != null)
                {
                    return paperRequest.Quantity;
                }
                return 0;
            }
        }

        public double OpenPrice
        {
            get
            {
                if (position != null)
                {
                    return position.OpenPrice;
                }

                if (paperRequest != null)
                {
                    // A paper request without an order type has no defined open price.
                    if (paperRequest.OrderType == null)
                    {
                        return double.NaN;
                    }

                    switch(paperRequest.OrderType.Behavior)
                    {
                        case OrderTypeBehavior.Market:
                            // A market order is priced from the live quote: a buy uses the ask and
                            // a sell uses the bid, or NaN when there is no symbol.
                            return (paperRequest.Side == Side.Buy ? paperRequest.Symbol?.Ask : paperRequest.Symbol?.Bid) ?? double.NaN;
                        case OrderTypeBehavior.Stop:
                            // A stop order opens at its trigger price.
                            return paperRequest.TriggerPrice;
                        case OrderTypeBehavior.Limit:
                        // Limit and trailing-stop orders both use the request's limit price.
                        case OrderTypeBehavior.TrailingStop:
                            return paperRequest.Price;
                        default:
                            return double.NaN;
                    }
                }

                return double.NaN;
            }
        }

        public double GetIV(PriceModel priceModel, OptionPriceType priceType, double intRate)
        {
            if (position != null)
            {
                return priceModel.IV(position.Symbol, priceType, intRate);
            }
            if (paperRequest != null)
            {
                // A paper leg's IV comes from its own price and the underlier's last price, so it
                // needs Symbol.Underlier to be set.
                return priceModel.IV(paperRequest.Symbol.ExpirationDate, paperRequest.Symbol.StrikePrice, paperRequest.Symbol.OptionType, paperRequest.Price,
                    paperRequest.Symbol.Underlier.Last, priceType, intRate);
            }
            // Returns 0 here, while OpenPrice falls back to NaN.
            return 0d;
        }
    }
}
