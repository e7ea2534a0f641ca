namespace BacktestOptimizePanel
{
    [System.Reflection.Obfuscation(Exclude = true)]
    enum BacktestingState
    {
        Ready,
        Processing,
        Finished,
        /// <summary>
        /// Transient stage between a running backtest and Cancelled, while the cancel request is
        /// still pending.
        /// </summary>
        Cancelling,
        Cancelled,
        Error,
        /// <summary>
        /// The run found no history to play.
        /// </summary>
        NoData
    }

}
