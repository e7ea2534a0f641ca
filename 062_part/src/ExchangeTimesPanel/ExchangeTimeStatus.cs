namespace ExchangeTimesPanel
{
    /// <summary>Whether an exchange's session is running now (the engine names the members obfuscated).</summary>
    internal enum ExchangeTimeStatus
    {
        쒘쒪 = 0,

        쒘쒩 = 1,

        Open = 쒘쒪,

        쒘쓄 = 쒘쒩,
    }
}
