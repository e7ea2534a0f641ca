namespace ExchangeTimesPanel
{
    /// <summary>Where an exchange came from: the default repository or the panel's saved repository.</summary>
    internal enum ExchangeTimeCreationType
    {
        Default = 0,

        Saved = 1,
    }
}
