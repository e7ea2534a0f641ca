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
        Close,
        StartBar,
        EndBar,
    }
}
