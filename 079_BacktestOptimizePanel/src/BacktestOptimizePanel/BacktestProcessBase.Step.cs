namespace BacktestOptimizePanel
{
    abstract partial class BacktestProcessBase
    {
        /// <summary>
        /// Plays one step of a paused run; a run that can't be stepped ignores it.
        /// </summary>
        public virtual void NextStep()
        {
        }

        /// <summary>
        /// What the report of the run shows: the run itself (its metadata, metrics and logs).
        /// </summary>
        public BacktestArchitecture GetReport() => this.architecture;
    }
}
