/*
 * Holds a minimum and a maximum of any type. Their order is not checked, and both stay settable
 * after construction.
 */
namespace CorrelationMatrixPanel
{
    /// <summary>
    /// Correlation Range Class
    /// </summary>
    internal class RangeLimits<T>
    {
        private T minRange;
        private T maxRange;

        public RangeLimits(T minRange, T maxRange)
        {
            this.MinRange = minRange;
            this.MaxRange = maxRange;
        }

        public T MinRange
        {
            get { return this.minRange; }
            set { this.minRange = value; }
        }

        public T MaxRange
        {
            get { return maxRange; }
            set { maxRange = value; }
        }
    }
}
