/*
 * Pairs one option symbol with the implied volatility that callers compute and store in IV. The
 * constructor attaches empty handlers to the symbol's last, quote and day-bar events, and Dispose
 * detaches them.
 */
namespace OptionAnalyticsPanel
{
	using System;

	using TradingPlatform.BusinessLayer;
	using TradingPlatform.BusinessLayer.Options;



	internal class ChartIVCalculation : IDisposable
	{
		Symbol symbol;

		public ChartIVCalculation(Symbol symbol)
		{
			Symbol = symbol;
			Symbol.NewLast += Symbol_Last;
			Symbol.NewQuote += Symbol_Quote;
			Symbol.NewDayBar += Symbol_DayBar;
		}

		void Symbol_DayBar(Symbol symbol, DayBar dayBar) { }

		void Symbol_Quote(Symbol symbol, Quote quote) { }

		void Symbol_Last(Symbol symbol, Last last) { }

		public void Dispose()
		{
			// Dispose sets Symbol to null, so a second call skips the unsubscribing.
			if (Symbol != null)
			{
				Symbol.NewLast -= Symbol_Last;
				Symbol.NewQuote -= Symbol_Quote;
				Symbol.NewDayBar -= Symbol_DayBar;
				Symbol = null;
			}
		}

		public Symbol Symbol
		{
			get => this.symbol;
			private set => this.symbol = value;
		}

		double iv;
		public double IV {get => this.iv; set => this.iv = value; }
	}
}
