namespace LocalCopyTradingPanel
{
    /// <summary>
    /// The names of the view controllers' properties that a follower row binds: each gives its own name, but a click, which is the button's command.
    /// </summary>
    internal static class Properties
    {
        public const string Checked = nameof(Checked);
        public const string Data = nameof(Data);
        public const string SelectedItem = nameof(SelectedItem);
        public const string Value = nameof(Value);
        public const string Visible = nameof(Visible);
        public const string Disabled = nameof(Disabled);
        // A button's click runs its bound command.
        public const string Click = "command";
    }
}
