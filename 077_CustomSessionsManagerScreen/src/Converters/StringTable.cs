namespace CustomSessionsManagerScreen.Converters
{
    /// <summary>The converters' strings (the name of the empty drop-down entry), which the folder lacks: each gives its own name.</summary>
    internal static class StringTable
    {
        internal static string EmptyItemName() => nameof(EmptyItemName);
    }
}
