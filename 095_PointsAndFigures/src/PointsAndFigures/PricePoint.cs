namespace PointsAndFigures
{
  /// <summary>
  /// One price taken from a history item, with the item's time range and its volumes.
  /// </summary>
  internal record PricePoint
  {
    public long TicksLeft { get; set; }

    public long TicksRight { get; set; }

    public double Price { get; set; }

    public double Volume { get; set; }

    public double QuoteAssetVolume { get; set; }

    public long Ticks { get; set; }

    public double OpenInterest { get; set; } = double.NaN;

    public double FundingRate { get; set; } = double.NaN;
  }

  /// <summary>
  /// A price point that also keeps the high and low of the bar it came from.
  /// </summary>
  internal record PriceBar : PricePoint
  {
    public double High { get; set; }

    public double Low { get; set; }
  }
}
