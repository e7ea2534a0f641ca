namespace dranotra
{
    /// <summary>
    /// The module's hidden strings (ids, names, texts). The table itself is not in the repo: each getter gives
    /// its own name.
    /// </summary>
    internal static class Strings
    {
        internal static string DuplicatedOptimizationParameters() => nameof(DuplicatedOptimizationParameters);

        internal static string DuplicatedOptimizationTargets() => nameof(DuplicatedOptimizationTargets);

        internal static string Increment() => nameof(Increment);

        internal static string Key() => nameof(Key);

        internal static string Max() => nameof(Max);

        internal static string Min() => nameof(Min);

        internal static string NoOptimizationParameters() => nameof(NoOptimizationParameters);

        internal static string NoOptimizationTargets() => nameof(NoOptimizationTargets);

        internal static string OfOptimizationParameters() => nameof(OfOptimizationParameters);

        internal static string Weight() => nameof(Weight);

        internal static string WrongOptimizationParametersValues() => nameof(WrongOptimizationParametersValues);
    }
}
