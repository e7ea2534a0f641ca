namespace EmulatorBasedHelper
{
    /// <summary>
    /// How a bar is turned into quotes.
    /// </summary>
    public enum ModellingSchema
    {
        OnlyClose,
        OHLC,
        EveryPriceInsideBar,
        Custom,
        Open,
        StartBar,
        EndBar,
        // The panels' "Close" is the schema that plays only the bar's close.
        Close = OnlyClose,
    }
}
