namespace BindPanel
{
    /// <summary>The tags of the group panel's header menu items (the folder lacks them): each gives its own name.</summary>
    internal static class HeaderItemCommand
    {
        internal const string BeginWindow = nameof(BeginWindow);
        internal const string Window = nameof(Window);
        internal const string CloseGroup = nameof(CloseGroup);
        internal const string CloseAllGroups = nameof(CloseAllGroups);
        internal const string TopMost = nameof(TopMost);
    }
}
