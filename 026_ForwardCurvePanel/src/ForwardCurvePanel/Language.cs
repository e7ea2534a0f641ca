namespace ForwardCurvePanel
{
    /// <summary>The module's message texts that its callers name and that the folder lacks: each gives its own name.</summary>
    internal static partial class Language
    {
        internal static string ColumnIndex => nameof(ColumnIndex);
        internal static string IncorrectForwardCurveItemType => nameof(IncorrectForwardCurveItemType);
    }
}
