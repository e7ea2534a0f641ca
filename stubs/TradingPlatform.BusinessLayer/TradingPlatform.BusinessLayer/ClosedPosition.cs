// Stand-in for the trading platform's API: a position that was closed (the platform keeps what it was when it closed).
namespace TradingPlatform.BusinessLayer
{
    public partial class ClosedPosition : Position
    {
        internal ClosedPosition(Position position)
            : base(position.Connection, position.Id)
        {
            this.Update(new Integration.MessageOpenPosition(position.Symbol?.Id)
            {
                PositionId = position.Id, AccountId = position.Account?.Id, Side = position.Side, Quantity = position.Quantity,
                OpenPrice = position.OpenPrice, OpenTime = position.OpenTime,
            }, position.Symbol, position.Account);
            this.LastTradedPrice = position.CurrentPrice;
        }

        /// <summary>The market price when the position closed.</summary>
        public double LastTradedPrice { get; }
    }
}
