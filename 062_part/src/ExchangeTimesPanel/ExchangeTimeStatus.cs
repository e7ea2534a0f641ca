namespace ExchangeTimesPanel
{
    /// <summary>Whether an exchange's session is running now.</summary>
    internal enum ExchangeTimeStatus
    {
        Open = 0,

        Closed = 1,
    }
}
