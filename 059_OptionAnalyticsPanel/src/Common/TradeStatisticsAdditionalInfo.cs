using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins.WatchlistPanel;

namespace OptionAnalyticsPanel.Common
{
	/// <summary>
	/// Represents a class for storing additional information about watchlist table items.
	/// </summary>
	class TradeStatisticsAdditionalInfo: WatchlistTableItemAdditionalInfo
	{
		/// <summary>
		/// Dictionary to store trade quantities at different prices.
		/// </summary>
		private readonly IDictionary<double, double> tradeQuantityByPrice;

		/// <summary>
		/// Gets the open price.
		/// </summary>
		public double OpenPrice { get; private set; }

		/// <summary>
		/// Gets the open quantity.
		/// </summary>
		public double OpenQuantity { get; private set; }

		/// <summary>
		/// Gets the total buy quantity.
		/// </summary>
		public double TotalBuyQuantity { get; private set; }

		/// <summary>
		/// Gets the total sell quantity.
		/// </summary>
		public double TotalSellQuantity { get; private set; }

		/// <summary>
		/// Gets the total buy value.
		/// </summary>
		public double TotalBuyValue { get; private set; }

		/// <summary>
		/// Gets the total sell value.
		/// </summary>
		public double TotalSellValue { get; private set; }

		/// <summary>
		/// Calculates the average buy price.
		/// </summary>
		public double BuyAveragePrice
		{
			// TotalBuyValue already includes the lot size, so dividing by quantity times lotSize
			// gives a per-unit price. lotSize is taken from the latest trade, so mixed lot sizes
			// would skew this.
			get => this.TotalBuyQuantity != 0 ? this.TotalBuyValue / (this.TotalBuyQuantity * lotSize) : 0;
		}

		/// <summary>
		/// Calculates the average sell price.
		/// </summary>
		public double SellAveragePrice
		{
			get => this.TotalSellQuantity != 0 ? this.TotalSellValue / (this.TotalSellQuantity * lotSize) : 0;
		}

		/// <summary>
		/// Calculates the total net quantity.
		/// </summary>
		public double TotalNetQuantity
		{
			get => this.TotalBuyQuantity - this.TotalSellQuantity;
		}

		/// <summary>
		/// Gets the profit and loss (PnL).
		/// </summary>
		public double Pnl { get; private set; }

		private double lotSize = 1d;

		public TradeStatisticsAdditionalInfo( string id, string name): base(id, name)
		{
			this. tradeQuantityByPrice = new Dictionary<double, double>();
		}

		/// <summary>
		/// Adds a trade to the corresponding price bucket and updates the relevant quantities and values.
		/// </summary>
		/// <param name="trade">The trade to be added.</param>
		internal void AddTrade( Trade trade)
		{
			if ( !this. tradeQuantityByPrice. ContainsKey(trade.Price))
			{
				this. tradeQuantityByPrice[trade.Price] = 0d;
			}

			// Kept for the average-price getters, which have no trade to read the lot size from.
			this. lotSize = trade.Symbol.LotSize;

			this. tradeQuantityByPrice[trade.Price] += trade.Quantity;

			var side = trade.Side == Side.Buy ? 1 : -1;

			// Buys add and sells subtract, so a short position gives a negative OpenQuantity.
			this.OpenQuantity += trade.Quantity * side;

			if ( trade.Side == Side.Buy)
			{
				this.TotalBuyQuantity += trade.Quantity;

				this.TotalBuyValue += trade.Price * trade.Quantity * trade.Symbol.LotSize;
			}
			else
			{
				this.TotalSellQuantity += trade.Quantity;

				this.TotalSellValue += trade.Price * trade.Quantity * trade.Symbol.LotSize;
			}
			// A flat position has no defined open price, so it is zeroed instead of dividing by
			// zero.
			if ( this.TotalNetQuantity != 0)
			{
				// Open price is the net cash (buy value minus sell value) spread over the net
				// quantity in units; Abs keeps it positive for short positions. E.g. buy 2 at 10,
				// sell 1 at 12, lot 1: (20 - 12) / 1 = 8.
				this.OpenPrice = Math.Abs(( this.TotalBuyValue - this.TotalSellValue) / ( this.TotalNetQuantity * trade.Symbol.LotSize));
			}
			else
			{
				this.OpenPrice = 0;
			}
		}

		/// <summary>
		/// Resets all the accumulated trade data.
		/// </summary>
		internal void Reset()
		{
			// Pnl and lotSize are not cleared here; only the listed totals and the price buckets
			// start over.
			this.OpenPrice = 0;
			this.OpenQuantity = 0;
			this.TotalBuyQuantity = 0;
			this.TotalSellQuantity = 0;
			this.TotalBuyValue = 0;
			this.TotalSellValue = 0;
			this. tradeQuantityByPrice. Clear();
		}
	}
}
