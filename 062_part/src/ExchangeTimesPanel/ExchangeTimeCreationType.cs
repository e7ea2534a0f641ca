namespace ExchangeTimesPanel
{
    /// <summary>Where an exchange came from: the default repository (쒘쒟) or the panel's saved repository (쒘쒫).</summary>
    internal enum ExchangeTimeCreationType
    {
        쒘쒟 = 0,

        쒘쒫 = 1,
    }
}
