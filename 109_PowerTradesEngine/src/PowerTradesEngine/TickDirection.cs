namespace PowerTradesEngine
{
	/// <summary>
	/// The side that a trade is taken to be by the tick rule: a rise is bought, a fall is sold.
	/// </summary>
	internal enum TickDirection
	{
		None,
		BuyAggressor,
		SellAggressor
	}
}
