namespace CustomSessionsManagerScreen
{
    /// <summary>
    /// The keys under which the manager hands its editors their title, the edited item and the callback; the folder lacks
    /// them: each gives its own name.
    /// </summary>
    internal static class PluginParametersKeys
    {
        internal const string TITLE = nameof(TITLE);
        internal const string ARG = nameof(ARG);
        internal const string CALLBACK = nameof(CALLBACK);
    }

    /// <summary>The manager model's binding helpers: its list of assignments changes only when another list is set.</summary>
    internal static class BindKeys
    {
        internal static readonly System.Collections.Generic.ReferenceEqualityComparer commonReferenceComparer = System.Collections.Generic.ReferenceEqualityComparer.Instance;
    }
}
