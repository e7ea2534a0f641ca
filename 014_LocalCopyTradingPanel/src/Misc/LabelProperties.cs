namespace LocalCopyTradingPanel
{
    /// <summary>
    /// The name of a label's text that the symbols mapping view binds (the view controller's own name).
    /// </summary>
    internal static class LabelProperties
    {
        public const string Text = nameof(Text);
    }
}
