namespace TimeAndSalesPanel.Properties
{
    /// <summary>The module's own settings (its generated settings class is not in the repo): the values it keeps.</summary>
    internal sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        public bool DisplayQuantityInLots { get; set; }
    }
}
