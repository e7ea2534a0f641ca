namespace BacktestOptimizePanel
{
    /// <summary>
    /// The optimizer's status texts in the current language. The tables themselves are not in the repo: each text
    /// gives its own name.
    /// </summary>
    internal sealed class Languages
    {
        private static readonly Languages Current = new Languages();

        internal static Languages 表() => Current;

        internal string abortingOptimization => nameof(abortingOptimization);

        internal string isOptimalized => nameof(isOptimalized);

        internal string recalulateStrategy => nameof(recalulateStrategy);

        internal string resuming => nameof(resuming);

        internal string unsolvedConnectionsProblems => nameof(unsolvedConnectionsProblems);

        internal string unsolvedConnectionsProblemsB => nameof(unsolvedConnectionsProblemsB);
    }
}
