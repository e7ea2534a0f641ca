/*
 * Holds position-action identifiers as const strings, compared as exact, case-sensitive text.
 */
namespace OrdersPanel.Positions;

public static class Id
{
    public const string BREAKEVEN = "breakeven";
    public const string CLOSE_ALL = "closeAll";
    public const string FLATTEN_ALL = "flattenAll";
    public const string CLOSE_NEGATIVE = "closeNegative";
    public const string CLOSE_POSITIVE = "closePositive";
    /// <summary>
    /// Here and in CLOSE_BY_SYMBOL the casing differs from the other ids, so any code matching them
    /// must use these exact values.
    /// </summary>
    public const string CLOSE_LONG = "closelong";
    public const string CLOSE_SHORT = "closeShort";
    public const string CLOSE_BY_SYMBOL = "closebySymbol";
    public const string CLOSE_SELECTED = "closeSelected";

    public const string FLATTEN = "flatten";
}
