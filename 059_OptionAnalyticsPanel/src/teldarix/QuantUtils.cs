namespace teldarix
{
    /// <summary>
    /// Hidden strings of the strategy groups (their table is not in the repo): each gives its own name.
    /// </summary>
    internal static class QuantUtils
    {
        internal static string GroupNameSeparator() => nameof(GroupNameSeparator);
    }
}
