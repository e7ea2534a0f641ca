namespace LocalCopyTradingPanel
{
    /// <summary>
    /// The names of a button's properties that the symbols mapping view binds (the view controller's own names).
    /// </summary>
    internal static class ButtonProperties
    {
        public const string IsEnabled = "Enabled";
        public const string Text = nameof(Text);
    }
}
