namespace ExchangeTimesCore
{
    /// <summary>
    /// Display settings for exchanges to always visible on stock status panel
    /// </summary>
    internal sealed class ExchangeDisplaySettings
    {
        /// <summary>
        /// Group and Name together identify an exchange when settings are added or removed.
        /// </summary>
        public string Group { get; set; }

        public string Name { get; set; }
    }
}
