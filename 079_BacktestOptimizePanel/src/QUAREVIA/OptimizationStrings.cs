namespace OptimizePanel.Resources
{
    /// <summary>
    /// The column titles of the optimization tables. The resources themselves are not in the repo: each text gives
    /// its own name.
    /// </summary>
    internal static class OptimizationStrings
    {
        internal const string Comment = nameof(Comment);

        internal const string Date = nameof(Date);

        internal const string ErrorSquareMeanPercentage = nameof(ErrorSquareMeanPercentage);

        internal const string Group = nameof(Group);

        internal const string Id = nameof(Id);

        internal const string Metric = nameof(Metric);

        internal const string State = nameof(State);

        internal const string Target = nameof(Target);

        internal const string TargetSelectively = nameof(TargetSelectively);

        internal const string Value = nameof(Value);

        internal const string Version = nameof(Version);
    }
}
