namespace OrderEntryPanel;

/// <summary>
/// Names of the parameters that a caller hands an order entry panel when it opens it (own names).
/// </summary>
internal static class InitParam
{
    internal const string SaveAction = nameof(SaveAction);

    // The SL/TP popup's parameters, under the names that its button passes them.
    internal const string BracketBehavior = Properties.Resources.Behavior;
    internal const string BindingView = Properties.Resources.BracketButton;
}
