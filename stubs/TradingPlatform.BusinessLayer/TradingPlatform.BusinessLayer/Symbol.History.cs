// Stand-in for the trading platform's API: a symbol's history members.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        /// <summary>What history the symbol's connection can give.</summary>
        public HistoryMetadata HistoryMetadata => this.Connection?.HistoryMetadata;

        public bool AllowCalculateRealtimeTrades { get; set; } = true;

        public bool AllowCalculateRealtimeTicks { get; set; } = true;

        public DeltaCalculationType DeltaCalculationType { get; set; }

        /// <summary>The number of ticks from one price to another.</summary>
        public double CalculateTicks(double fromPrice, double toPrice) => Math.Round((toPrice - fromPrice) / this.TickSize, 6);

        /// <summary>Up or down by the price change; an unchanged price keeps the previous direction.</summary>
        public static TickDirection DetermineTickDirection(double previousPrice, double price, TickDirection previousDirection)
        {
            if (double.IsNaN(previousPrice) || double.IsNaN(price))
                return TickDirection.None;
            return price > previousPrice ? TickDirection.Up : price < previousPrice ? TickDirection.Down : previousDirection;
        }

        /// <summary>An up tick is taken as bought by the aggressor, a down tick as sold.</summary>
        public static AggressorFlag ConvertTickDirection(TickDirection tickDirection) => tickDirection switch
        {
            TickDirection.Up => AggressorFlag.Buy,
            TickDirection.Down => AggressorFlag.Sell,
            _ => AggressorFlag.NotSet,
        };
    }
}
