namespace ChartPanel
{
    /// <summary>
    /// The names of the panel's HTML templates and CSS classes that its controls use, defined nowhere in the repo: each
    /// gives its own name, so that they stay distinct and stable (no text is guessed).
    /// </summary>
    internal static class HtmlTemplates
    {
        internal static class Keys
        {
            internal static string ExportColumnsGroup() => nameof(ExportColumnsGroup);
            internal static string GroupCheckBox() => nameof(GroupCheckBox);
            internal static string HiddenClass() => nameof(HiddenClass);
            internal static string PartialClass() => nameof(PartialClass);
        }
    }
}
