namespace CustomSessionsManagerScreen
{
    /// <summary>
    /// The module's resources that the session row uses (its page template and script), whose resource file the repository
    /// lacks: each gives its own name.
    /// </summary>
    internal static class Resources
    {
        internal static string Script => nameof(Script);
        internal static string Template => nameof(Template);
    }
}
