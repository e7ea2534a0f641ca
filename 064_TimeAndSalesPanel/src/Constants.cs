/*
 * Enumerations for row coloring, embedded loading state, coloring scheme and data mode;
 * System.ComponentModel supplies the Description attribute used on two scheme values.
 */
using System.ComponentModel;

namespace TimeAndSalesPanel
{
	public enum QuoteItemColoringType
	{
		None,
		Up,
		Down
	}

	public enum TradeItemColoringType
	{
		AboveAsk,
		AtAsk,
		AtBid,
		BelowBid,
		BetweenSpread,
		Quotes
	}

	public enum TimeSalesEmbeddedState 
	{
		Initial,
		Loaded,
		Loading
	}

	public enum ColoringScheme : int
	{
		/// <summary>
		/// Has no Description attribute, unlike the two members below.
		/// </summary>
		BySymbolDefault,
		[Description("By aggressor flag")]
		ByAggressorFlag,
		[Description("By tick direction")]
		ByTickDirection,
	}

	public enum TimeSalesPanelDataMode
	{
		RealTime,
		History
	}
}
