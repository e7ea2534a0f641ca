namespace OrderEntryPanel;

/// <summary>
/// Names of the parameters that a caller hands an order entry panel when it opens it (own names).
/// </summary>
internal static class InitParam
{
    internal const string SaveAction = nameof(SaveAction);
}
