namespace BacktestOptimizePanel.Optimization
{
    /// <summary>
    /// The hidden texts of the optimization settings (prefixes of the symbol and currency selectors, ...). The table itself
    /// is not in the repo: each getter gives its own name.
    /// </summary>
    internal static class Messages
    {
        internal static class Strings
        {
            internal static string 쓀쒉() => nameof(쓀쒉);

            internal static string 쓀쒤() => nameof(쓀쒤);

            internal static string 쓀쓖() => nameof(쓀쓖);

            internal static string 쓀쓠() => nameof(쓀쓠);

            internal static string 쓀쓯() => nameof(쓀쓯);

            internal static string 쓢쒏() => nameof(쓢쒏);

            internal static string 쓢쒮() => nameof(쓢쒮);
        }
    }
}
