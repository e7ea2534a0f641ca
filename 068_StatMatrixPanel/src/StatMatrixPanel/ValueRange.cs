namespace StatMatrixPanel
{
    /// <summary>The theme's name for the folder's range of values (an inclusive lower and upper bound).</summary>
    internal sealed class ValueRange<T> : CorrelationMatrixPanel.RangeLimits<T>
    {
        public ValueRange(T minRange, T maxRange)
            : base(minRange, maxRange)
        {
        }
    }
}
