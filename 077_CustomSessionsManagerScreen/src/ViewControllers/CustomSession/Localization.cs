namespace CustomSessionsManagerScreen.ViewControllers.CustomSession
{
    /// <summary>The session row's texts (its days button), which the folder lacks: each gives its own name.</summary>
    internal static class Localization
    {
        internal const string Everyday = nameof(Everyday);
        internal const string Default = nameof(Default);
    }
}
